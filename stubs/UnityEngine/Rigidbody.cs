// Stand-in for the Unity engine: Rigidbody, a holder (no solver): values read back, MovePosition moves the transform.

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float drag;
		public float angularDrag = 0.05f;

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void WakeUp()
		{
		}
	}
}
