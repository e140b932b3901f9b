/*
 * Menu button: Activate reports monNum to the parent via ImOn, Deactivate via ImOff, and the Click
 * coroutine acts once per activation by actionType: 2 quits, 1 sends GoToGame, 0 only logs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuButton : MonoBehaviour {

	public Transform gameMGMT;
	public byte actionType;
	public int monNum;
	private bool resulting = false;
	private bool deactivclick = false;

	
	public void Start () {
		
	}
	
	public void Activate () {
		resulting = false;
		transform.parent.SendMessage("ImOn",monNum, SendMessageOptions.DontRequireReceiver);
	}
	public void Deactivate () {
		// After a click, Click's own Deactivate sends ImOff and then the flag is set, so the next
		// Deactivate only clears it and sends nothing.
		if(deactivclick)
			deactivclick = !deactivclick;		
		else
			transform.parent.SendMessage("ImOff",monNum, SendMessageOptions.DontRequireReceiver);
	}
	public IEnumerator Click () {
			// resulting stays set until Activate.
			if(!resulting){
				resulting = true;
				switch (actionType){
				case 2:
					Deactivate();
					deactivclick = true;
					Application.Quit();
					yield break;
				case 1:
					gameMGMT.SendMessage("GoToGame", SendMessageOptions.DontRequireReceiver);
					Deactivate();
					deactivclick = true;
					yield return new WaitForSeconds(1);
					yield break;
				case 0:
					print("clicked on"+transform.name+" , No action");
					Deactivate();
					deactivclick = true;
					yield return new WaitForSeconds(1);
					yield break;
				default:
					print("clicked on"+transform.name+" - (default switch) ");
					yield break;
				}
			}
	}
	
	public void Update () {
	
	}
}
