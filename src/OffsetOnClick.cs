/*
 * Shows one cell of a texture laid out as a URows by VColumns grid. On each Click it advances by
 * step cells, shows the new cell and plays the AudioSource sound, so Awake needs a Renderer and an
 * AudioSource on this object.
 */
using System;
using UnityEngine;

[Serializable]
public class OffsetOnClick : MonoBehaviour
{
	public int URows = 2;

	public int VColumns = 2;

	public int step = 1;

	public int nowdisplayed;

	private int gridLength = 1;

	private float tileX = 1f;

	private float tileY = 1f;

	private float scaleX = 1f;

	private float scaleY = 1f;

	public Renderer rendC;

	private AudioSource source;

	public virtual void OnValidate()
	{
		this.gridLength = this.URows * this.VColumns;
		// A step below 1 becomes 0, with which Click keeps showing the same cell.
		if (this.step < 1)
		{
			this.step = 0;
		}
		if (this.nowdisplayed < 0)
		{
			this.nowdisplayed = 0;
		}
		if (this.nowdisplayed > this.gridLength - 1)
		{
			this.nowdisplayed = this.gridLength - 1;
		}
		this.scaleX = 1f / this.VColumns;
		this.scaleY = 1f / this.URows;
	}

	public virtual void Awake()
	{
		this.rendC = this.GetComponent<Renderer>();
		this.source = this.GetComponent<AudioSource>();
		this.gridLength = this.URows * this.VColumns;
		this.scaleX = 1f / this.VColumns;
		this.scaleY = 1f / this.URows;
	}

	public virtual void Start()
	{
	}

	public virtual void Activate()
	{
	}

	public virtual void Deactivate()
	{
	}

	public virtual void Click()
	{
		// Wraps to cell 0 rather than by modulo: with 4 cells and a step of 3, cell 0 goes to 3
		// and then back to 0.
		if (this.nowdisplayed + this.step > this.gridLength - 1)
		{
			this.nowdisplayed = 0;
		}
		else
		{
			this.nowdisplayed += this.step;
		}
		this.ScaleTexture(this.nowdisplayed);
		this.source.Play();
	}

	/// <summary>
	/// Scales the texture to one cell and offsets it by column and row; in a 2 by 2 grid, cell 3 is
	/// column 1, row 1, at offset (0.5, 0.5).
	/// </summary>
	public virtual void ScaleTexture(int cell)
	{
		this.scaleX = 1f / this.VColumns;
		this.scaleY = 1f / this.URows;
		this.rendC.material.mainTextureScale = new Vector2(this.scaleX, this.scaleY);
		int column = cell % this.VColumns;
		int row = (cell - column) / this.VColumns;
		this.rendC.material.mainTextureOffset = new Vector2(this.scaleX * column, this.scaleY * row);
	}

	public virtual void Update()
	{
	}
}
