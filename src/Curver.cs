using UnityEngine;

public static class Curver {

	// Catmull-Rom curve through every point, segs samples per span, from the first point to the
	// last; the end points are repeated to shape the first and last spans.
	public static Vector3[] MakeCatmullCurve (Vector3[] points, int segs) {
		if (points.Length < 2) return (Vector3[])points.Clone();
		Vector3[] curve = new Vector3[(points.Length - 1) * segs + 1];
		for (int i = 0; i < points.Length - 1; i++) {
			Vector3 p0 = points[i > 0 ? i - 1 : i];
			Vector3 p1 = points[i];
			Vector3 p2 = points[i + 1];
			Vector3 p3 = points[i + 2 < points.Length ? i + 2 : i + 1];
			for (int s = 0; s < segs; s++) {
				float t = s / (float)segs;
				curve[i * segs + s] = 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t + (3f * p1 - p0 - 3f * p2 + p3) * t * t * t);
			}
		}
		curve[curve.Length - 1] = points[points.Length - 1];
		return curve;
	}
}
