/*
 * Shows a balloon result: a win or tie call recolours every listed renderer from one shared
 * material table, plays a short drop clip with either the normal or the lucky-seven jingle, then
 * queues a looping sway. Start must run before any play call, because it caches the Animation and
 * sets each clip's wrap mode. ResetBallons and StopBallons halt both motion and sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BallonsMatSwitch : MonoBehaviour
{
	public Renderer[] renderers;

	public Material[] materials;

	/// <summary>
	/// This material index is applied on the next Update whenever checkMat is set, for example from
	/// the Inspector; checkMat is then cleared.
	/// </summary>
	public int checkmatidx;

	public bool checkMat;

	public AudioClip winmusic;

	public AudioClip win7music;

	private Animation anim;

	private AudioSource source;

	public virtual void Awake()
	{
		source = GetComponent<AudioSource>();
	}

	public virtual void Start()
	{
		anim = GetComponent<Animation>();
		anim["chute"].wrapMode = WrapMode.Once;
		anim["chuteshort"].wrapMode = WrapMode.Once;
		anim["balboucle"].wrapMode = WrapMode.Loop;
		// The looping sway plays at half its authored speed.
		anim["balboucle"].speed = 0.5f;
	}

	/// <summary>
	/// The same material goes to each renderer through sharedMaterial, so no per-renderer material
	/// instance is made. lemat must be a valid index into materials.
	/// </summary>
	public virtual void applymaterial(int lemat)
	{
		int i = 0;
		while (i < renderers.Length)
		{
			renderers[i].sharedMaterial = materials[lemat];
			i++;
		}
	}

	public virtual void PlayP1win(bool lucky7)
	{
		applymaterial(0);
		anim.Play("chuteshort");
		if (!lucky7)
		{
			source.PlayOneShot(winmusic, 1f);
		}
		else
		{
			source.PlayOneShot(win7music, 1f);
		}
		// PlayQueued starts the loop only after chuteshort ends, which depends on Start setting
		// chuteshort to WrapMode.Once.
		anim.PlayQueued("balboucle");
	}

	public virtual void PlayP2win(bool lucky7)
	{
		applymaterial(1);
		anim.Play("chuteshort");
		if (!lucky7)
		{
			source.PlayOneShot(winmusic, 1f);
		}
		else
		{
			source.PlayOneShot(win7music, 1f);
		}
		anim.PlayQueued("balboucle");
	}

	public virtual void PlayTie(bool lucky7)
	{
		applymaterial(2);
		anim.Play("chuteshort");
		if (!lucky7)
		{
			source.PlayOneShot(winmusic, 1f);
		}
		else
		{
			source.PlayOneShot(win7music, 1f);
		}
		anim.PlayQueued("balboucle");
	}

	/// <summary>
	/// This coroutine plays defaultpos for one frame so its pose is sampled, then stops all
	/// animation and audio.
	/// </summary>
	public virtual IEnumerator ResetBallons()
	{
		anim.Play("defaultpos");
		yield return null;
		anim.Stop();
		source.Stop();
	}

	public virtual void StopBallons()
	{
		anim.Stop();
		source.Stop();
	}

	public virtual void Update()
	{
		if (checkMat)
		{
			applymaterial(checkmatidx);
			checkMat = false;
		}
	}
}
