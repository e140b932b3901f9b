/*
 * Feeds the object's world x position into its shared material's _Prof value every frame, in edit
 * mode too.
 */
using UnityEngine;
[System.Serializable]
[ExecuteInEditMode]
public class feedaxis : MonoBehaviour {
	public Renderer rend ;
	public virtual void Start () {
		rend = GetComponent<Renderer>();
	}

	public virtual void Update () {
		rend.sharedMaterial.SetFloat("_Prof", this.transform.position.x);
		
	}
}
