// Stand-in for the Unity engine: Renderer and its kinds; nothing is drawn, state reads back.

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Each renderer starts with one blank material. The array is replaced, never changed in
		// place, so a copy made by Instantiate does not share slot changes with its original.
		Material[] mats = { new Material() };

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { SetSlot0(value); }
		}

		// As in Unity: the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (mats.Length == 0 || mats[0] == null) return null;
				if (mats[0].instanceOwner != this) SetSlot0(Instance(mats[0]));
				return mats[0];
			}
			set { SetSlot0(value); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = (Material[])value.Clone(); }
		}

		// Every slot gets this renderer's own copy, as with material.
		public Material[] materials
		{
			get
			{
				Material[] copy = (Material[])mats.Clone();
				for (int i = 0; i < copy.Length; i++)
					if (copy[i] != null && copy[i].instanceOwner != this) copy[i] = Instance(copy[i]);
				mats = copy;
				return (Material[])mats.Clone();
			}
			set { mats = (Material[])value.Clone(); }
		}

		// World AABB of the MeshFilter's mesh bounds, or of a unit cube, through localToWorldMatrix.
		public Bounds bounds
		{
			get
			{
				Bounds local = new Bounds(Vector3.zero, Vector3.one);
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter != null && filter.sharedMesh != null) local = filter.sharedMesh.bounds;
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 c = local.center, e = local.extents;
				Bounds world = new Bounds(m.MultiplyPoint3x4(c - e), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3(
						(i & 1) != 0 ? c.x + e.x : c.x - e.x,
						(i & 2) != 0 ? c.y + e.y : c.y - e.y,
						(i & 4) != 0 ? c.z + e.z : c.z - e.z);
					world.Encapsulate(m.MultiplyPoint3x4(corner));
				}
				return world;
			}
		}

		void SetSlot0(Material value)
		{
			Material[] copy = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1];
			copy[0] = value;
			mats = copy;
		}

		Material Instance(Material source)
		{
			Material made = new Material(source);
			made.name = source.name + " (Instance)";
			made.instanceOwner = this;
			return made;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		// Stored only; nothing is drawn.
		internal Vector3[] positions = new Vector3[2];
		internal float startWidth = 1f, endWidth = 1f;

		public void SetVertexCount(int count)
		{
			Vector3[] resized = new Vector3[count];
			System.Array.Copy(positions, resized, System.Math.Min(count, positions.Length));
			positions = resized;
		}

		// Unity ignores (and logs) an index outside the vertex count.
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length) return;
			positions[index] = position;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}
}
