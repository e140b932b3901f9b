/*
 * Pulses the object's local z scale along SlingCurve times longueur, going forward and back over
 * time. Clicked sends the current scale to the parent's Launch and freezes it; SwitchSling(true)
 * resumes the pulse, while SwitchSling(false) moves the object to world position (0, -1, 0).
 */
using UnityEngine;
[System.Serializable]
public class SlingShot : MonoBehaviour {
	public AnimationCurve SlingCurve = new AnimationCurve( new Keyframe[] {new Keyframe (0.0f, 0.0f), new Keyframe (1.0f, 1.0f)});
	public Color gizmoColor = Color.green;
	public float longueur = 4.0f;
	public float speed = 1.5f;
	float monscale = 1.0f;
	bool slingpaused = false;
	
	public virtual void OnDrawGizmos () {
	}

	public virtual void Start () {
		// PingPong past the last key makes the curve run back down instead of holding its end
		// value.
		SlingCurve.postWrapMode = WrapMode.PingPong;
	}

	public virtual void Clicked () {
		transform.parent.SendMessage ("Launch", monscale);
		slingpaused = true;
	}

	public virtual void SwitchSling (bool mabool) {
		if (!mabool) {
			transform.position = Vector3.zero - Vector3.up;
		} else {
			slingpaused = false;
		}
	}

	public virtual void Update () {
		if (!slingpaused) {monscale = SlingCurve.Evaluate (Time.time * speed);}
		
		transform.localScale = new Vector3 (transform.localScale.x, transform.localScale.y, longueur * monscale);
	}
}
