/*
 * Plays the BirdsmallRetard clip once per Swing call; Start must run first to cache the Animation.
 */
using System;
using UnityEngine;

[Serializable]
public class BirdSwinger : MonoBehaviour
{
	private Animation anim;

	public virtual void Start()
	{
		anim = GetComponent<Animation>();
		anim["BirdsmallRetard"].wrapMode = WrapMode.Once;
	}

	public virtual void Swing()
	{
		anim.Play("BirdsmallRetard");
	}

	public virtual void Update()
	{
	}
}
