/*
 * Swaps the light's rotation between the game and menu reference transforms; OnValidate applies
 * the game one whenever the inspector changes.
 */
using UnityEngine;

[System.Serializable]
public class MainLight : MonoBehaviour {
	
	public Transform gameDir;
	public Transform menuDir;
	public bool update;
	
	public void Start () {
	
	}
	

	public void MenuDir () {
		transform.rotation = menuDir.rotation;
	}
	public void GameDir () {
		transform.rotation = gameDir.rotation;
	}
	public void OnValidate () {
		transform.rotation = gameDir.rotation;
	}
	
	public void Update () {

	}

}
