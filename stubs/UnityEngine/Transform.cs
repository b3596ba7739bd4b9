// Stand-in for the Unity engine: Transform, a real parent/child hierarchy with local and world values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.ToWorld(localPos); }
			set { localPos = parentT == null ? value : parentT.ToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentT == null ? local : parentT.localToWorldMatrix * local;
			}
		}

		// Reparenting keeps the world position, rotation and (roughly) scale, like Unity's setter; an object
		// that comes alive or goes inactive with its new parent gets Awake/OnEnable or OnDisable.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = WorldScale();
				bool wasActive = gameObject.activeInHierarchy;
				Link(value);
				position = p;
				rotation = r;
				Vector3 ps = parentT == null ? Vector3.one : parentT.WorldScale();
				localScl = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
				if (gameObject.activeInHierarchy && !wasActive) Engine.Wake(gameObject);
				else if (wasActive && !gameObject.activeInHierarchy) Engine.Sleep(gameObject);
			}
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A direct child by name, or null.
		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
				if (child.name == name) return child;
			return null;
		}

		// Like FindChild, but "a/b" walks down the path.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.FindChild(part);
				if (t == null) return null;
			}
			return t;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		// Euler angles in degrees, applied in local space.
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 eulerAngles) { localRot = localRot * Quaternion.Euler(eulerAngles); }

		// The old Unity call: a local axis and an angle in radians.
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRot = localRot * Quaternion.AngleAxis(angle * (float)(180.0 / Math.PI), axis);
		}

		// Sets the parent link without keeping the world position.
		internal void Link(Transform newParent)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = newParent;
			if (parentT != null) parentT.children.Add(this);
		}

		internal Transform Root()
		{
			Transform t = this;
			while (t.parentT != null) t = t.parentT;
			return t;
		}

		Vector3 ToWorld(Vector3 p)
		{
			Vector3 r = localPos + localRot * Vector3.Scale(localScl, p);
			return parentT == null ? r : parentT.ToWorld(r);
		}

		Vector3 ToLocal(Vector3 w)
		{
			Vector3 p = parentT == null ? w : parentT.ToLocal(w);
			p = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
		}

		Vector3 WorldScale()
		{
			return parentT == null ? localScl : Vector3.Scale(parentT.WorldScale(), localScl);
		}

		// A zero scale maps to zero instead of infinity.
		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
