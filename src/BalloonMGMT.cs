/*
 * Activates the red or the blue balloon group on request; this class never deactivates either
 * group.
 */
using System;
using UnityEngine;

[Serializable]
public class BalloonMGMT : MonoBehaviour
{
	public Transform ballonsrouges;

	public Transform ballonsbleus;

	public virtual void Start()
	{
	}

	public virtual void BBalloons()
	{
		ballonsbleus.gameObject.SetActive(true);
	}

	public virtual void RBalloons()
	{
		ballonsrouges.gameObject.SetActive(true);
	}

	public virtual void Update()
	{
	}
}
