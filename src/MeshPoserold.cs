/*
 * Holds pose strings and lets inspector toggles hide or restore the whole mesh, or log the first
 * pose string. Start caches the original vertices and an all-zero array of the same length, which
 * ZeroOutMesh and ResetMesh assign to the mesh.
 */
using System;
using UnityEngine;

[Serializable]
public class MeshPoserold : MonoBehaviour
{
	public string[] poses;

	private string[] textSplit;

	private UnityScript.Lang.Array posesToInt;

	public bool refresh;

	public bool reset;

	public bool check;

	public int totalposes;

	private Mesh mesh;

	private Vector3[] oriVertices;

	private Vector3[] zeroVertices;

	public virtual void OnValidate()
	{
		// Only the first pose string gets formatted, and only while it has commas or is one short
		// value: read again, a formatted string such as "0312" would be taken as one number.
		if (this.poses.Length > 0 && (this.poses[0].Contains(",") || this.poses[0].Length < 3))
		{
			this.FormatString(0);
		}
	}

	public virtual void Start()
	{
		this.mesh = this.transform.GetComponent<MeshFilter>().mesh;
		this.oriVertices = this.mesh.vertices;
		this.zeroVertices = new Vector3[this.mesh.vertices.Length];
	}

	public virtual void ZeroOutMesh()
	{
		this.mesh.vertices = this.zeroVertices;
	}

	public virtual void ResetMesh()
	{
		this.mesh.vertices = this.oriVertices;
	}

	/// <summary>
	/// Rewrites a pose string with each value parsed, bad text becoming 0, and prefixed by "|", so
	/// "3,12" becomes "|3|12".
	/// </summary>
	public virtual void CheckString(int stringInd)
	{
		string entry = this.poses[stringInd];
		this.textSplit = entry.Split(",".ToCharArray());
		string formatted = string.Empty;
		int i = 0;
		while (i < this.textSplit.Length)
		{
			int value = 0;
			int.TryParse(this.textSplit[i], out value);
			formatted = formatted + "|" + value.ToString();
			i++;
		}
		this.poses[stringInd] = formatted;
	}

	/// <summary>
	/// Joins positive values as two-digit fields with no separator, so "3,12" becomes "0312".
	/// Values of 0 or below are dropped, and values above 99 take more than two digits.
	/// </summary>
	public virtual void FormatString(int stringInd)
	{
		string entry = this.poses[stringInd];
		this.textSplit = entry.Split(",".ToCharArray());
		string formatted = string.Empty;
		int i = 0;
		while (i < this.textSplit.Length)
		{
			int value = 0;
			int.TryParse(this.textSplit[i], out value);
			if (value > 9)
			{
				formatted = formatted + value.ToString();
			}
			else if (value > 0)
			{
				formatted = formatted + "0" + value.ToString();
			}
			i++;
		}
		this.poses[stringInd] = formatted;
	}

	/// <summary>
	/// Logs each comma-separated piece; a string already formatted by FormatString has no commas
	/// and is logged whole.
	/// </summary>
	public virtual void LogStringresult(int stringInd)
	{
		string str = this.poses[stringInd];
		this.textSplit = str.Split(",".ToCharArray());
		int i = 0;
		while (i < this.textSplit.Length)
		{
			Debug.Log(this.textSplit[i]);
			i++;
		}
	}

	public virtual void Update()
	{
		if (this.refresh)
		{
			this.ZeroOutMesh();
			this.refresh = false;
		}
		if (this.reset)
		{
			this.ResetMesh();
			this.reset = false;
		}
		if (this.check)
		{
			this.LogStringresult(0);
			this.check = false;
		}
	}
}
