/*
 * Holds a label position, zeroed at construction, and a caption; its methods do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class LabelSympa : MonoBehaviour
{
	public Vector3 labelpos;
	public string caption;
	
	public LabelSympa ()
	{
		this.labelpos = Vector3.zero;
	}
	
	public virtual void Changevar ()
	{
	}
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
}
