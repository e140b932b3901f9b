/*
 * Destroys its own game object sfDelay seconds after it starts.
 */
using UnityEngine;
[System.Serializable]
public class SelfDestroy : MonoBehaviour {
	public float sfDelay = 1.5f;
	public virtual void Start () {
		 Destroy(this.gameObject, sfDelay);
	}

	public virtual void Update () {
	}
}
