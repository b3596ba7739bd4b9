// Stand-in for the Unity engine: Camera, with real projection from its transform (looking along +z, left-handed, full-screen viewport).

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Projection settings with Unity's defaults; the host or a test sets them.
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		public float GetScreenWidth() { return Screen.width; }
		public float GetScreenHeight() { return Screen.height; }

		// x, y in pixels from the bottom left; z is the depth along the view axis in world units.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hx, hy;
			HalfSize(p.z, out hx, out hy);
			return new Vector3((p.x / hx + 1f) * 0.5f * pixelWidth, (p.y / hy + 1f) * 0.5f * pixelHeight, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float hx, hy;
			HalfSize(position.z, out hx, out hy);
			Vector3 p = new Vector3((position.x / pixelWidth * 2f - 1f) * hx, (position.y / pixelHeight * 2f - 1f) * hy, position.z);
			return transform.rotation * p + transform.position;
		}

		// Starts on the near plane, as in Unity.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(origin, transform.rotation * Vector3.forward);
			return new Ray(origin, origin - transform.position);
		}

		// Half the view's width and height at a depth.
		void HalfSize(float depth, out float hx, out float hy)
		{
			float aspect = pixelWidth / pixelHeight;
			if (orthographic)
				hy = orthographicSize;
			else
				hy = depth * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			hx = hy * aspect;
		}
	}
}
