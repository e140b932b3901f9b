/*
 * Menu button that plays a hover sound and asks the parent for pose showPoseNum, restoring
 * defaultpose on leave when withdefaultpose is set. Its Click coroutine acts once per activation
 * by actionType: 6 only plays a sound, 3 to 5 also open a fixed web page, 2 quits, 1 sends
 * GoToGame and 0 logs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuButton2 : MonoBehaviour {

	public Transform gameMGMT;
	public byte actionType;
	public int showPoseNum;
	public bool withdefaultpose;
	public int defaultpose;
	public AudioClip hoversound;
	public AudioClip gosound;
	private bool resulting = false;
	private bool deactivclick = false;
	private AudioSource source;

	
	public void Awake () {
		source = GetComponent<AudioSource>();
	}
	public void Start () {
		
	}
	
	public void Activate () {
		resulting = false;
		// source comes from Awake, so an AudioSource must be on this object.
		source.PlayOneShot(hoversound, 0.7f);
		transform.parent.SendMessage("ShowPose",showPoseNum, SendMessageOptions.DontRequireReceiver);
	}
	public void Deactivate () {
		if(withdefaultpose){
			transform.parent.SendMessage("ShowPose",defaultpose, SendMessageOptions.DontRequireReceiver);
		}
	}
	public IEnumerator Click () {
			// Repeated clicks do nothing until the next Activate clears resulting.
			if(!resulting){
				resulting = true;
				switch (actionType){
				case 6:
					source.PlayOneShot(gosound, 1f);
					break;
				case 5:
					source.PlayOneShot(gosound, 1f);
					Application.OpenURL("http://examplestudio.example/");
					break;
				case 4:
					source.PlayOneShot(gosound, 1f);
					Application.OpenURL("https://soundcloud.com/examplecomposer");
					break;
				case 3:
					source.PlayOneShot(gosound, 1f);
					Application.OpenURL("https://twitter.com/examplestudio");
					break;
				case 2:
					// Quitting plays no sound and calls Deactivate first, which restores the
					// default pose when enabled.
					Deactivate();
					deactivclick = true;
					Application.Quit();
					break;					
				case 1:
					source.PlayOneShot(gosound, 1f);
					gameMGMT.SendMessage("GoToGame", SendMessageOptions.DontRequireReceiver);
					Deactivate();
					deactivclick = true;
					yield return new WaitForSeconds(1);
					break;
				case 0:
					print("clicked on"+transform.name+" , No action");
					Deactivate();
					deactivclick = true;
					yield return new WaitForSeconds(1);
					break;
				default:
					print("clicked on"+transform.name+" - (default switch) ");
					break;
				}
			}
	}
	
	public void Update () {
	
	}
}
