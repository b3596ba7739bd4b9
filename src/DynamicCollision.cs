using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sits on a collider that blocks the path grid (door, crate, plate, laser, fixed enemy). The grid
/// records the nodes under it while it is built; this then switches those nodes on and off, or
/// flags them as a hazard for enemy paths.
/// </summary>
public class DynamicCollision : MonoBehaviour
{
	// When set, hits on the wall layers (9, 22) do not mark the node as a wall, so SetMyNodes can
	// open it again.
	public bool ignoreWallLayerFlag;
	
	// The filter bit of a hazard: enemies list it as index 1 (1 << 1), and PathGrid.DrawGrid shows
	// it in yellow.
	private const int hazardFilterFlag = 1 << 1;
	
	private PathGrid pathGrid;
	private List<Int2> gridPositions = new List<Int2>();
	private PathNode[] myNodes = new PathNode[0];
	// Time.time at which the current hazard state ends.
	private float stateEndTime;
	
	/// <summary>
	/// Called by the grid for each node under this collider while it is built.
	/// </summary>
	internal void AddGridNode(Int2 gridPos)
	{
		if (!gridPositions.Contains(gridPos))
			gridPositions.Add(gridPos);
	}
	
	/// <summary>
	/// Called once the grid is built: keeps the grid and looks up the recorded nodes.
	/// </summary>
	internal void SortNodes(PathGrid grid)
	{
		pathGrid = grid;
		myNodes = new PathNode[gridPositions.Count];
		for (int i = 0; i < gridPositions.Count; i++)
		{
			myNodes[i] = grid.myGrid[gridPositions[i].x, gridPositions[i].y];
			myNodes[i].dynamicCollision = this;
		}
	}
	
	/// <summary>
	/// Walkable or blocked; wall nodes stay blocked.
	/// </summary>
	internal void SetMyNodes(bool on)
	{
		foreach (PathNode node in myNodes)
		{
			pathGrid.SetDynamicNodeState(node, on);
		}
	}
	
	internal void SetMyNodesFilterPath(bool on)
	{
		SetMyNodesFilterPath(on, 0);
	}
	
	/// <summary>
	/// Switches the hazard on or off for timeInThisState seconds. The nodes keep the hazard bit in
	/// defaultFilterFlags either way, so a path through them says it crosses a hazard.
	/// </summary>
	internal void SetMyNodesFilterPath(bool on, float timeInThisState)
	{
		stateEndTime = Time.time + timeInThisState;
		foreach (PathNode node in myNodes)
		{
			node.defaultFilterFlags |= hazardFilterFlag;
			if (on)
				node.filterFlags |= hazardFilterFlag;
			else
				node.filterFlags &= ~hazardFilterFlag;
			node.dynamicCollision = this;
		}
	}
	
	/// <summary>
	/// Seconds left in the current hazard state, 0 when unknown or over.
	/// </summary>
	internal float GetTimeInState()
	{
		return Mathf.Max(0, stateEndTime - Time.time);
	}
}
