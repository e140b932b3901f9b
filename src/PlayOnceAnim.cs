using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(Animation))]
public class PlayOnceAnim : MonoBehaviour {

	Animation anim;

	public void Awake () {
		anim = GetComponent<Animation>();
	}

	public void Start () {
		anim.clip.wrapMode = WrapMode.Once;
	}

	public void PlayOnce () {
		// Stop rewinds the clip, so every call replays it from its first frame.
		anim.Stop();
		anim.Play();
	}
}
