using UnityEngine;

/// <summary>
/// Editor-drawn box between the child objects PathPosition1 and PathPosition2, used to select
/// active grid nodes.
/// </summary>
public class RandomPathVolume : ObjectBase
{
	private Vector3 pathPosition1;
	private Vector3 pathPosition2;
	private Bounds myBounds;

	private void OnDrawGizmos ()
	{
		// Bounds are rebuilt on every gizmo draw, so moving the helper children in the editor
		// updates the box at once.
		FindHelperObjects();
		
		SortPositionsToMinMax();
		
		// Setting min and max is only valid after sorting; with a corner swapped, Bounds would get
		// a negative size.
		myBounds = new Bounds();
		myBounds.min = pathPosition1;
		myBounds.max = pathPosition2;
		
		DrawAABB(myBounds, Color.red);
		
		Gizmos.color = new Color(1, 0, 0, 0.1f);
		Gizmos.DrawCube(myBounds.center, myBounds.size);
		

	}
	
	//returns an array of nodes that are "active" in the level objectpath 
	internal PathNode[] GetMyNodes ()
	{
		// Reads the helpers again rather than trusting cached values, since OnDrawGizmos may not
		// have run in a build.
		FindHelperObjects();
		
		SortPositionsToMinMax();
		
		// Both corners have y = 0.1, so the box has zero height; matching therefore depends on how
		// FindActiveNodesInVolume tests nodes.
		myBounds = new Bounds();
		myBounds.min = pathPosition1;
		myBounds.max = pathPosition2;

		GameControl gameControl = Camera.main.GetComponent<GameControl>();
		PathGrid pathGrid = gameControl.pathGrid;
		
		return pathGrid.FindActiveNodesInVolume(myBounds);
		
	}
	
	
	//make sure that the first position is the one with min values, second with max values
	//should be called AFTER Findhelperobjects
	void SortPositionsToMinMax ()
	{
		// Sorts each axis on its own, for example (5,0,1) and (2,0,4) become min (2,0,1) and max
		// (5,0,4).
		Vector3 newFirstPosition = Vector3.zero; //the min side positions
		Vector3 newSecondPosition = Vector3.zero; //the max side positions
		
		//sort X values
		if (pathPosition1.x < pathPosition2.x)
		{
			newFirstPosition.x = pathPosition1.x;
			newSecondPosition.x = pathPosition2.x;
		}
		else
		{
			newFirstPosition.x = pathPosition2.x;
			newSecondPosition.x = pathPosition1.x;	
		}
		
		//sort Y values
		if (pathPosition1.y < pathPosition2.y)
		{
			newFirstPosition.y = pathPosition1.y;
			newSecondPosition.y = pathPosition2.y;
		}
		else
		{
			newFirstPosition.y = pathPosition2.y;
			newSecondPosition.y = pathPosition1.y;	
		}
		
		//sort Z values
		if (pathPosition1.z < pathPosition2.z)
		{
			newFirstPosition.z = pathPosition1.z;
			newSecondPosition.z = pathPosition2.z;
		}
		else
		{
			newFirstPosition.z = pathPosition2.z;
			newSecondPosition.z = pathPosition1.z;	
		}

		
		//now actually SET these position vectors:
		pathPosition1 = newFirstPosition;
		pathPosition2 = newSecondPosition;
		
	}
	
	void FindHelperObjects ()
	{
		//find position
		pathPosition1 = transform.FindChild("PathPosition1").position;
		// Both heights are forced to 0.1 so the box lies flat no matter how high the helpers sit.
		pathPosition1.y = 0.1f;
		
		//find lookat position
		pathPosition2 = transform.FindChild("PathPosition2").position;
		pathPosition2.y = 0.1f;
	}
}
