/*
 * Watches this object's transform every frame and, while it keeps moving or rotating, asks the
 * shared PathGrid at most once per second to rebuild the grid nodes around the object's renderer
 * bounds, padded by ten nodes on each side.
 */
using UnityEngine;

[AddComponentMenu("WayPoints/Path Object")]
public class PathObject : ObjectBase
{
	private PathGrid pathGrid;
	/// <summary>
	/// Transform values from the previous frame; comparing against them is how movement is
	/// detected.
	/// </summary>
	private Vector3 position0;
	private Vector3 euler0;
	private float updateTimer;
	private bool testUpdateGrid;
	
	// Use this for initialization
	void Start ()
	{
		pathGrid = Camera.main.GetComponent<GameControl>().pathGrid;
		updateTimer = 0;
		testUpdateGrid = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//test if path object has moved, if so, activate testUpdateGrid
		if (transform.position != position0 || transform.eulerAngles != euler0)
		{
			testUpdateGrid = true;	
		}
		else
		{
			testUpdateGrid = false;	
		}
		
		if (updateTimer > 0)
		{
			updateTimer -= 1*Time.deltaTime;	
		}
		
		// The timer throttles rebuilds: after one rebuild, further movement is ignored until a
		// second has passed.
		if (updateTimer <= 0 && testUpdateGrid)
		{
			UpdateGrid();
			updateTimer = 1.0f;	
		}
		
		position0 = transform.position;
		euler0 = transform.eulerAngles;
		
	}

	void UpdateGrid()
	{
		// Extents are half-sizes, so pos1 and pos2 become the minimum and maximum corners around
		// the transform position.
		float volumeWidth = renderer.bounds.extents.x;
		float volumeLength = renderer.bounds.extents.z;
		
		Vector3 pos1 = transform.position;
		pos1.y = 0;
		pos1.x -= volumeWidth;
		pos1.z -= volumeLength;
		
		Vector3 pos2 = transform.position;
		pos2.x += volumeWidth;
		pos2.z += volumeLength;
		
		PathNode pathNode1 = pathGrid.ReturnClosestNode(pos1, 0, false);
		PathNode pathNode2 = pathGrid.ReturnClosestNode(pos2, 0, false);
		
		if (pathNode1 == null || pathNode2 == null)
		{
			return;	
		}

		// Widen the node range by ten and clamp it to the grid; e.g. a node at (3,5) gives
		// (-7,-5), clamped to (0,0).
		Int2 gridPos1 = pathNode1.myGridPos;
		gridPos1.x -= 10;
		gridPos1.y -= 10;
		
		if (gridPos1.x < 0)
		{
			gridPos1.x = 0;	
		}
		
		if (gridPos1.y < 0)
		{
			gridPos1.y = 0;	
		}
		
		if (gridPos1.x > pathGrid.gridSizeX)
		{
			gridPos1.x = (int)pathGrid.gridSizeX;	
		}
		if (gridPos1.y > pathGrid.gridSizeY)
		{
			gridPos1.y = (int)pathGrid.gridSizeY;	
		}
		
		Int2 gridPos2 = pathNode2.myGridPos;
		gridPos2.x += 10;
		gridPos2.y += 10;

		if (gridPos2.x < 0)
		{
			gridPos2.x = 0;	
		}
		
		if (gridPos2.y < 0)
		{
			gridPos2.y = 0;	
		}
		
		if (gridPos2.x > pathGrid.gridSizeX)
		{
			gridPos2.x = (int)pathGrid.gridSizeX;	
		}
		if (gridPos2.y > pathGrid.gridSizeY)
		{
			gridPos2.y = (int)pathGrid.gridSizeY;	
		}
		
		for (int x = gridPos1.x; x < gridPos2.x+1; x++)
		{
			for (int y = gridPos1.y; y < gridPos2.y+1; y++)
			{
				pathGrid.SetupGridNode(x, y);
			}
		}
		
	}
}
