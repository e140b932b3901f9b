/*
 * Marks a spot that, once activated by a hover message, moves the sling to the spot's -z end and
 * asks the parent to place the play stone at stonePos from it. While the spot is active, each left
 * press goes to the sling as "Clicked"; these sends require a receiver on the sling.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjClick : MonoBehaviour
{
	public Color gizmoColor = Color.grey;

	public float longueur = 4f;

	public Transform slingObject;

	public Vector3 stonePos = new Vector3(0f, 0f, -2.5f);

	private bool imactive;

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = this.gizmoColor;
		Gizmos.DrawCube(this.transform.position, new Vector3(0.4f, 0.05f, this.longueur));
	}

	public virtual void Deactivate()
	{
		this.imactive = false;
		this.gizmoColor = Color.grey;
	}

	public virtual void Activate()
	{
		this.gizmoColor = new Color(0.8f, 0f, 0.3f, 0.5f);
		// Half the length back along world z puts the sling at the -z edge of the gizmo box.
		this.slingObject.position = this.transform.position + Vector3.forward * this.longueur * -0.5f;
		this.slingObject.SendMessage("SwitchSling", true);
		this.transform.parent.SendMessage("PlacePlayStone", this.transform.position + this.stonePos);
		this.imactive = true;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (this.imactive && Input.GetMouseButtonDown(0))
		{
			this.slingObject.SendMessage("Clicked");
		}
	}
}
