using UnityEngine;

public class OccluderCustomVert : MonoBehaviour 
{

	#if UNITY_EDITOR
	// just adds gizmo
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawCube(transform.position, Vector3.one * 0.05f);
	}

	#endif
}
