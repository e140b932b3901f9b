using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class sonoBlaster : MonoBehaviour {
	public Transform hP;
	public Transform capsule;
	Animation anim;
	AudioSource source;
	public float periode = 1.8f;
	public Vector2 jamspeedminmax=new Vector2(0.3f,0.7f);
	public bool testjam;
	public bool stopjam;

	public void Awake () {
		source=GetComponent<AudioSource>();
		anim=capsule.GetComponent<Animation>();
	}

	public void Start () {
		anim.clip.wrapMode=WrapMode.ClampForever;
	}
	
	public void ResetMe() {
		source.Play();
	}

	public void PlayCap() {
		hP.SendMessage("PlayOnce");
		// Rewinds so every shot replays, since ClampForever holds the clip on its last frame.
		anim["Capsulemove"].normalizedTime = 0;
		anim["Capsulemove"].speed=1;
		anim.Play("Capsulemove");
	}
	bool playingHP;
	int hpticket;

	public IEnumerator PlayHpRandom (Vector2 jamspeed) {
		// Only one firing loop runs at a time; starting again while the flag is set returns at
		// once, and a loop still waiting when a newer one starts ends on its ticket.
		if (playingHP) yield break;
		playingHP=true;
		int myticket = ++hpticket;
		while (playingHP && myticket == hpticket){	
			PlayCap();
			yield return new WaitForSeconds(Random.Range(jamspeed.x,jamspeed.y));
		}
	}
	
	public void StopHpRandom () {
		playingHP=false;
	}
	
	public void Update () {
		if (testjam) {
			StartCoroutine( PlayHpRandom (jamspeedminmax));
			testjam=false;
		}
		if (stopjam){
			StopHpRandom();
			stopjam=false;
		}
	}
}
