// Stand-in for the Unity engine: Collision, ContactPoint. Stand-in-only: their public constructors (no solver makes them; a test or the host does).

namespace UnityEngine
{
	public struct ContactPoint
	{
		Vector3 m_Point;
		Vector3 m_Normal;

		public ContactPoint(Vector3 point, Vector3 normal)
		{
			m_Point = point;
			m_Normal = normal;
		}

		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
	}

	public class Collision
	{
		Collider m_Collider;
		ContactPoint[] m_Contacts;
		Vector3 m_ImpactForceSum;

		// collider is the other one, that was hit.
		public Collision(Collider collider, Vector3 impactForceSum, params ContactPoint[] contacts)
		{
			m_Collider = collider;
			m_ImpactForceSum = impactForceSum;
			m_Contacts = contacts;
		}

		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
		public Vector3 impactForceSum { get { return m_ImpactForceSum; } }
	}
}
