using UnityEngine;
using System.Collections;

/// <summary>
/// Gathers the grid node positions covered by any child RandomPathVolume so enemies can pick random
/// spots from them.
/// </summary>
public class RandomPath : ObjectBase
{
	Vector3[] myPositions;
	
	internal void Init ()
	{
		GameControl gameControl = Camera.main.GetComponent<GameControl>();
		PathGrid pathGrid = gameControl.pathGrid;
		
		RandomPathVolume[] randomPathVolumes = GetComponentsInChildren<RandomPathVolume>();
		//make array of bools same size as path grid. When going through the volumes,
		//set whichever grid nodes are within the volume to true, by reading the node's grid position
		bool[,] gridNodesResult = new bool[(int)pathGrid.gridSizeX, (int)pathGrid.gridSizeY];
		foreach (RandomPathVolume randomPathVolume in randomPathVolumes)
		{
			//get all nodes in this volume
			PathNode[] nodes = randomPathVolume.GetMyNodes();
			//fill in gridResult
			foreach (PathNode node in nodes)
			{
				gridNodesResult[node.myGridPos.x, node.myGridPos.y] = true;
			}
		}
		
		//make the list that has only the positions that lie in the volumes
		ArrayList myPositionsList = new ArrayList();
		
		//go through the grid of bools, and looking for true values. If found, get the node from the gridPathNodes,
		//and put it into the list of myPositions
		for (int x = 0; x < pathGrid.gridSizeX; x++)
		{
			// Scanning the grid in x then y order gives a fixed order for the position array.
			for (int y = 0; y < pathGrid.gridSizeY; y++)
			{
				if (gridNodesResult[x, y])
				{
					myPositionsList.Add (pathGrid.myGrid[x, y].myPos);
				}
			}
		}
		
		//now pump the positions in the ArrayList into an array
		myPositions = new Vector3[myPositionsList.Count];
		for (int z = 0; z < myPositions.Length; z++)
		{
			myPositions[z] = (Vector3)myPositionsList[z];
		}
		
		
	}
	
	
	/// <summary>
	/// Random.Range with ints excludes the max, so every index is reachable; Init must run first,
	/// and an empty set of positions has no valid index.
	/// </summary>
	internal Vector3 GetRandomPosition ()
	{
		int randomIndex = Random.Range(0, myPositions.Length);
		return myPositions[randomIndex];
	}

}
