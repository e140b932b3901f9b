/*
 * Places the play stone and a sling object at this lane once it is both active and in launch
 * phase, then forwards left clicks to the sling. Activate and SwitchLaunchPhase both do the
 * placement, so whichever call sets the second condition triggers it.
 */
using UnityEngine;

[System.Serializable]
public class LaneClick : MonoBehaviour {

	public Color gizmoColor = Color.grey;
	public float longueur = 4.0f;
	public Transform slingObject;
	public Vector3 stonePos = new Vector3(0,0,-2.5f);
	private bool launchphase;
	private bool imactive;

	public void Deactivate ()
	{
		imactive = false;
		gizmoColor = Color.grey;
	}
	public void Activate ()
	{
		gizmoColor = new Color(0.8f,0f,0.3f,0.5f);
		if(launchphase){
			// With longueur 4 the sling sits 1.52 units along the world back axis and 0.05 up.
			slingObject.position = transform.position + Vector3.forward * longueur * -0.38f + Vector3.up * 0.05f;
			slingObject.SendMessage("SwitchSling",true);
			transform.parent.SendMessage("PlacePlayStone",transform.position + stonePos);
		}
		imactive = true;
	}
	public void SwitchLaunchPhase (bool on) {
		launchphase = on;
		if(imactive && on){
			transform.parent.SendMessage("PlacePlayStone",transform.position + stonePos);
			slingObject.SendMessage("SwitchSling",true);
			slingObject.position = transform.position + Vector3.forward * longueur * -0.38f + Vector3.up * 0.05f;
		}
	}
	public void Start () {
	
	}
	
	public void Update () {
	
		if(imactive && launchphase){
			if(Input.GetMouseButtonDown(0))
				slingObject.SendMessage("Clicked");
		}
		
	}
}
