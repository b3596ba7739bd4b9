using UnityEngine;
using System.Collections;

public class WayPoint : ObjectBase
{
	public int pauseTime = 0;
	/// <summary>
	/// Axis-aligned directions free of layer 9 colliders within minDistance; empty if all four are
	/// blocked.
	/// </summary>
	internal Vector3[] bounceDirections;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(transform.position, Vector3.one*0.01f);
		
		//draw the gizmos showing the bounce directions
		if (bounceDirections != null)
		{
			for (int i = 0; i < bounceDirections.Length; i++)
			{
				Vector3 pos = transform.position + bounceDirections[i] * 0.3f;
				Debug.DrawLine(transform.position, pos, Color.yellow);
				DrawGizmoCross(pos, Color.red);
			}
		}
	}
	
	//called by WaypointPath when it inits, finds out available directions
	internal void Init(float minDistance)
	{
		Vector3[] probeDirections = new Vector3[4];
		//add available probe directions
		probeDirections[0] = new Vector3(-1f, 0, 0);
		probeDirections[1] = new Vector3(1f, 0, 0);
		probeDirections[2] = new Vector3(0, 0, 1f);
		probeDirections[3] = new Vector3(0, 0, -1f);
		// Only layer 9 counts as blocking, the same layer PlasmaBullet treats as a wall.
		int layerMask = (1<<9);
		
		RaycastHit[] hits;
		
		ArrayList freeDirectionsList = new ArrayList();
		
		for (int i = 0; i < probeDirections.Length; i++)
		{
			// Cast from 0.2 above the point so the ray is not at the waypoint's own ground height.
			hits = Physics.RaycastAll(transform.position + new Vector3(0, .2f, 0), probeDirections[i], minDistance, layerMask);
			if (hits.Length == 0)
			{
				freeDirectionsList.Add(probeDirections[i]);	
			}
		}
		
		//build the array of these directions from the arraylist that contains them
		bounceDirections = new Vector3[freeDirectionsList.Count];
		freeDirectionsList.CopyTo(bounceDirections);

	}
}
