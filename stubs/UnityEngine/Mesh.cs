// Stand-in for the Unity engine: Mesh (arrays that read back, bounds from the vertices) and MeshFilter.

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		// Bounds of the vertices as of the last RecalculateBounds (or vertices write), used by Renderer.bounds.
		internal Bounds bounds;

		public Mesh() { }

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
		}
		public int[] triangles { get; set; }
		public Vector2[] uv { get; set; }
		public Color[] colors { get; set; }

		public void Clear()
		{
			verts = new Vector3[0];
			triangles = null;
			uv = null;
			colors = null;
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(verts[0], Vector3.zero);
			for (int i = 1; i < verts.Length; i++) b.Encapsulate(verts[i]);
			bounds = b;
		}

		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		public Mesh mesh { get { return shared; } set { shared = value; } }
		public Mesh sharedMesh { get { return shared; } set { shared = value; } }
	}
}
