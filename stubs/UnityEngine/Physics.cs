// Stand-in for the Unity engine: Physics (queries only, against the world bounds of enabled colliders; no solver), RaycastHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Answers Unity's physics queries with plain geometry and no simulation. Each query first
	/// collects the enabled colliders on active objects whose layer is in the mask. It then tests
	/// each collider's axis-aligned world bounds, not its real shape, unlike Unity, which tests the
	/// actual sphere, capsule or mesh. Rays and sweeps use a slab test on the box grown by the
	/// sweep radius, Raycast and Linecast keep the nearest hit, and the sphere checks use the
	/// squared distance from the point to the box.
	/// </summary>
	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;

		/// <summary>
		/// Unity's RaycastHit also has a public distance; here the distance stays in the internal
		/// m_Distance, which Nearest reads to pick the closest hit.
		/// </summary>
		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
	}

	public static class Physics
	{
		// Every layer but Ignore Raycast (2).
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Nearest(origin, direction, distance, layerMask, out hitInfo);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			return Cast(ray.origin, ray.direction, distance, 0f, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, distance, 0f, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			return Cast(origin, direction, distance, 0f, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return Cast(origin, direction, distance, 0f, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 d = end - start;
			return Nearest(start, d, d.magnitude, layerMask, out hitInfo);
		}

		// The ray against each box grown by the radius; a sphere that starts overlapping a collider misses it, as in Unity.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			return Cast(origin, direction, distance, radius, layerMask);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider c in Colliders(layerMask))
				if (SqrDistance(c.bounds, position) <= radius * radius) return true;
			return false;
		}

		// The segment against each box grown by the radius.
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layermask)
		{
			Vector3 d = end - start;
			float length = d.magnitude;
			Vector3 dir = length > 0f ? d * (1f / length) : Vector3.zero;
			foreach (Collider c in Colliders(layermask))
			{
				Bounds b = c.bounds;
				b.extents = b.extents + new Vector3(radius, radius, radius);
				float tmin, tmax;
				int axis;
				if (Slabs(b, start, dir, out tmin, out tmax, out axis) && tmax >= 0f && tmin <= length) return true;
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if (SqrDistance(c.bounds, position) <= radius * radius) found.Add(c);
			return found.ToArray();
		}

		// Enabled colliders of active objects on the mask's layers (triggers included, as in Unity 4).
		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
			}
			return list;
		}

		static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float distance, float radius, int layerMask)
		{
			Vector3 dir = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				RaycastHit hit = new RaycastHit();
				if (RayBox(c, c.bounds, origin, dir, distance, radius, ref hit)) hits.Add(hit);
			}
			return hits.ToArray();
		}

		static bool Nearest(Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in Cast(origin, direction, distance, 0f, layerMask))
			{
				if (!found || hit.m_Distance < hitInfo.m_Distance) hitInfo = hit;
				found = true;
			}
			return found;
		}

		// A ray (direction normalised) against a box grown by the radius; misses when it starts inside.
		internal static bool RayBox(Collider c, Bounds box, Vector3 origin, Vector3 dir, float distance, float radius, ref RaycastHit hit)
		{
			box.extents = box.extents + new Vector3(radius, radius, radius);
			float tmin, tmax;
			int axis;
			if (!Slabs(box, origin, dir, out tmin, out tmax, out axis)) return false;
			if (tmin < 0f || tmin > distance || axis < 0) return false;
			Vector3 n = Vector3.zero;
			if (axis == 0) n.x = dir.x > 0f ? -1f : 1f;
			else if (axis == 1) n.y = dir.y > 0f ? -1f : 1f;
			else n.z = dir.z > 0f ? -1f : 1f;
			hit.m_Collider = c;
			hit.m_Distance = tmin;
			hit.m_Normal = n;
			hit.m_Point = origin + dir * tmin - n * radius;
			return true;
		}

		// Slab test: the ray's entry and exit parameters and the axis it enters through (-1 when it never crosses a face).
		static bool Slabs(Bounds box, Vector3 o, Vector3 d, out float tmin, out float tmax, out int axis)
		{
			Vector3 lo = box.min, hi = box.max;
			tmin = float.NegativeInfinity;
			tmax = float.PositiveInfinity;
			axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
				float h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(di) < 1e-12f)
				{
					if (oi < l || oi > h) return false;
					continue;
				}
				float t1 = (l - oi) / di, t2 = (h - oi) / di;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			return true;
		}

		static float SqrDistance(Bounds b, Vector3 p)
		{
			Vector3 lo = b.min, hi = b.max;
			float dx = Math.Max(Math.Max(lo.x - p.x, 0f), p.x - hi.x);
			float dy = Math.Max(Math.Max(lo.y - p.y, 0f), p.y - hi.y);
			float dz = Math.Max(Math.Max(lo.z - p.z, 0f), p.z - hi.z);
			return dx * dx + dy * dy + dz * dz;
		}
	}
}
