/*
 * Shows and hides parts of a mesh by moving vertices: each part (submesh) is a run of vertex
 * indices starting at an entry of submeshes, and hidden vertices are set to the zero vector.
 * OnValidate normalizes the pose and animation strings typed in the inspector and packs them into
 * integers, and the show, add, clear and play methods decode those integers back into submesh or
 * pose indices. Start must run first, since it caches the original vertices and the zero and
 * working arrays that these methods read and write. Animations run as a coroutine that steps
 * through poses, and Update turns inspector flags into one-shot actions.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MeshPoserNew : MonoBehaviour
{
	/// <summary>
	/// Start vertex index of each submesh, ascending. A submesh runs up to the next entry's start
	/// vertex, and the last one runs to the end of the mesh.
	/// </summary>
	public int[] submeshes;

	/// <summary>
	/// Cap on how many starts SubMeshesBySep can record; it also sets the length of the submeshes
	/// array that method builds.
	/// </summary>
	public int maxSubmeshes = 25;

	/// <summary>
	/// Comma-separated submesh indices, one string per pose; OnValidate rewrites each into its
	/// normalized form.
	/// </summary>
	public string[] poses;

	private string[] textSplit;

	/// <summary>
	/// Packed form of each poses entry, filled by CheckString; see there for the encoding.
	/// </summary>
	public int[] posesToInt;

	/// <summary>
	/// Decoded animation being played: pose indices at even positions, each followed by a delay in
	/// tenths of a second.
	/// </summary>
	public int[] playingArray;

	public int checkpose;

	public bool check;

	public bool refresh;

	public bool reset;

	public int debugFromVert;

	/// <summary>
	/// Each anim string lists pose index, delay, pose index, delay, and so on, packed into
	/// animsToInt like the poses.
	/// </summary>
	public string[] anims;

	public int[] animsToInt;

	public int checkanim;

	public bool checkit;

	public bool stopit;

	public bool loopSwitch = true;

	public bool invert;

	public bool startAtPose0;

	public bool findSubMeshesBySep;

	private Mesh mesh;

	private Vector3[] oriVertices;

	private Vector3[] zeroVertices;

	/// <summary>
	/// Keeps the looping modes of NowPlaying running; clearing it ends the loop at its next pass
	/// check.
	/// </summary>
	private bool looping;

	private bool submeshing;

	private int loadedanim;

	private int loadedpose;

	/// <summary>
	/// Working vertex buffer that the pose methods fill and assign to the mesh; AddPose and
	/// ClearPose edit whatever the previous call left in it.
	/// </summary>
	private Vector3[] modedVertices;

	public virtual void OnValidate()
	{
		if (this.poses.Length > 0)
		{
			this.posesToInt = new int[this.poses.Length];
			int poseIndex = 0;
			while (poseIndex < this.poses.Length)
			{
				this.CheckString(poseIndex);
				poseIndex++;
			}
		}
		if (this.anims.Length > 0)
		{
			this.animsToInt = new int[this.anims.Length];
			int animIndex = 0;
			while (animIndex < this.anims.Length)
			{
				this.CheckStringAnim(animIndex);
				animIndex++;
			}
		}
		// With no poses this first sets checkpose to -1, and the next check raises it to 0; the
		// same holds for checkanim below.
		if (this.checkpose >= this.poses.Length)
		{
			this.checkpose = this.poses.Length - 1;
		}
		if (this.checkpose < 0)
		{
			this.checkpose = 0;
		}
		if (this.checkanim >= this.anims.Length)
		{
			this.checkanim = this.anims.Length - 1;
		}
		if (this.checkanim < 0)
		{
			this.checkanim = 0;
		}
	}

	public virtual void Start()
	{
		// Uses MeshFilter.mesh, so the vertex edits act on this object's own mesh instance.
		this.mesh = this.transform.GetComponent<MeshFilter>().mesh;
		this.oriVertices = this.mesh.vertices;
		this.zeroVertices = new Vector3[this.mesh.vertices.Length];
		this.modedVertices = new Vector3[this.mesh.vertices.Length];
		this.loadedanim = 0;
		this.loadedpose = 0;
		if (this.startAtPose0)
		{
			this.ShowPose(0);
		}
	}

	public virtual void resetposecycle()
	{
		this.loadedpose = 0;
		if (!this.invert)
		{
			this.ShowPose(0);
		}
		else
		{
			this.ShowPoseInvert(0);
		}
	}

	public virtual void resetanimcycle()
	{
		this.loadedanim = 0;
	}

	/// <summary>
	/// Writes zero into every slot of zeroVertices.
	/// </summary>
	public virtual void initZero()
	{
		int v = 0;
		while (v < this.zeroVertices.Length)
		{
			this.zeroVertices[v] = Vector3.zero;
			v++;
		}
	}

	public virtual void ZeroOutMesh()
	{
		// Collapses every vertex onto the local origin, hiding the whole mesh.
		this.mesh.vertices = this.zeroVertices;
	}

	public virtual void ResetMesh()
	{
		this.mesh.vertices = this.oriVertices;
	}

	/// <summary>
	/// Parses each value, with unparsable text becoming 0, and stores it as value + 10 in two
	/// decimal digits, shifting earlier values left by two digits. Example: "3,x,12" becomes
	/// "3,0,12" and packs as 13, then 1310, then 131022.
	/// </summary>
	public virtual void CheckString(int PosesInd)
	{
		string entry = this.poses[PosesInd];
		this.textSplit = entry.Split(",".ToCharArray());
		string formatted = string.Empty;
		int packed = 0;
		int i = 0;
		while (i < this.textSplit.Length)
		{
			int value = 0;
			int.TryParse(this.textSplit[i], out value);
			if (i < 1)
			{
				formatted = value.ToString();
				packed += value + 10;
			}
			else
			{
				formatted = formatted + "," + value.ToString();
				packed *= 100;
				packed += value + 10;
			}
			i++;
		}
		this.poses[PosesInd] = formatted;
		this.posesToInt[PosesInd] = packed;
	}

	/// <summary>
	/// Same parsing and packing as CheckString, applied to anims and animsToInt.
	/// </summary>
	public virtual void CheckStringAnim(int animInd)
	{
		string entry = this.anims[animInd];
		this.textSplit = entry.Split(",".ToCharArray());
		string formatted = string.Empty;
		int packed = 0;
		int i = 0;
		while (i < this.textSplit.Length)
		{
			int value = 0;
			int.TryParse(this.textSplit[i], out value);
			if (i < 1)
			{
				formatted = value.ToString();
				packed += value + 10;
			}
			else
			{
				formatted = formatted + "," + value.ToString();
				packed *= 100;
				packed += value + 10;
			}
			i++;
		}
		this.anims[animInd] = formatted;
		this.animsToInt[animInd] = packed;
	}

	/// <summary>
	/// Restores the original vertices of only the listed submeshes; all other vertices stay zeroed.
	/// </summary>
	public virtual void ShowPose(int posesindex)
	{
		int packed = this.posesToInt[posesindex];
		int count = 1;
		int rest = packed;
		while (rest > 1000)
		{
			count++;
			rest /= 100;
		}
		int[] indices = new int[count];
		// Counting divides by 100 until the rest is at most 1000, then pairs are read from the
		// right minus 10: 131022 gives a count of 3 and indices 3, 0, 12.
		while (count > 0)
		{
			int pair = packed % 100;
			count--;
			indices[count] = pair - 10;
			packed /= 100;
		}
		// Starting from an all-zero buffer keeps submeshes that are not in the pose hidden.
		Array.Copy(this.zeroVertices, this.modedVertices, this.zeroVertices.Length);
		int n = 0;
		while (n < indices.Length)
		{
			int submesh = indices[n];
			int first = this.submeshes[submesh];
			// The upper bound is exclusive: the next submesh's first vertex.
			int last = (submesh >= this.submeshes.Length - 1) ? this.zeroVertices.Length : this.submeshes[submesh + 1];
			for (int i = first; i < last; i++)
			{
				this.modedVertices[i] = this.oriVertices[i];
			}
			n++;
		}
		this.mesh.vertices = this.modedVertices;
	}

	/// <summary>
	/// Mirror of ShowPose: starts from the original vertices and zeroes the listed submeshes, so
	/// the pose names the parts to hide.
	/// </summary>
	public virtual void ShowPoseInvert(int posesindex)
	{
		int packed = this.posesToInt[posesindex];
		int count = 1;
		int rest = packed;
		while (rest > 1000)
		{
			count++;
			rest /= 100;
		}
		int[] indices = new int[count];
		while (count > 0)
		{
			int pair = packed % 100;
			count--;
			indices[count] = pair - 10;
			packed /= 100;
		}
		Array.Copy(this.oriVertices, this.modedVertices, this.zeroVertices.Length);
		int n = 0;
		while (n < indices.Length)
		{
			int submesh = indices[n];
			int first = this.submeshes[submesh];
			int last = (submesh >= this.submeshes.Length - 1) ? this.zeroVertices.Length : this.submeshes[submesh + 1];
			for (int i = first; i < last; i++)
			{
				this.modedVertices[i] = this.zeroVertices[i];
			}
			n++;
		}
		this.mesh.vertices = this.modedVertices;
	}

	/// <summary>
	/// Unlike ShowPose, keeps the current buffer and only restores the listed submeshes, adding
	/// them to what is already shown.
	/// </summary>
	public virtual void AddPose(int posesindex)
	{
		int packed = this.posesToInt[posesindex];
		int count = 1;
		int rest = packed;
		while (rest > 1000)
		{
			count++;
			rest /= 100;
		}
		int[] indices = new int[count];
		while (count > 0)
		{
			int pair = packed % 100;
			count--;
			indices[count] = pair - 10;
			packed /= 100;
		}
		int n = 0;
		while (n < indices.Length)
		{
			int submesh = indices[n];
			int first = this.submeshes[submesh];
			int last = (submesh >= this.submeshes.Length - 1) ? this.zeroVertices.Length : this.submeshes[submesh + 1];
			for (int i = first; i < last; i++)
			{
				this.modedVertices[i] = this.oriVertices[i];
			}
			n++;
		}
		this.mesh.vertices = this.modedVertices;
	}

	/// <summary>
	/// Zeroes the listed submeshes in the current buffer and leaves everything else as it was.
	/// </summary>
	public virtual void ClearPose(int posesindex)
	{
		int packed = this.posesToInt[posesindex];
		int count = 1;
		int rest = packed;
		while (rest > 1000)
		{
			count++;
			rest /= 100;
		}
		int[] indices = new int[count];
		while (count > 0)
		{
			int pair = packed % 100;
			count--;
			indices[count] = pair - 10;
			packed /= 100;
		}
		int n = 0;
		while (n < indices.Length)
		{
			int submesh = indices[n];
			int first = this.submeshes[submesh];
			int last = (submesh >= this.submeshes.Length - 1) ? this.zeroVertices.Length : this.submeshes[submesh + 1];
			for (int i = first; i < last; i++)
			{
				this.modedVertices[i] = this.zeroVertices[i];
			}
			n++;
		}
		this.mesh.vertices = this.modedVertices;
	}

	/// <summary>
	/// Decodes the anim into playingArray, then stops any running playback before starting
	/// NowPlaying, so only one animation runs at a time.
	/// </summary>
	public virtual void PlayAnim(int animindex, int wrap)
	{
		int packed = this.animsToInt[animindex];
		int count = 1;
		int rest = packed;
		while (rest > 1000)
		{
			count++;
			rest /= 100;
		}
		this.playingArray = new int[count];
		while (count > 0)
		{
			int pair = packed % 100;
			count--;
			this.playingArray[count] = pair - 10;
			packed /= 100;
		}
		this.looping = false;
		this.StopAllCoroutines();
		this.StartCoroutine(this.NowPlaying(wrap));
	}

	/// <summary>
	/// Steps through playingArray in pose and delay pairs, using ShowPose or ShowPoseInvert
	/// according to invert, which is read again at each step. Mode 2 plays forward and then back;
	/// mode 1 and any other value loop forward until looping is cleared or the coroutine is
	/// stopped.
	/// </summary>
	public virtual IEnumerator NowPlaying(int wrap)
	{
		// Mode 3 plays the pose and delay pairs once.
		if (wrap == 3)
		{
			int i = 0;
			// An odd-length array leaves its last entry unused, since each step needs a following
			// delay.
			while (i < this.playingArray.Length - 1)
			{
				if (!this.invert)
				{
					this.ShowPose(this.playingArray[i]);
				}
				else
				{
					this.ShowPoseInvert(this.playingArray[i]);
				}
				yield return new WaitForSeconds(this.playingArray[i + 1] * 0.1f);
				i += 2;
			}
		}
		else if (wrap == 2)
		{
			this.looping = true;
			while (this.looping)
			{
				int j = 0;
				while (j < this.playingArray.Length - 1)
				{
					if (!this.invert)
					{
						this.ShowPose(this.playingArray[j]);
					}
					else
					{
						this.ShowPoseInvert(this.playingArray[j]);
					}
					yield return new WaitForSeconds(this.playingArray[j + 1] * 0.1f);
					j += 2;
				}
				// Plays back down, from the pose before the last to the second one.
				int k = this.playingArray.Length - 4;
				while (k > 1)
				{
					if (!this.invert)
					{
						this.ShowPose(this.playingArray[k]);
					}
					else
					{
						this.ShowPoseInvert(this.playingArray[k]);
					}
					yield return new WaitForSeconds(this.playingArray[k + 1] * 0.1f);
					k -= 2;
				}
			}
		}
		else if (wrap == 1)
		{
			this.looping = true;
			while (this.looping)
			{
				int l = 0;
				while (l < this.playingArray.Length - 1)
				{
					if (!this.invert)
					{
						this.ShowPose(this.playingArray[l]);
					}
					else
					{
						this.ShowPoseInvert(this.playingArray[l]);
					}
					yield return new WaitForSeconds(this.playingArray[l + 1] * 0.1f);
					l += 2;
				}
			}
		}
		else
		{
			this.looping = true;
			while (this.looping)
			{
				int m = 0;
				while (m < this.playingArray.Length - 1)
				{
					if (!this.invert)
					{
						this.ShowPose(this.playingArray[m]);
					}
					else
					{
						this.ShowPoseInvert(this.playingArray[m]);
					}
					yield return new WaitForSeconds(this.playingArray[m + 1] * 0.1f);
					m += 2;
				}
			}
		}
	}

	public virtual void StopAllAnims()
	{
		this.looping = false;
		this.StopAllCoroutines();
	}

	/// <summary>
	/// Restarts the current animation in forward loop mode, but only when at least one anim exists.
	/// </summary>
	public virtual void awakeanim()
	{
		if (this.anims.Length != 0)
		{
			this.StopAllAnims();
			this.PlayAnim(this.loadedanim, 1);
		}
	}

	/// <summary>
	/// With loopSwitch the index wraps from the last anim back to 0; without it, the index stops at
	/// the last anim. Either way the new anim plays in mode 1.
	/// </summary>
	public virtual void SwitchAnim()
	{
		if (this.loopSwitch)
		{
			if (this.loadedanim > this.anims.Length - 2)
			{
				this.loadedanim = 0;
			}
			else
			{
				this.loadedanim++;
			}
		}
		else
		{
			this.loadedanim++;
			this.loadedanim = Mathf.Clamp(this.loadedanim, 0, this.anims.Length - 1);
		}
		this.StopAllAnims();
		this.PlayAnim(this.loadedanim, 1);
	}

	/// <summary>
	/// Same stepping rule as SwitchAnim, applied to poses, with invert choosing ShowPose or
	/// ShowPoseInvert.
	/// </summary>
	public virtual void SwitchPose()
	{
		if (!this.invert)
		{
			if (this.loopSwitch)
			{
				if (this.loadedpose + 1 > this.poses.Length - 1)
				{
					this.loadedpose = 0;
					this.ShowPose(this.loadedpose);
					return;
				}
				this.loadedpose++;
				this.ShowPose(this.loadedpose);
				return;
			}
			else
			{
				this.loadedpose++;
				this.loadedpose = Mathf.Clamp(this.loadedpose, 0, this.poses.Length - 1);
				this.ShowPose(this.loadedpose);
				return;
			}
		}
		else if (this.loopSwitch)
		{
			if (this.loadedpose + 1 > this.poses.Length - 1)
			{
				this.loadedpose = 0;
				this.ShowPoseInvert(this.loadedpose);
				return;
			}
			this.loadedpose++;
			this.ShowPoseInvert(this.loadedpose);
			return;
		}
		else
		{
			this.loadedpose++;
			this.loadedpose = Mathf.Clamp(this.loadedpose, 0, this.poses.Length - 1);
			this.ShowPoseInvert(this.loadedpose);
			return;
		}
	}

	/// <summary>
	/// Shows vertices from fromvert to the end of the mesh and hides those before it.
	/// </summary>
	public virtual void ShowFrom(int fromvert)
	{
		Array.Copy(this.zeroVertices, this.modedVertices, this.zeroVertices.Length);
		int v = fromvert;
		while (v < this.zeroVertices.Length)
		{
			this.modedVertices[v] = this.oriVertices[v];
			v++;
		}
		this.mesh.vertices = this.modedVertices;
	}

	/// <summary>
	/// Records a submesh start at each vertex whose z is greater than the last recorded z, after
	/// that z is cut to an int; the starting value makes vertex 0 a start. For z values 0,0,1,1,3
	/// the starts are 0, 2 and 4, and slots past the number found stay 0.
	/// </summary>
	public virtual void SubMeshesBySep()
	{
		int lastZ = -100000;
		int found = 0;
		this.submeshes = new int[this.maxSubmeshes];
		int v = 0;
		while (v < this.zeroVertices.Length)
		{
			if (found < this.maxSubmeshes)
			{
				float z = this.oriVertices[v].z;
				if (z > lastZ)
				{
					this.submeshes[found] = v;
					lastZ = (int)z;
					found++;
				}
			}
			v++;
		}
		this.submeshing = false;
	}

	/// <summary>
	/// Inspector booleans act as one-shot buttons, each handled and cleared in the same frame;
	/// debugFromVert instead repeats ShowFrom every frame while it is above 0.
	/// </summary>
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
			if (!this.invert)
			{
				this.ShowPose(this.checkpose);
			}
			else
			{
				this.ShowPoseInvert(this.checkpose);
			}
			this.check = false;
		}
		if (this.checkit)
		{
			this.looping = true;
			this.PlayAnim(this.checkanim, 1);
			this.checkit = false;
		}
		if (this.stopit)
		{
			this.looping = false;
			this.StopAllCoroutines();
			this.stopit = false;
		}
		if (this.debugFromVert > 0)
		{
			this.ShowFrom(this.debugFromVert);
		}
		if (this.findSubMeshesBySep)
		{
			// The submeshing flag guards against re-entry, and SubMeshesBySep clears it when done.
			if (!this.submeshing)
			{
				this.submeshing = true;
				this.SubMeshesBySep();
			}
			this.findSubMeshesBySep = false;
		}
	}
}
