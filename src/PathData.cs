using UnityEngine;
using System.Collections;

/// <summary>
/// One entity's path. goalPath runs from the goal (index 0) back to the start (last index) and
/// is empty when there is no path.
/// </summary>
public class PathData
{
	public Vector3[] goalPath = new Vector3[0];
	// Grid nodes from the goal back toward the start, the start itself left out.
	public PathNode[] rawPathData;
	// defaultFilterFlags of the nodes the path crosses, OR-ed together.
	public int filterFlagsCrossed;
	// Time the path was made; callers compare it to tell a new path from an old one.
	public float timeCreatedPath;
	
	public void ResetMe()
	{
		goalPath = new Vector3[0];
		rawPathData = null;
		filterFlagsCrossed = 0;
		timeCreatedPath = Time.time;
	}
	
	/// <summary>
	/// A straight two-point path, goal first, both points at ground height.
	/// </summary>
	public void CreateSimplePath(Vector3 end, Vector3 start, float groundY)
	{
		ResetMe();
		end.y = groundY;
		start.y = groundY;
		goalPath = new Vector3[] { end, start };
	}
	
	/// <summary>
	/// Finds the first node ahead of pos on the path whose hazard is on. hazardPathPosition is the
	/// number of nodes from the node nearest pos to it, hazardTime the time the hazard stays on.
	/// </summary>
	public bool GetClosestHazardOnPath(Vector3 pos, ref Vector3 hazardPos, ref int hazardPathPosition, ref float hazardTime)
	{
		if (rawPathData == null || rawPathData.Length == 0)
			return false;
		
		// Where the walker is now: the node nearest pos.
		int current = 0;
		float closestSqr = (rawPathData[0].myPos - pos).sqrMagnitude;
		for (int i = 1; i < rawPathData.Length; i++)
		{
			float sqr = (rawPathData[i].myPos - pos).sqrMagnitude;
			if (sqr < closestSqr)
			{
				closestSqr = sqr;
				current = i;
			}
		}
		
		// Walks toward the goal, which is index 0.
		for (int i = current; i >= 0; i--)
		{
			PathNode node = rawPathData[i];
			if (node.filterFlags != 0 && node.dynamicCollision != null)
			{
				hazardPos = node.myPos;
				hazardPathPosition = current - i;
				hazardTime = node.dynamicCollision.GetTimeInState();
				return true;
			}
		}
		
		return false;
	}
}
