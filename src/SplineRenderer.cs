/*
 * Draws a LineRenderer line from the points array; in linkMode, points are first copied from the
 * links transforms' world positions. OnValidate draws the raw points, while Start, the refresh
 * flag and the animrefresh loop draw the result of Curver.MakeCatmullCurve(points, segs). The
 * colors c1 and c2 and the widths from width are applied on every redraw.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class SplineRenderer : MonoBehaviour {
	public Vector3[] points;
	public Transform[] links;
	public bool linkMode;
	public int segs = 2;
	public Vector2 width = new Vector2(0.5f, 0.5f);
	public LineRenderer lineRenderer ;
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int refreshFPS =30 ;
	public bool refresh = false ;
	public bool animrefresh = false ;
	/// <summary>
	/// Guards against a second refresh loop starting; cleared only by StopCoroutRefresh.
	/// </summary>
	bool refreshing = false;
	
	public virtual void UpdateLineRenderer () {
		lineRenderer.SetColors(c1,c2);
		lineRenderer.SetWidth(width.x, width.y);
		lineRenderer.SetVertexCount(points.Length);
		
		for(int i = 0; i < points.Length; i++)
			lineRenderer.SetPosition(i, points[i]);
		
	}

	/// <summary>
	/// Editor validation shows the unsmoothed points; Start replaces them with the curve.
	/// </summary>
	public virtual void OnValidate () {
		if (linkMode) updatelinks ();
		UpdateLineRenderer () ;
	}

	public virtual void Start () {
		updateshape ();
	}

	public virtual void updatelinks () {
		points = new Vector3[links.Length] ;
		for (int i =0; i< links.Length ; i++) {
			Vector3 monlink = links[i].position ;
			points[i] = monlink;
			
		}
	}

	public virtual void updateshape () {
		var spline = Curver.MakeCatmullCurve(points, segs);
		lineRenderer.SetColors(c1,c2);
		lineRenderer.SetWidth(width.x, width.y);
		lineRenderer.SetVertexCount(spline.Length);
		int numi =0;
		foreach (Vector3 i in spline) {
			lineRenderer.SetPosition(numi, i);
			numi ++;
		}
	}

	public virtual IEnumerator CoroutRefresh () {
		if (refreshing) yield break;
		refreshing = true;
		while (refreshing) {
			
			if (linkMode) updatelinks();
			updateshape();
			// Waits 1/refreshFPS seconds between redraws, about 0.033s at 30; a refreshFPS of 0
			// makes the wait infinite.
			yield return new WaitForSeconds(1.0f/refreshFPS);
		}
	}

	public virtual void StopCoroutRefresh () {
		// Stops every coroutine on this component, not only the refresh loop.
		StopAllCoroutines ();
		refreshing = false;
	}

	public virtual void Update () {
		if (refresh) {
			updateshape();
			refresh = false;
		}
		// animrefresh is polled every frame: turning it on starts the loop, and turning it off
		// stops it.
		if ( animrefresh ) {
		if (!refreshing)StartCoroutine (CoroutRefresh ());
		}else{
		if (refreshing) StopCoroutRefresh ();
		}
	}
}
