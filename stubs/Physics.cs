// Stand-in for the engine: colliders, raycasts and the camera's screen rays.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual float Hit(Vector3 origin, Vector3 dir) => -1;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override float Hit(Vector3 origin, Vector3 dir)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = origin - transform.TransformPoint(center);
			float c = oc.sqrMagnitude - r * r;
			if (c < 0) return -1;
			float b = Vector3.Dot(oc, dir), disc = b * b - c;
			if (disc < 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override float Hit(Vector3 origin, Vector3 dir)
		{
			Vector3 o = transform.InverseTransformPoint(origin);
			Vector3 d = transform.InverseTransformPoint(origin + dir) - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float ca = axis == 0 ? center.x : axis == 1 ? center.y : center.z;
				float ha = 0.5f * (axis == 0 ? size.x : axis == 1 ? size.y : size.z);
				if (Math.Abs(da) < 1e-9f)
				{
					if (oa < ca - ha || oa > ca + ha) return -1;
					continue;
				}
				float t1 = (ca - ha - oa) / da, t2 = (ca + ha - oa) / da;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
			Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (GameObject go in Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
				foreach (Collider c in go.components.OfType<Collider>().Where(c => c.enabled && !c.destroyed))
				{
					float d = c.Hit(origin, dir);
					if (d < 0 || d > best) continue;
					best = d;
					found = true;
					hitInfo = new RaycastHit { transform = go.transform, point = origin + dir * d, distance = d };
				}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>
		/// These are fixed, settable fields set to 1280 by 720 here; in Unity they are read-only
		/// and come from the screen or render target.
		/// </summary>
		public int pixelWidth = 1280, pixelHeight = 720;

		public static Camera main => Engine.objects
			.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		float halfHeight => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float aspect => pixelWidth / (float)pixelHeight;

		public Ray ScreenPointToRay(Vector3 pos)
		{
			float x = (2 * pos.x / pixelWidth - 1) * halfHeight * aspect;
			float y = (2 * pos.y / pixelHeight - 1) * halfHeight;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / (l.z * halfHeight * aspect) + 1) * pixelWidth * 0.5f, (l.y / (l.z * halfHeight) + 1) * pixelHeight * 0.5f, l.z);
		}
	}
}
