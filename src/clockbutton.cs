/*
 * Drives a clickable two-digit counter button. Each click plays the press animation and sound,
 * scrolls the units texture by one step, and also scrolls the tens texture when the count reaches
 * a multiple of ten. When playcoucou is set, clicks and the space key instead ask coucouMGMT for a
 * Coucou. The done flag blocks new clicks while a scroll or a coucou request is in progress.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
[RequireComponent(typeof(Animation))]
public class clockbutton : MonoBehaviour {
	public Transform coucouMGMT ;
	public Transform dizaine ;
	public Transform unite ;
	public float scrollSpeed =1.0f;
	public float scrollAmount  =1.0f;
	public bool playcoucou=false;
	public AudioClip smllcoucousound;
	
	AudioSource source ;
	int count = 0 ;
	int digiten = 0;
	int digit = 0;
	/// <summary>
	/// Cleared when an action starts; set again when a makeScroll finishes or after AskCoucou's
	/// 0.5s wait.
	/// </summary>
	bool done = true ;
	Animation anim ;
	public virtual void Awake () {
		source = GetComponent<AudioSource>();
	}
	
	public virtual void Start () {
		anim = GetComponent<Animation>();
		// Makes the default clip play once per Play call instead of looping.
		anim.clip.wrapMode = WrapMode.Once ;
	}

	public virtual void Deactivate () {
	}

	public virtual void Activate () {
	}

	public virtual IEnumerator AskCoucou () {
		if (!done) yield break;
		done=false;
		source.Play ();
		anim.Play("button-updown");
		coucouMGMT.SendMessage("Coucou", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds (0.5f);
		done = true;
	}

	public virtual void ResetCounter () {
		count = 0;
		// Resets both digit textures to y offset 0; count is reset too, but the running scrolls
		// are not stopped.
		Vector2 uniteOffset = unite.GetComponent<Renderer>().material.mainTextureOffset;
		uniteOffset.y = 0;
		unite.GetComponent<Renderer>().material.mainTextureOffset = uniteOffset;
		Vector2 dizaineOffset = dizaine.GetComponent<Renderer>().material.mainTextureOffset;
		dizaineOffset.y = 0;
		dizaine.GetComponent<Renderer>().material.mainTextureOffset = dizaineOffset;
	}

	public virtual void CountUp () {
		done = false;
		count ++;
		anim.Play ("button-updown");
		StartCoroutine (makeScroll(unite, scrollSpeed, scrollAmount));
		source.Play ();
		// On the tenth click, count % 10 is 0, so the tens scroll runs alongside the units scroll.
		if ((count % 10 == 0)) StartCoroutine (makeScroll(dizaine, scrollSpeed, scrollAmount));
		
	}

	public virtual IEnumerator makeScroll (Transform target , float longueur, float offset) {
		float scrollcheckpoint = target.GetComponent<Renderer>().material.mainTextureOffset.y ;
		// Steps i by 0.02 with a 0.02s wait each time, so the scroll lasts about longueur seconds
		// and moves offset times the elapsed fraction from the starting offset.
		for (float i = 0; i < longueur; i = i + 0.02f){
			float progress = i/longueur;
			float offsetfrac = offset * progress ;
			Vector2 scrolloffset = target.GetComponent<Renderer>().material.mainTextureOffset;
			scrolloffset.y = scrollcheckpoint+offsetfrac ;
			target.GetComponent<Renderer>().material.mainTextureOffset = scrolloffset;
			yield return new WaitForSeconds(0.02f);
		}
		// Snaps to exactly start plus offset, because the loop stops before progress reaches 1.
		Vector2 endoffset = target.GetComponent<Renderer>().material.mainTextureOffset;
		endoffset.y = scrollcheckpoint + offset ;
		target.GetComponent<Renderer>().material.mainTextureOffset = endoffset;
		done = true;
	}

	public virtual void Click () {
		if (done)
			if (!playcoucou) {
			CountUp();
			}else{
			StartCoroutine(AskCoucou());
			}
	}

	public virtual void Update () {
		// The space key skips Click's done check, but AskCoucou itself returns at once while done
		// is false.
		if ((Input.GetKeyDown("space")) && (playcoucou)) {
			StartCoroutine(AskCoucou());
		}
	}
}
