using UnityEngine;

[System.Serializable]
public class RailATC : MonoBehaviour {
	public float speed = 1.0f;
	public bool local = false;
	public Vector3 direction = Vector3.right;
	public bool go = false;
	public bool reverse = false;
	public bool resetOriPos = false;
	float sens = 1.0f;
	Vector3 oriPos = Vector3.zero;
	/// <summary>
	/// sens is recomputed at Start and when the inspector validates, so setting reverse from code
	/// later does not change direction.
	/// </summary>
	public virtual void OnValidate () {
		if (reverse) {
			sens = -1;
		} else {
			sens = 1;
		}
	}

	public virtual void Start () {
		OnValidate ();
		oriPos = this.transform.position;
	}

	public virtual void Update () {
		if (resetOriPos) {
			// One-shot reset: the flag clears itself so the jump back to the Start position
			// happens once.
			this.transform.position = oriPos;
			resetOriPos = false;
		}
		if (go) {
			if (!local) {
				this.transform.Translate (direction*Time.deltaTime* speed*sens, Space.World);
			}else{
				// Rebuilds direction on the object's own axes, then moves along it in world space.
				this.transform.Translate ((direction.x*this.transform.right + direction.y*this.transform.up + direction.z*this.transform.forward) *Time.deltaTime* speed*sens, Space.World);
			}
			
		}
	}
}
