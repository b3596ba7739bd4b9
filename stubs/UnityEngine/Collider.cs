// Stand-in for the Unity engine: Collider, BoxCollider, MeshCollider. Shapes are boxes; bounds is the world AABB of the transformed local box.

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 a = local.min, b = local.max;
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds world = new Bounds(m.MultiplyPoint(a), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(m.MultiplyPoint(new Vector3((i & 1) != 0 ? b.x : a.x, (i & 2) != 0 ? b.y : a.y, (i & 4) != 0 ? b.z : a.z)));
				return world;
			}
		}

		// The local box: a unit cube on the object.
		internal virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.one);
		}

		// Tests this collider only (no layer mask); a ray starting inside misses, as in Unity.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			return Physics.RayBox(this, bounds, ray.origin, ray.direction, distance, 0f, ref hitInfo);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBounds()
		{
			return new Bounds(center, size);
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override Bounds LocalBounds()
		{
			if (sharedMesh != null) return sharedMesh.bounds;
			return base.LocalBounds();
		}
	}
}
