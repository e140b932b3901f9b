/*
 * Drives two screen overlays: a black card whose material alpha runs from 0 to 1, and a circle
 * mask whose _Fade shader float runs from 0 (as MskBlack sets it) to crclC (as MskTransp sets it).
 * The coroutines step the value once per frame over a given duration, then snap to the end value.
 * Awake must run before any call, because it caches both renderers and starts the mask at 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CardsMGMT : MonoBehaviour
{
	/// <summary>
	/// This is the mask's fully open _Fade value, and both mask coroutines scale linearly up to it.
	/// </summary>
	public float crclC;

	public Transform circlMskObj;

	public Transform blackFadeObj;

	private Renderer rendMsk;

	private Renderer rendFade;

	public CardsMGMT()
	{
		crclC = 1.2f;
	}

	public virtual void Awake()
	{
		rendMsk = circlMskObj.GetComponent<Renderer>();
		rendFade = blackFadeObj.GetComponent<Renderer>();
		rendMsk.material.SetFloat("_Fade", 0f);
	}

	public virtual void Start()
	{
	}

	public virtual IEnumerator Fade2Black(float temps)
	{
		float i = 0f;
		// Time is added after the yield, so the first frame shows alpha 0, and the last looped
		// frame stays just short of 1 until CardBlack snaps it. A temps of 0 skips the loop.
		while (i < temps)
		{
			Color color = rendFade.material.color;
			color.a = i / temps;
			rendFade.material.color = color;
			yield return null;
			i += Time.deltaTime;
		}
		CardBlack();
	}

	public virtual IEnumerator Fade2Transp(float temps)
	{
		float i = 0f;
		while (i < temps)
		{
			Color color = rendFade.material.color;
			color.a = 1f - i / temps;
			rendFade.material.color = color;
			yield return null;
			i += Time.deltaTime;
		}
		CardTransp();
	}

	public virtual void CardTransp()
	{
		Color color = rendFade.material.color;
		color.a = 0f;
		rendFade.material.color = color;
	}

	public virtual void CardBlack()
	{
		Color color = rendFade.material.color;
		color.a = 1f;
		rendFade.material.color = color;
	}

	public virtual void MskBlack()
	{
		rendMsk.material.SetFloat("_Fade", 0f);
	}

	public virtual void MskTransp()
	{
		rendMsk.material.SetFloat("_Fade", crclC);
	}

	/// <summary>
	/// For example, with temps 2 at i = 1 the mask gets (1 − 0.5) × 1.2 = 0.6.
	/// </summary>
	public virtual IEnumerator Msk2Black(float temps)
	{
		rendMsk.material.SetFloat("_Fade", crclC);
		float i = 0f;
		while (i < temps)
		{
			float progress = i / temps;
			rendMsk.material.SetFloat("_Fade", (1f - progress) * crclC);
			yield return null;
			i += Time.deltaTime;
		}
		rendMsk.material.SetFloat("_Fade", 0f);
	}

	public virtual IEnumerator Msk2Transp(float temps)
	{
		rendMsk.material.SetFloat("_Fade", 0f);
		float i = 0f;
		while (i < temps)
		{
			float progress = i / temps;
			rendMsk.material.SetFloat("_Fade", progress * crclC);
			yield return null;
			i += Time.deltaTime;
		}
		rendMsk.material.SetFloat("_Fade", crclC);
	}

	public virtual void Update()
	{
	}
}
