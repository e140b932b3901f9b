/*
 * Moves this renderer's main texture offset in response to calls: relative or absolute steps on V,
 * a timed V scroll run as a coroutine, and an alternating U shift. The U and V fields set the
 * offset at Start, and while debugUV is on, Update keeps writing them to the shared material.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class OffsettextureOnce : MonoBehaviour
{
	public float scrollSpeed = 0.5f;

	public float scrollAmountV = 0.1f;

	public float U;

	public float V;

	public bool debugUV;

	private int unsurdeux = 1;

	public virtual void Start()
	{
		this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(this.U, this.V);
	}

	public virtual void ScrollAmount(bool onoff)
	{
		if (onoff)
		{
			this.GetComponent<Renderer>().material.mainTextureOffset = this.GetComponent<Renderer>().material.mainTextureOffset + new Vector2(0f, this.scrollAmountV);
		}
		else
		{
			this.GetComponent<Renderer>().material.mainTextureOffset = this.GetComponent<Renderer>().material.mainTextureOffset - new Vector2(0f, this.scrollAmountV);
		}
	}

	/// <summary>
	/// Sets the offset to (0, plus or minus scrollAmountV), dropping any U shift.
	/// </summary>
	public virtual void ScrollToPoint(bool onoff)
	{
		if (onoff)
		{
			this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0f, this.scrollAmountV);
		}
		else
		{
			this.GetComponent<Renderer>().material.mainTextureOffset = -new Vector2(0f, this.scrollAmountV);
		}
	}

	public virtual void ZeroOrPoint(bool onoff)
	{
		if (onoff)
		{
			this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0f, this.scrollAmountV);
		}
		else
		{
			this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0f, 0f);
		}
	}

	/// <summary>
	/// Moves V from its current value to current + offset in steps of 0.01 of progress, so a sec of
	/// 1 gives 100 steps. The final line sets the exact end value, and a sec of 0 jumps there at
	/// once; U comes from the U field.
	/// </summary>
	public virtual IEnumerator ScrollV(float sec, float offset)
	{
		float startoffset = this.GetComponent<Renderer>().material.mainTextureOffset.y;
		if (sec != 0f)
		{
			float elapsed = 0f;
			while (elapsed < sec)
			{
				float progress = elapsed / sec;
				float offsetV = progress * offset;
				this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(this.U, startoffset + offsetV);
				yield return new WaitForSeconds(0.01f);
				elapsed += 0.01f;
			}
		}
		this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(this.U, startoffset + offset);
	}

	public virtual void ScrollU(float offset)
	{
		this.GetComponent<Renderer>().material.mainTextureOffset = this.GetComponent<Renderer>().material.mainTextureOffset + new Vector2(this.unsurdeux * offset, 0f);
		// Flipping the sign makes repeated calls move by +offset and then -offset, toggling
		// between two positions.
		this.unsurdeux *= -1;
	}

	public virtual void Update()
	{
		if (this.debugUV)
		{
			this.GetComponent<Renderer>().sharedMaterial.mainTextureOffset = new Vector2(this.U, this.V);
		}
	}
}
