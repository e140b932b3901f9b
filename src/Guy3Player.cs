/*
 * Drives one character's Animation clips for showing and hiding a large or small sign and for
 * drinking, and plays each sound a short delay after its clip starts. Start must run before any
 * other method, since every one uses the cached Animation. The isshowing flag ties the methods
 * together: the sign methods set it, HideSign and DefaultPose clear it, and Drink does nothing
 * while it is set. In debug mode, Click steps through five clips one per call via switchanim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Guy3Player : MonoBehaviour
{
	public bool debugAnim;

	public AudioClip smllsignsound;
	public AudioClip lrgsignsound;
	public AudioClip cansound;
	private Animation anim;
	/// <summary>
	/// Set by ShowSign and ShowSignSmll; cleared by HideSign only after its one-second reverse
	/// play, and by DefaultPose.
	/// </summary>
	private bool isshowing = false;
	private AudioSource source;
	/// <summary>
	/// Counts debug clicks; switchanim reduces it modulo 5 to choose a clip.
	/// </summary>
	private int switchtick = 0;
	private bool resulting = false;

	
	public virtual void Awake ()
	{
		this.source = this.GetComponent<AudioSource>();
	}
	
	public virtual void Start ()
	{
		this.anim = this.GetComponent<Animation>();
		// The sign clips hold their last frame, so a shown sign stays up until it is played in
		// reverse.
		this.anim["drink"].wrapMode = WrapMode.Once;
		this.anim["showsign"].wrapMode = WrapMode.ClampForever;
		this.anim["showsignsmll"].wrapMode = WrapMode.ClampForever;
	}
	
	public virtual IEnumerator ShowSign ()
	{
		this.isshowing = true;
		this.anim.Stop();
		this.anim["showsign"].normalizedTime = 0f;
		this.anim["showsign"].speed = 1f;
		this.anim.Play("showsign");
		// The sound starts 0.3 s after the clip, not with it.
		yield return new WaitForSeconds(0.3f);
		this.source.PlayOneShot(this.lrgsignsound, 1f);
	}
	
	public virtual IEnumerator HideSign ()
	{
		// Reverse play starts from 0.95 rather than the very end of the clip.
		this.anim["showsign"].normalizedTime = 0.95f;
		this.anim["showsign"].speed = -1f;
		this.anim.Play("showsign");
		// isshowing stays true through the reverse play, so Drink stays blocked until the sign is
		// down.
		yield return new WaitForSeconds(1f);
		this.isshowing = false;
	}
	
	public virtual IEnumerator ShowSignSmll ()
	{
		this.isshowing = true;
		this.anim["showsignsmll"].normalizedTime = 0f;
		this.anim["showsignsmll"].speed = 1f;
		this.anim.Play("showsignsmll");
		yield return new WaitForSeconds(0.6f);
		this.source.PlayOneShot(this.smllsignsound, 1f);
	}
	
	public virtual void HideSignSmll ()
	{
		this.anim["showsignsmll"].normalizedTime = 0.95f;
		this.anim["showsignsmll"].speed = -1f;
		this.anim.Play("showsignsmll");
	}
	
	public virtual IEnumerator Drink ()
	{
		// Skipped entirely in debug mode, so only Click-driven clips play.
		if (!this.isshowing && !this.debugAnim)
		{
			this.anim.Play("drink");
			yield return new WaitForSeconds(1.1f);
			this.source.PlayOneShot(this.cansound, 1f);
		}
	}
	
	public virtual void DefaultPose ()
	{
		this.anim.Stop();
		// Playing backward from 0.01 reaches the first frame almost at once, which snaps the sign
		// clip to its resting pose.
		this.anim["showsign"].normalizedTime = 0.01f;
		this.anim["showsign"].speed = -1f;
		this.anim.Play("showsign");
		this.isshowing = false;
	}
	
	public virtual void Activate ()
	{
	}
	
	public virtual void Deactivate ()
	{
	}
	
	public virtual IEnumerator Click ()
	{
		// Calls arriving within 0.5 s of an accepted one end here without effect.
		if (this.resulting)
		{
			yield break;
		}
		this.resulting = true;
		if (this.debugAnim)
		{
			this.switchanim(this.switchtick);
			this.switchtick++;
		}
		yield return new WaitForSeconds(0.5f);
		this.resulting = false;
	}
	
	public virtual void switchanim (int number)
	{
		// For example, switchtick 7 gives 2, which plays showsignsmll. A negative number gives a
		// negative remainder and falls to the last branch.
		int animIndex = Mathf.FloorToInt(number % 5);
		if (animIndex == 4)
		{
			this.anim.Play("drink");
		}
		else
		{
			if (animIndex == 3)
			{
				this.HideSignSmll();
			}
			else
			{
				if (animIndex == 2)
				{
					this.anim.Play("showsignsmll");
				}
				else
				{
					if (animIndex == 1)
					{
						this.StartCoroutine(this.HideSign());
					}
					else
					{
						if (animIndex == 0)
						{
							this.anim.Play("showsign");
						}
						else
						{
							this.anim.Play("showsign");
						}
					}
				}
			}
		}
		print("played anim " + (number % 5));
	}
	
	public virtual void Update ()
	{
	}
}
