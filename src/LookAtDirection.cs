/*
 * Turns the pivoteur transform toward a point built in the parent's local frame from a 2D input,
 * then adds a fixed euler rotation; the gizmo marks the last target.
 */
using UnityEngine;

[System.Serializable]
public class LookAtDirection : MonoBehaviour {

	public Transform pivoteur;
	public float dampen = 0.5f;
	public Vector3 tgtfix = Vector3.forward;
	public Vector3 rotatefix = Vector3.forward;
	public bool showHideGizmos = true;
	private Vector3 tgtpos = Vector3.zero;
	

	
	public void OnDrawGizmos () {
		if(showHideGizmos){
			Gizmos.color = new Color(0.8f,0.1f,0.4f,0.4f);
			Gizmos.DrawSphere(tgtpos, 0.15f);
		}
	}
	
	public void Start () {
	
	}
	
	public void LookAt (Vector3 VecIn) {
		
		// VecIn (1,0) with dampen 0.5 aims one unit to the parent's right and 0.5 behind it.
		Vector3 relativeAdjust = transform.parent.transform.right * VecIn.x
							   + transform.parent.transform.up * VecIn.y
							   + transform.parent.transform.forward * -dampen;
		tgtpos = transform.parent.position + relativeAdjust;
		pivoteur.LookAt(tgtpos, transform.parent.transform.up);
		pivoteur.Rotate(rotatefix.x,rotatefix.y,rotatefix.z);
		
				
	}

	public void Update () {
	
	}
}
