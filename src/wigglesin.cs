/*
 * Oscillates the object around its Start position, scaling one sine value by a per-axis amplitude,
 * and draws a sphere gizmo where it is.
 */
using UnityEngine;

[System.Serializable]
public class wiggleSin : MonoBehaviour {

	public Vector3 amplitude = Vector3.one;
	public Color32 gizmoColor = new Color32(100,20,200,100);
	public float gizmosize = 0.2f;
	public float speed = 1f;
	Vector3 oripos;

	public void OnDrawGizmos () {
		Gizmos.color = gizmoColor;
		Gizmos.DrawSphere(transform.position, gizmosize);
	}
	// Use this for initialization
	public void Start () {
		oripos = transform.position;
	}
	
	// Update is called once per frame
	public void Update () {
		// All axes move in phase between minus and plus amplitude; a speed of 1 repeats about
		// every 6.28 seconds.
		Vector3 newpos = Mathf.Sin (Time.time * speed) * amplitude;
		transform.position = oripos + newpos;
	}
}
