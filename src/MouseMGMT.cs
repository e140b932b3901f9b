/*
 * Tracks which collider the mouse hovers over and sends it messages: Activate when it becomes the
 * hovered object, Deactivate to the previous one, and Click on a left press. The raycast only runs
 * after the mouse has moved past the threshold, and hits on objects tagged "mousehold" leave the
 * current object active.
 */
using System;
using UnityEngine;

[Serializable]
public class MouseMGMT : MonoBehaviour
{
	public Color gizmoColor = new Color(0.5f, 0.2f, 0.8f, 0.8f);

	/// <summary>
	/// Compared with the squared move distance in pixels, so 5 means a move of about 2.24 pixels.
	/// </summary>
	public float mouseThresold = 5f;

	public Transform slingObj;

	public Transform sono;

	private LabelSympa monlabel;

	private Vector3 mouseoldpos = Vector3.zero;

	private bool hovempty = true;

	private Transform activeObj;

	private Transform playStone;

	private sonoBlaster sonoscript;

	public virtual void Start()
	{
		this.monlabel = this.gameObject.GetComponent<LabelSympa>();
		this.activeObj = null;
		// sono must be assigned, since Start reads its sonoBlaster component here.
		this.sonoscript = this.sono.GetComponent<sonoBlaster>();
	}

	public virtual void Update()
	{
		if ((this.mouseoldpos - Input.mousePosition).sqrMagnitude > this.mouseThresold)
		{
			this.mouseoldpos = Input.mousePosition;
			RaycastHit raycastHit = default(RaycastHit);
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out raycastHit))
			{
				if (raycastHit.transform != this.activeObj && raycastHit.transform.tag != "mousehold")
				{
					if (this.activeObj != null)
					{
						this.activeObj.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
					}
					this.activeObj = raycastHit.transform;
					this.hovempty = false;
					raycastHit.transform.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (!this.hovempty)
			{
				this.activeObj.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
				this.hovempty = true;
				this.activeObj = null;
			}
		}
		if (Input.GetMouseButtonDown(0) && this.activeObj != null)
		{
			this.activeObj.SendMessage("Click", SendMessageOptions.DontRequireReceiver);
			print("Clicked on " + this.activeObj.name);
		}
	}
}
