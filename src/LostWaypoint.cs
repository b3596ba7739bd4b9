using UnityEngine;
using System.Collections;

/// <summary>
/// Marks a fallback patrol point; lost enemies read only its position.
/// </summary>
public class LostWaypoint : MonoBehaviour
{
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "LostWaypoint.png");
	}
}
