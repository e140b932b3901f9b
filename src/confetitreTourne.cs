/*
 * Rotates the object each frame by theRotation degrees per second, scaled by speed.
 */
using UnityEngine;
[System.Serializable]
public class confetitreTourne : MonoBehaviour {
	public Vector3 theRotation = Vector3.zero;
	public float speed = 1.0f;
	public virtual void Start () {
	}

	public virtual void Update () {
		transform.Rotate(theRotation * Time.deltaTime * speed);
	}
}
