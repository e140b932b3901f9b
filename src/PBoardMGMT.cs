/*
 * Animates a page turn by shifting the material texture offsets of three renderers. PageTurn shows
 * frame u on page at once, plays page and souspage, and copies u onto pagehold after holdDelay;
 * ResetMe restores the start offsets.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PBoardMGMT : MonoBehaviour {

	 public Transform page;
	 public Transform souspage;
	 public float holdDelay = 1.0f;
	 public Transform pagehold;	
	 private AudioSource source;

	 public virtual void Awake ()
	{
	  source = GetComponent<AudioSource>();
	  
	}	

	 public virtual void Start ()
	{
	pagehold.GetComponent<Renderer>().material.mainTextureOffset =  new Vector2(0.5f, 1);
	}	


	 public virtual void PageTurn (float u)
	{
	  page.GetComponent<Renderer>().material.mainTextureOffset =  new Vector2(u,0.5f);
	  Debug.Log("PageTurn!");
	  page.SendMessage("PlayOnce");
	  souspage.SendMessage("PlayOnce");
	  StartCoroutine(OffsetmapU(u));
	  // The sound starts 0.3 s after the call, whatever holdDelay is.
	  source.PlayDelayed(0.3f);
	}	

	public virtual IEnumerator OffsetmapU (float u)
	{
	  yield return new WaitForSeconds(holdDelay);
	  pagehold.GetComponent<Renderer>().material.mainTextureOffset =  new Vector2(u,0.5f);

	}	

	/// <summary>
	/// As an iterator, this runs only when passed to StartCoroutine.
	/// </summary>
	public virtual IEnumerator PageTurnWin ()
	{
	  page.GetComponent<Renderer>().material.mainTextureOffset =  new Vector2(1,1);
	  page.SendMessage("PlayOnce");
	  souspage.SendMessage("PlayOnce");
	  yield return new WaitForSeconds(holdDelay);
	  source.Play();
	  pagehold.GetComponent<Renderer>().material.mainTextureOffset =  new Vector2(1,1);

	}	

	public virtual void ResetMe ()
	{
	// Stopping coroutines first keeps a pending OffsetmapU from overwriting the reset pagehold
	// offset.
	StopAllCoroutines();
	page.GetComponent<Renderer>().material.mainTextureOffset =  new Vector2(0.5f, 0.5f);
	pagehold.GetComponent<Renderer>().material.mainTextureOffset =  new Vector2(0.5f, 1);
	}

	public virtual void Update ()
	{
	
	}	
}
