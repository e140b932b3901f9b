using System;
using UnityEngine;

[Serializable]
public class DiscSympa : MonoBehaviour
{
	/// <summary>
	/// Disc placement and look are plain data fields; no code here reads them.
	/// </summary>
	public Vector3 discPos = Vector3.zero;
	public Vector3 discNorm = Vector3.up;
	public float discRad = 0.5f;
	
	public Color discColor = new Color(0, 1f, 1f, 0.3f);
	
	public Vector3 labelpos = Vector3.zero;
	
	/// <summary>
	/// Caption text shown at labelpos plus labelOffset, if something draws it.
	/// </summary>
	public string caption = "Wheee";
	
	public Vector3 labelOffset = new Vector3(0, 0.3f, 0);
	
	// Use this for initialization
	public virtual void Start ()
	{	
		
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	
	}
}
