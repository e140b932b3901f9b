/*
 * Moves a target along a path of points made of straight legs joined by circular arcs, each arc
 * sized by that point's localScale.y. Start waits for a delay read from the parent, then runs
 * MoveAlongTrajectory, which advances at vitesse units per second and carries leftover time from
 * one piece into the next. Update, which also runs in edit mode, draws the path with debug rays
 * using unclamped arc sizes. It also sizes this transform from the total travel time. With fewer
 * than three points, nothing moves and nothing is drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class CharacterMove : MonoBehaviour
{
	public Transform cible;

	public Transform[] passpoints;

	public float filet;

	public float vitesse;

	public bool follow;

	/// <summary>
	/// This is the number of rays used to draw each arc preview in Update.
	/// </summary>
	public float previewDef;

	/// <summary>
	/// Holds the time spent in the current piece. Subtracting the previous piece's duration keeps
	/// any overshoot, so 0.53 s into a 0.5 s leg starts the next piece at 0.03 s.
	/// </summary>
	private float timerseg;

	private float tempsPourSeg;

	public CharacterMove()
	{
		filet = 1f;
		vitesse = 2f;
		previewDef = 16f;
	}

	public virtual IEnumerator Start()
	{
		// The parent's local x is used as a start delay in seconds.
		float lemagoodtime = transform.parent.transform.localPosition.x;
		yield return new WaitForSeconds(lemagoodtime);
		StartCoroutine(MoveAlongTrajectory());
	}

	public virtual IEnumerator MoveAlongTrajectory()
	{
		if (passpoints.Length > 2)
		{
			for (int i = 1; i < passpoints.Length; i++)
			{
				Vector3 pointIn = passpoints[i - 1].position;
				Vector3 point = passpoints[i].position;
				Vector3 vecIn = pointIn - point;
				float vecInDist = Vector3.Distance(pointIn, point);
				float filetIn = passpoints[i - 1].localScale.y;
				// Clamping keeps both arcs inside the leg. For a 3-unit leg with scale 5 in and 1
				// out, filetIn becomes 2.8 and filetOut becomes 3 − 2.8 − 0.1 = 0.1, leaving a 0.1
				// straight part.
				filetIn = Mathf.Clamp(filetIn, 0.01f, vecInDist - 0.2f);
				float filetOut = passpoints[i].localScale.y;
				filetOut = Mathf.Clamp(filetOut, 0.01f, vecInDist - filetIn - 0.1f);
				float segDistance = vecInDist - filetIn - filetOut;
				// On the first leg tempsPourSeg is still 0, so nothing is subtracted.
				timerseg -= tempsPourSeg;
				print($"overtime from curve : {timerseg}");
				tempsPourSeg = segDistance / vitesse;
				while (timerseg < tempsPourSeg)
				{
					float rate = timerseg / tempsPourSeg;
					timerseg += Time.deltaTime;
					// vecIn points back toward the previous point, so it is negated. Motion starts
					// filetIn past pointIn and covers segDistance.
					cible.transform.position = pointIn + vecIn.normalized * -1f * filetIn + vecIn.normalized * -1f * segDistance * rate;
					cible.transform.forward = -vecIn.normalized;
					yield return null;
				}
				if (i + 1 >= passpoints.Length)
				{
					continue;
				}
				// vecCentre bisects the two leg directions. Dividing filetOut by the cosine of
				// half the corner angle gives the distance from the corner to the arc centre, and
				// vecRayon runs from that centre to the tangent point on the incoming leg. For a
				// 90° corner with filetOut 1, the distance is 1.414 and the radius is 1.
				Vector3 vecOut = passpoints[i + 1].position - point;
				float pointAngle = Vector3.Angle(vecIn, vecOut);
				Vector3 vecCentre = vecIn.normalized + vecOut.normalized;
				float vecAmp = filetOut / Mathf.Cos(pointAngle * 0.5f * Mathf.Deg2Rad);
				vecCentre = vecCentre.normalized * vecAmp;
				Vector3 vecRayon = vecIn.normalized * filetOut - vecCentre;
				Vector3 centerpivot = Vector3.Cross(-vecCentre, vecRayon);
				float circleCirc = Mathf.PI * vecRayon.magnitude * 2f;
				// The arc sweeps 180° minus the corner angle. A 90° corner sweeps 90°, so a radius
				// of 1 gives a length of 2π / 4 ≈ 1.57.
				float localCircAngle = (90f - pointAngle * 0.5f) * 2f;
				float localCirc = circleCirc * localCircAngle / 360f;
				timerseg -= tempsPourSeg;
				print($"overtime from straight : {timerseg}");
				tempsPourSeg = localCirc / vitesse;
				while (timerseg < tempsPourSeg)
				{
					float rate = timerseg / tempsPourSeg;
					timerseg += Time.deltaTime;
					// The radius turns about centerpivot by a growing share of the sweep. The
					// heading is that radius turned a further −90°, which keeps it tangent to the
					// arc.
					Vector3 vecRayDyn = Quaternion.AngleAxis(-localCircAngle * rate, centerpivot) * vecRayon;
					Vector3 vectanDyn = Quaternion.AngleAxis(-90f, centerpivot) * vecRayDyn;
					cible.transform.position = point + vecCentre + vecRayDyn;
					cible.transform.forward = vectanDyn.normalized;
					yield return null;
				}
			}
		}
	}

	public virtual void Update()
	{
		float distance = 0f;
		if (passpoints.Length > 2)
		{
			for (int i = 1; i < passpoints.Length; i++)
			{
				Vector3 pointIn = passpoints[i - 1].position;
				Vector3 point = passpoints[i].position;
				Vector3 vecIn = pointIn - point;
				float vecInDist = Vector3.Distance(pointIn, point);
				float filetIn = passpoints[i - 1].localScale.y;
				float filetOut = passpoints[i].localScale.y;
				float segDistance = vecInDist - filetIn - filetOut;
				Debug.DrawRay(pointIn + vecIn.normalized * -1f * filetIn, vecIn.normalized * -1f * segDistance, Color.cyan);
				distance += segDistance;
				if (i + 1 >= passpoints.Length)
				{
					continue;
				}
				Vector3 vecOut = passpoints[i + 1].position - point;
				float pointAngle = Vector3.Angle(vecIn, vecOut);
				// Collinear points make the bisector zero, so the arc for that point is neither
				// drawn nor counted.
				if (pointAngle == 180f)
				{
					print("! Aligned points !");
					continue;
				}
				Vector3 vecCentre = vecIn.normalized + vecOut.normalized;
				float vecAmp = filetOut / Mathf.Cos(pointAngle * 0.5f * Mathf.Deg2Rad);
				vecCentre = vecCentre.normalized * vecAmp;
				Vector3 vecRayon = vecIn.normalized * filetOut - vecCentre;
				Vector3 centerpivot = Vector3.Cross(-vecCentre, vecRayon);
				float circleCirc = Mathf.PI * vecRayon.magnitude * 2f;
				float localCircAngle = (90f - pointAngle * 0.5f) * 2f;
				float localCirc = circleCirc * localCircAngle / 360f;
				Debug.DrawRay(point, vecCentre, Color.red);
				Debug.DrawRay(point + vecCentre, vecRayon, Color.green);
				int j = 0;
				while (j < previewDef)
				{
					Vector3 vecRayDyn = Quaternion.AngleAxis(-localCircAngle / previewDef * j, centerpivot) * vecRayon;
					Vector3 vectanDyn = Quaternion.AngleAxis(-90f, centerpivot) * vecRayDyn;
					Debug.DrawRay(point + vecCentre + vecRayDyn, vectanDyn.normalized * localCirc / previewDef, Color.blue);
					j++;
				}
				distance += localCirc;
			}
		}
		// x mirrors the parent's −z. Then scale.x becomes the total travel time, distance /
		// vitesse, and y becomes minus half of it; for example, 10 units at speed 2 gives scale 5
		// and y −2.5.
		float radidx = -transform.parent.localPosition.z;
		Vector3 pos = transform.localPosition;
		pos.x = radidx;
		transform.localPosition = pos;
		radidx = -distance / vitesse * 0.5f;
		Vector3 pos2 = transform.localPosition;
		pos2.y = radidx;
		transform.localPosition = pos2;
		radidx = distance / vitesse;
		Vector3 lescale = transform.localScale;
		lescale.x = radidx;
		transform.localScale = lescale;
	}
}
