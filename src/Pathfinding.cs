/*
 * Builds a walkable grid of PathNode over this object's renderer bounds, runs an A* search across
 * it, and trims the resulting node chain into a short list of world points. CreateGrid lays the
 * nodes out, and SetupGridNode probes each one with rays and sphere casts to set isActive,
 * isNarrowPath, isWallCollision and step costs. The volume and state setters later switch nodes on
 * and off. FindPath calls FindInitialPath, which snaps start and end to nodes with
 * ReturnClosestNode and expands nodes through CostNode and a 1-based binary heap. FindPath then
 * merges runs of equal step direction wherever capsule checks are clear. Search state lives on the
 * nodes themselves and is cleared lazily for each search through resetNodes.
 */
using UnityEngine;
using System.Collections;

public class PathGrid : ObjectBase
{
	/// <summary>
	/// Indexed [x, y], with x along world x and y along world z. It is not serialized, so
	/// CreateGrid rebuilds it.
	/// </summary>
	[System.NonSerialized]
	public PathNode[,] myGrid;
	
	/// <summary>
	/// These are node counts along world x and z. They are floats but are cast to int for array
	/// sizes, and spacing divides by gridSizeX - 1 and gridSizeY - 1.
	/// </summary>
	public float gridSizeX = 20;
	public float gridSizeY = 20;
	
	/// <summary>
	/// Callers subtract an offset from a node's grid position, so index i here also indexes that
	/// node's myPaths[i] and myCosts[i]. Indices 0, 2, 5 and 7 are the diagonals, which
	/// SetupGridNode prices at 14; the rest cost 10.
	/// </summary>
	private Int2[] gridOffset = new Int2[] {
		new Int2(-1,-1), 
		new Int2(0,-1),  
		new Int2(1,-1),
		new Int2(-1,0), 
		new Int2(1,0),
		new Int2(-1,1), 
		new Int2(0,1), 
		new Int2(1,1)};
	
	/// <summary>
	/// Holds the eight neighbours plus four cells two steps away along each axis. ReturnClosestNode
	/// tries these when the snapped node can't be used.
	/// </summary>
	private Int2[] searchOffsets = new Int2[] {
		new Int2(-1,-1), 
		new Int2(0,-1),  
		new Int2(1,-1),
		new Int2(-1,0), 
		new Int2(1,0),
		new Int2(-1,1), 
		new Int2(0,1), 
		new Int2(1,1),
		new Int2(0,-2), 
		new Int2(0,2), 
		new Int2(-2,0), 
		new Int2(2,0)};
		
	/// <summary>
	/// CostNode appends to this in insertion order alongside the heap. Each FindInitialPath
	/// reallocates it.
	/// </summary>
	private PathNode[] openList;
	private int openListPos;
	
	/// <summary>
	/// A min-heap on fCost with 1-based slots: slot 1 is the root, and the children of slot m are
	/// 2m and 2m+1. sortedOpenListPos is the last used slot. Slot 0 is unused, hence the +1 in its
	/// allocation.
	/// </summary>
	private PathNode[] sortedOpenList;
	private int sortedOpenListPos;
	
	public Transform testObject;
	public Transform testGoal;
	
	/// <summary>
	/// Marks the nodes whose search fields were cleared during the current FindInitialPath, so
	/// stale parents and costs are wiped only on nodes this search reaches.
	/// </summary>
	private bool[,] resetNodes;
	
	[System.NonSerialized]
	public bool isInitialized = false;
	
	/// <summary>
	/// Radii set in CreateGrid. The 0.14 radius decides isActive and the default line-of-sight
	/// checks. The 0.5 radius decides isNarrowPath and is used by FindPath when onlyUseNarrowPath
	/// is set.
	/// </summary>
	private float pathCollisionSize;
	private float pathCollisionSizeNarrow;
	
	internal float distanceBetweenNodes;

	/// <summary>
	/// The grid is built before the scene's DynamicCollision, ElectricPlate and LaserBeam objects
	/// are processed, so myGrid is filled when SortNodes receives this grid.
	/// </summary>
	public void Init()
	{
		CreateGrid();

		DynamicCollision[] myDynoCollisions = (DynamicCollision[])FindObjectsOfType(typeof(DynamicCollision));
		foreach (DynamicCollision temp_rcPairs in myDynoCollisions)
		{
			temp_rcPairs.SortNodes(this);
		}

		ElectricPlate[] myPlates = (ElectricPlate[])FindObjectsOfType(typeof(ElectricPlate));
        foreach (ElectricPlate temp_rcPlates in myPlates)
        {
            temp_rcPlates.InitCollision();
        }

        LaserBeam[] myLasers = (LaserBeam[])FindObjectsOfType(typeof(LaserBeam));
        foreach (LaserBeam temp_rcLaser in myLasers)
        {
            temp_rcLaser.InitCollision();
        }

		// Measures the distance between two nodes adjacent along z, including any height
		// difference from floor snapping. This read needs gridSizeY of at least 2.
		distanceBetweenNodes = (myGrid[0,0].myPos - myGrid[0,1].myPos).magnitude;
	}
	
	/// <summary>
	/// Create a custom Path Grid area
	/// </summary>
	public void CreateGrid()
	{
		isInitialized = true;

        pathCollisionSize = 0.14f;
        pathCollisionSizeNarrow = 0.5f;

		// Every call replaces all nodes, so states set on earlier nodes by dynamic objects are not
		// carried over.
		myGrid = new PathNode[(int)gridSizeX, (int)gridSizeY];

		// Dividing by count - 1 puts the first and last nodes on the bounds edges. With a width of
		// 19 and gridSizeX 20, w is 1 and the nodes run from min.x to min.x + 19.
		float w = renderer.bounds.size.x / (gridSizeX - 1);
		float h = renderer.bounds.size.z / (gridSizeY - 1);
		
		float StartZ = renderer.bounds.min.z;
		
		Vector3 position = new Vector3(renderer.bounds.min.x, transform.position.y, StartZ);
		
		for(int x = 0; x < gridSizeX; x++)
		{
			for(int y = 0; y < gridSizeY; y++)
			{
				myGrid[x,y] = new PathNode(x, y);
				myGrid[x,y].myPos = position;

				RaycastHit hit;
				// Linecasts down to y -100 against layers 8, 9 and 22. The node is lifted to 0.35
				// above the hit only when the first hit is tagged Floor; otherwise it keeps this
				// object's height.
				int layerMask = (1 << 8 | 1 << 9 | 1 << 22);
				Vector3 raycastDownPosition = new Vector3(position.x, -100, position.z);
                if (Physics.Linecast(position, raycastDownPosition, out hit, layerMask) && hit.collider.CompareTag("Floor"))
				{
                    myGrid[x, y].myPos.y = hit.point.y + 0.35f;
				}
				
				// z advances within a column, then resets while x advances, matching myGrid[x, y].
				position.z += h;

                // myCosts has to exist before SetupGridNode writes to it, which is why probing
                // runs as a second pass over all nodes.
                myGrid[x, y].myPaths = new int[8];
                myGrid[x, y].myCosts = new int[8];
			}
			
			position.z = StartZ;
			position.x += w;
		}



        for (int x=0;x<gridSizeX;x++)
        {
            for (int y=0;y<gridSizeY;y++)
            {
                SetupGridNode(x,y);
            }
        }


	}

	/// <summary>
	/// Writes the cells under the box's min corner into gridAABB[0] and under its max corner into
	/// gridAABB[1], so the caller's array needs at least two slots. The values are not clamped;
	/// both setters clip them and treat [1] as exclusive.
	/// </summary>
	internal void FindNodesInVolume(Bounds aaBB, ref Int2[] gridAABB)
	{
		Int2 max = FindGridPositionFromVector(aaBB.max);
		Int2 min = FindGridPositionFromVector(aaBB.min);

		gridAABB[0] = min;
		gridAABB[1] = max;
	}

	/// <summary>
	/// Collects the active nodes in the half-open range from the min cell up to, but not including,
	/// the max cell. Indexing is not clipped here, so the box has to map inside the grid.
	/// </summary>
	internal PathNode[] FindActiveNodesInVolume(Bounds aaBB)
	{
		Int2 max = FindGridPositionFromVector(aaBB.max);
		Int2 min = FindGridPositionFromVector(aaBB.min);

		ArrayList myParents = new ArrayList();

		for (int x = min.x; x < max.x; x++)
		{
			for (int y = min.y; y < max.y; y++)
			{
				if (myGrid[x,y].isActive)
					myParents.Add(myGrid[x, y]);
			}
		}

		PathNode[] myOtherParents = new PathNode[myParents.Count];

		for (int i = 0; i < myParents.Count; i++)
		{
			myOtherParents[i] = myParents[i] as PathNode;
		}

		return myOtherParents;
	}
	
	/// <summary>
	/// Sets the flag for the dynamic AI nodes
	/// </summary>
	internal void SetNodesInVolume(Int2[] gridAABB, bool isReseting)
	{
		// When resetting, every in-range cell becomes active unless it is a wall-collision node.
		// Otherwise cells are switched off and marked with a green cross. Cells outside the grid
		// are skipped.
		for (int y = gridAABB[0].y; y < gridAABB[1].y; y++)
		{
			for (int x = gridAABB[0].x; x < gridAABB[1].x; x++)
			{
				if (x > -1 && x < gridSizeX && y > -1 && y < gridSizeY)
				{
					if (isReseting)
					{
						myGrid[x,y].isActive = !myGrid[x, y].isWallCollision;
					}
					else
					{
						myGrid[x,y].isActive = false;
                        DrawCross(myGrid[x, y].myPos, Color.green);
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike SetNodesInVolume, this sets the given state in either direction and leaves
	/// wall-collision nodes untouched.
	/// </summary>
	internal void SetNodesInVolumeToState(Int2[] gridAABB, bool on)
	{
		for (int y = gridAABB[0].y; y < gridAABB[1].y; y++)
		{
			for (int x = gridAABB[0].x; x < gridAABB[1].x; x++)
			{
                if (x > -1 && x < gridSizeX && y > -1 && y < gridSizeY && !myGrid[x, y].isWallCollision)
				{
                    myGrid[x, y].isActive = on;
				}
			}
        }
	}

	/// <summary>
	/// Treats transform.position as the bounds centre and measures back from the max edge, so a
	/// point on the max edge gives the last index. Cell size here divides by gridSize - 2.
	/// </summary>
	private Int2 FindGridPositionFromVector(Vector3 position)
	{
		Vector3 basicPoint = position - transform.position;
		basicPoint = new Vector3(renderer.bounds.extents.x, 0, renderer.bounds.extents.z) - basicPoint;

		float w = renderer.bounds.size.x / (gridSizeX - 2);
		float h = renderer.bounds.size.z / (gridSizeY - 2);

		float x_ = gridSizeX - 1 - (Mathf.RoundToInt(basicPoint.x / w));
		float y_ = gridSizeY - 1 - (Mathf.RoundToInt(basicPoint.z / h));

		return new Int2(Mathf.RoundToInt(x_), Mathf.RoundToInt(y_));
	}

	/// <summary>
	/// Sweeps a sphere of radius sizeOfCheck from 20 units above the node straight down for 30
	/// units against layers 9, 22 and 24. Any hit makes the result false.
	/// </summary>
	private bool CheckSpaceAroundNode(PathNode whichNode, float sizeOfCheck, bool checkDynamicCollision)
	{
		int layerMask = (1 << 9) | (1 << 22) | (1 << 24);

		// The wall flag is recomputed from this cast, so it is cleared first.
		if (checkDynamicCollision)
			whichNode.isWallCollision = false;

		RaycastHit[] hits = Physics.SphereCastAll(whichNode.myPos + new Vector3(0, 20, 0), sizeOfCheck, Vector3.down, 30, layerMask);

		bool isFree = true;

		foreach (RaycastHit hit in hits)
		{
			if (checkDynamicCollision)
			{
				DynamicCollision dynamicCollision = hit.collider.GetComponent<DynamicCollision>();

				// Each DynamicCollision under the sweep receives this node's grid position.
				if (dynamicCollision)
					dynamicCollision.AddGridNode(whichNode.myGridPos);

				// A hit on layer 9 or 22 marks a wall unless it belongs to a DynamicCollision with
				// ignoreWallLayerFlag set. A layer-24 hit blocks the node without marking a wall.
				if (hit.collider.gameObject.layer == 9 || hit.collider.gameObject.layer == 22)
				{
					if (dynamicCollision)
					{
						if (!dynamicCollision.ignoreWallLayerFlag)
							whichNode.isWallCollision = true;
					}
					else
					{
						whichNode.isWallCollision = true;
					}
				}
			}

			isFree = false;
		}

		return isFree;
	}

	/// <summary>
	/// Returns true when a 0.3 sphere at position touches nothing on layers 9 or 22.
	/// </summary>
	private bool CheckRoomForPlayer(Vector3 position)
	{
		int layerMask = (1 << 9) | (1 << 22);

		if (Physics.CheckSphere(position, 0.3f, layerMask))
			return false;

		return true;
	}

	#region Pathfinding

	/// <summary>
	/// Rebuilds the whole grid on each gizmo draw, so the drawn grid reflects the current scene,
	/// then marks the node that testObject snaps to.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
        CreateGrid();
		DrawGizmoGrid();

		if (testObject && testGoal)
		{
		}

		if (testObject)
		{
			PathNode testClose = ReturnClosestNode(testObject.transform.position, 0, false);
			DrawCross(testClose.myPos, Color.red);
		}
	}

	#region Fast Path

	/// <summary>
	/// Draws a line from thePath[i] to thePath[i+1] for i up to Length - 3.
	/// </summary>
	private void DrawGizmoPath(Vector3[] thePath)
	{
        Gizmos.color = Color.blue;

		for (int i = 0; i < thePath.Length-2; i++)
		{
			Gizmos.DrawLine(thePath[i], thePath[i+1]);
		}
    }

    /// <summary>
    /// Same lines as DrawGizmoPath, drawn with Debug.DrawLine for one frame.
    /// </summary>
    internal void DrawPath(Vector3[] thePath)
    {
        for (int i = 0; i < thePath.Length - 2; i++)
        {
            Debug.DrawLine(thePath[i], thePath[i + 1], Color.blue);
        }
    }

	/// <summary>
	/// Does an index lookup only, with no occupancy, isActive or filter test. Returns null outside
	/// the grid.
	/// </summary>
	public PathNode ReturnClosestNodeFast(Vector3 position)
	{
		Vector3 basicPoint = position - transform.position;
		position.y = 0.25f;
		basicPoint = new Vector3(renderer.bounds.extents.x, 0, renderer.bounds.extents.z) - basicPoint;

		float w = renderer.bounds.size.x / (gridSizeX - 1);
		float h = renderer.bounds.size.z / (gridSizeY - 1);

		float x_ = gridSizeX - 1 - (Mathf.RoundToInt(basicPoint.x / w));
		float y_ = gridSizeY - 1 - (Mathf.RoundToInt(basicPoint.z / h));

		if (x_ < 0 || x_ >= gridSizeX || y_ < 0 || y_ >= gridSizeY)
			return null;

		return myGrid[(int)x_, (int)y_];
	}

	#endregion

	public PathNode ReturnClosestNode(Vector3 position, int filterFlags, bool mustBeNarrowPath)
	{
		// basicPoint is the extents minus the offset from transform.position. A point on the max
		// edge gives 0, and a point on the min edge gives the full size.
		Vector3 basicPoint = position - transform.position;
		// This is set after basicPoint, so it only affects the capsule test below.
		position.y = 0.25f;
		basicPoint = new Vector3(renderer.bounds.extents.x, 0, renderer.bounds.extents.z) - basicPoint;
		
		float w = renderer.bounds.size.x / (gridSizeX - 1);
		float h = renderer.bounds.size.z / (gridSizeY - 1);
		
		// Example with size 19 and gridSizeX 20, so w = 1: the centre gives 9.5, RoundToInt gives
		// 10, and x_ = 19 - 10 = 9. The min edge gives 0 and the max edge gives 19.
		float x_ = gridSizeX - 1 - (Mathf.RoundToInt(basicPoint.x / w));
		float y_ = gridSizeY - 1 - (Mathf.RoundToInt(basicPoint.z / h));

		if (x_ < 0 || x_ >= gridSizeX || y_ < 0 || y_ >= gridSizeY)
			return null;
		
		PathNode node = myGrid[(int)x_, (int)y_];
		
		int layerMask = (1 << 9) | (1 << 22) | (1 << 24);

		// The snapped node is rejected if the capsule from the lowered query point to it hits
		// layers 9, 22 or 24, if it is inactive, or if it shares any bit with filterFlags.
		bool isOccupied = Physics.CheckCapsule(position, node.myPos, pathCollisionSize, layerMask);
		
		if (isOccupied || !node.isActive || (node.filterFlags & filterFlags) != 0)
		{
			// Slot i holds the usable candidate from searchOffsets[i], or null. If every slot
			// stays null, the method returns null.
			PathNode[] possibleParents = new PathNode[searchOffsets.Length];
			
			for (int i = 0; i < searchOffsets.Length; i++)
			{
				Int2 offSet = searchOffsets[i];
				int checkX = node.myGridPos.x - offSet.x;
				int checkY = node.myGridPos.y - offSet.y;
				
				if (checkX > -1 && checkX < gridSizeX && checkY > -1 && checkY < gridSizeY)
				{
					bool checkIsOccupied = false;
					
					if (!checkIsOccupied && myGrid[checkX, checkY].isActive && (myGrid[checkX, checkY].filterFlags & filterFlags) == 0)
					{
						// The narrow requirement is applied only to these fallback candidates.
						if (mustBeNarrowPath && !myGrid[checkX, checkY].isNarrowPath)
							continue;

						possibleParents[i] = myGrid[checkX, checkY];
					}
				}
			}
			
			node = null;
			float cachedMag = 0;
			
			foreach (PathNode possibleNode in possibleParents)
			{
				if (possibleNode != null)
				{
					if (node == null)
					{
						node = possibleNode;
						cachedMag = (position - possibleNode.myPos).sqrMagnitude;
					}
					else
					{
						// The strict comparison means that on equal distance, the earlier entry in
						// searchOffsets wins.
						if ((position - possibleNode.myPos).sqrMagnitude < cachedMag)
						{
							node = possibleNode;
							cachedMag = (position - possibleNode.myPos).sqrMagnitude;
						}
					}
				}
			}
		}

		return node;
	}

	#region Heap Stuff

	/// <summary>
	/// Sifts the node up while its fCost is strictly below its parent's at index / 2, so equal
	/// costs stay put. Slot 5, for example, is compared with slot 2 and then with slot 1.
	/// </summary>
	private void SortAddHeap(int insertionPoint)
	{
		int cachedInsertionPoint = insertionPoint;
		
		while (cachedInsertionPoint != 1)
		{
			if (sortedOpenList[cachedInsertionPoint].fCost < sortedOpenList[cachedInsertionPoint / 2].fCost)
			{
				PathNode a = sortedOpenList[cachedInsertionPoint / 2];
				
				sortedOpenList[cachedInsertionPoint / 2] = sortedOpenList[cachedInsertionPoint];
				sortedOpenList[cachedInsertionPoint] = a;
				
				cachedInsertionPoint = cachedInsertionPoint / 2;
			}
			else
				break;
		}
	}
	
	/// <summary>
	/// Moves the last slot into the root and sifts it toward the smaller child; ties move it down.
	/// With fCosts 10, 12, 15, 14 in slots 1 to 4: the root becomes 14 and pos becomes 3. Since 14
	/// &gt;= 12, slot 2 is picked, and 12 &lt; 15 keeps it. The swap gives 12, 14, 15, and slot 2
	/// has no children left.
	/// </summary>
	private void SortRemoveHeap()
	{
		sortedOpenList[1] = sortedOpenList[sortedOpenListPos];
		sortedOpenListPos--;
		
		int cachedInsertionPoint = 1;
		
		bool isClosed = false;
		
		while (!isClosed)
		{
			int m = cachedInsertionPoint;
			
			// Both children exist, so the smallest of parent, left and right is taken.
			if (m + m + 1 <= sortedOpenListPos)
			{
				if (sortedOpenList[m].fCost >= sortedOpenList[m + m].fCost)
				{
					cachedInsertionPoint = m + m;
				}
				
				if (sortedOpenList[cachedInsertionPoint].fCost >= sortedOpenList[m + m + 1].fCost)
				{
					cachedInsertionPoint = m + m + 1;
				}
			}
			else if ((m + m) <= sortedOpenListPos && sortedOpenList[m].fCost >= sortedOpenList[m + m].fCost)
			{
				cachedInsertionPoint = m + m;
			}
			
			if (m != cachedInsertionPoint)
			{
				PathNode a = sortedOpenList[m];
				
				sortedOpenList[m] = sortedOpenList[cachedInsertionPoint];
				sortedOpenList[cachedInsertionPoint] = a;
			}
			else
			{
				isClosed = true;
				break;
			}
		}
	}

	#endregion

	/// <summary>
	/// Searches with no filter and no narrow requirement.
	/// </summary>
	public void FindPath(ref PathData entityPath, Vector3 start, Vector3 end)
	{
		FindPath(ref entityPath, start, end, 0, false);
	}
	
	/// <summary>
	/// Leaves goalPath ordered from end to start: slot 0 is exactly end and the last slot is
	/// exactly start. On failure, goalPath is not set after ResetMe, and rawPathData holds null or
	/// an empty array.
	/// </summary>
	public void FindPath(ref PathData entityPath, Vector3 start, Vector3 end, int filterFlags, bool onlyUseNarrowPath)
	{
		entityPath.ResetMe();
		
		float collisionSize = pathCollisionSize;
		
		if (onlyUseNarrowPath)
			collisionSize = pathCollisionSizeNarrow;

		// Layer 24 blocks shortcuts only when the caller passes filter flags.
		int layerMask = (1 << 9) | (1 << 15) | (1 << 22) | (1 << 24);

        if (filterFlags == 0)
            layerMask = (1 << 9) | (1 << 15) | (1 << 22);
		
		PathNode[] foundNodes = FindInitialPath(ref entityPath, start, end, filterFlags, onlyUseNarrowPath);

		entityPath.rawPathData = foundNodes;
		
		if (foundNodes == null)
		{
			return;
		}

		if (foundNodes.Length == 1)
		{
			// A single node is the end node with the start node as its parent, so the path is
			// drawn straight between the two points.
			entityPath.goalPath = new Vector3[] { end, start };
			return;
		}
		else if (foundNodes.Length == 0)
		{
			return;
		}
		
		PathSegment[] pathSegments = new PathSegment[foundNodes.Length];
		
		int segmentCount = 0;
		int segmentStart = 0;
		
		Int2 lastDir = new Int2(0, 0);
		
		pathSegments[0] = new PathSegment(0, 0);
		
		// Cuts the goal-to-start node list into runs of the same step direction. newDir.y is the
		// grid row's step, along world z (myPos.z).
		for (int i = 0; i < foundNodes.Length - 1; i++)
		{
			Int2 newDir = new Int2(0, 0);
			
			if (foundNodes[i].myPos.x < foundNodes[i + 1].myPos.x)
			{
				newDir.x = -1;
			}
			
			if (foundNodes[i].myPos.x > foundNodes[i + 1].myPos.x)
			{
				newDir.x = 1;
			}
			
			if (foundNodes[i].myPos.z < foundNodes[i + 1].myPos.z)
			{
				newDir.y = -1;
			}
			
			if (foundNodes[i].myPos.z > foundNodes[i + 1].myPos.z)
			{
				newDir.y = 1;
			}
			
			// The first step only sets the reference direction and never closes a segment.
			if (i == 0)
			{
				lastDir = newDir;
			}
			
			// A change at i closes the run from segmentStart to i, and the next run starts at the
			// same i. For example, steps along x for nodes 0 to 2 followed by diagonal steps to
			// node 4 give the segments [0,2] and [2,4].
			if (newDir != lastDir)
			{
				pathSegments[segmentCount] = new PathSegment(0, 0);
				pathSegments[segmentCount].segmentStart = segmentStart;
				pathSegments[segmentCount].segmentEnd = i;
				segmentStart = i;
				
				
				
				
				segmentCount++;
			}
			
			lastDir = newDir;
		}
		
		pathSegments[segmentCount] = new PathSegment(0, 0);
		pathSegments[segmentCount].segmentStart = segmentStart;
		pathSegments[segmentCount].segmentEnd = foundNodes.Length - 1;
		segmentCount++;
		
		// Holds the kept indices into foundNodes in increasing order, starting with 0, the goal
		// node. Each segment pair adds at most one index and the tail adds one, hence segmentCount
		// + 1 slots.
		int[] segmentIndex = new int[segmentCount + 1];
		
		segmentIndex[0] = 0;
		int indexCount = 1;
		bool isFinalized = false;
		
		for (int i = 0; i < segmentCount - 1; i++)
		{
			PathSegment cachedSegment = pathSegments[i];
			PathSegment nextSegment = pathSegments[i + 1];
			
			bool canShortSegment = false;
			
			
			// Skips a segment whose end was already passed by an earlier shortcut.
			if (cachedSegment.segmentEnd > segmentIndex[indexCount - 1])
			{
				// Scans the next segment from its far end back toward its corner. It keeps the
				// farthest node j that this segment's start reaches with a clear capsule, which
				// drops the corner.
				for (int j = nextSegment.segmentEnd; j > nextSegment.segmentStart; j--)
				{
					if (!Physics.CheckCapsule(foundNodes[cachedSegment.segmentStart].myPos, foundNodes[j].myPos, collisionSize, layerMask))
					{
						segmentIndex[indexCount] = j;
						indexCount++;
						
						// The last pair reaching the final node means no tail index is needed.
						if (i == segmentCount - 2)
							if (j == nextSegment.segmentEnd)
								isFinalized = true;
						
						break;
					}
					else
					{
						// After the first blocked test, one capsule to the node just past the
						// corner decides whether any shortcut into this segment is possible. If
						// that capsule is blocked too, the scan stops.
						if (!canShortSegment)
						{
							canShortSegment = true;
							if (Physics.CheckCapsule(foundNodes[cachedSegment.segmentStart].myPos, foundNodes[(nextSegment.segmentStart + 1)].myPos, collisionSize, layerMask))
								break;
						}
						continue;
					}
				}
			}

			// Without a shortcut, the corner itself is kept.
			if (cachedSegment.segmentEnd > segmentIndex[indexCount - 1])
			{
				segmentIndex[indexCount] = cachedSegment.segmentEnd;
				indexCount++;
			}
		}
		
		if (!isFinalized)
		{
			segmentIndex[indexCount] = foundNodes.Length - 1;
			indexCount++;
		}
		
		// For segments [0,2] and [2,4] with a clear capsule from node 0 to node 4, segmentIndex is
		// {0, 4} and isFinalized is set, so two points remain.
		Vector3[] finalPath = new Vector3[indexCount];
		
		for (int i = 0; i < finalPath.Length; i++)
		{
			finalPath[i] = foundNodes[segmentIndex[i]].myPos;	
		}
		
		// Slot 0 holds the goal node's position and is replaced by the exact end point.
		finalPath[0] = end;
		
		// If the second-last point sees start, the last node is replaced by start; otherwise start
		// is appended. In the two-point case the test runs from end itself, giving {end, start}
		// when clear.
		if (!Physics.CheckCapsule(start, finalPath[finalPath.Length - 2], collisionSize, layerMask))
		{
			finalPath[finalPath.Length - 1] = start;
		}
		else
		{
			Vector3[] finalPathExtended = new Vector3[finalPath.Length + 1];
			
			System.Array.Copy(finalPath, finalPathExtended, finalPath.Length);
			finalPathExtended[finalPathExtended.Length - 1] = start;
			
			finalPath = finalPathExtended;
		}

		entityPath.goalPath = finalPath;
	}
	
	/// <summary>
	/// Finds the initial path for the user.
	/// </summary>
	/// <returns>
	/// The nodes that are prefered.
	/// </returns>
	/// <param name='entityPath'>
	/// Which Path Object to use, each user would have one, entities per type would use the same. 
	/// This was to save memory usage and allocation space.
	/// </param>
	/// <param name='start'>
	/// Start.
	/// </param>
	/// <param name='end'>
	/// End.
	/// </param>
	public PathNode[] FindInitialPath(ref PathData entityPath, Vector3 start, Vector3 end, int filterFlags, bool onlyUseNarrowPath)
	{
		// Returns the node chain from the end node back toward the start, with the start excluded.
		// It is null when either end can't be snapped, and empty if the end node is never popped.
		PathNode[] resultingNodes = new PathNode[0];

		// Each search reallocates these arrays. resetNodes starts all false, so each node's search
		// fields are cleared the first time this search touches it.
		resetNodes = new bool[(int)gridSizeX, (int)gridSizeY];
		
		openListPos = 0;
		
		openList = new PathNode[(int)gridSizeX * (int)gridSizeY];
		sortedOpenList = new PathNode[(int)gridSizeX * (int)gridSizeY + 1];
		sortedOpenListPos = 0;
		
		PathNode startNode = ReturnClosestNode(start, filterFlags, onlyUseNarrowPath);
		
		if (startNode == null)
		{
			print("No start node found");
            return null;
		}
		
		PathNode endNode = ReturnClosestNode(end, filterFlags, onlyUseNarrowPath);
		
		if (endNode == null)
		{
			print("No end node found");
            return null;
		}
		
		PathNode currentNode = startNode;
		
		currentNode.isOpen = false;
		// The start node's null parent is what ends the walk back below.
		currentNode.myParent = null;
		
		currentNode.fCost = 0;
		currentNode.gCost = 0;
		currentNode.hCost = 0;
		currentNode.isClosed = true;

        resetNodes[currentNode.myGridPos.x, currentNode.myGridPos.y] = true;
        
        bool isFinalized = false;
        bool isFailed = false;
        
        while (!isFinalized && !isFailed)
        {
            // Expands the current node, then pops the lowest-fCost open node and closes it.
            CostNode(currentNode, endNode, filterFlags, onlyUseNarrowPath);
            
            if (sortedOpenList[1] != null)
            {
                currentNode = sortedOpenList[1];
                currentNode.isClosed = true;
                
                SortRemoveHeap();
            }
            else
            {
                isFailed = true;
            }
            
            if (currentNode.myGridPos.x == endNode.myGridPos.x && currentNode.myGridPos.y == endNode.myGridPos.y)
            {
                PathNode path = currentNode;
                
                System.Collections.ArrayList foundNodes = new System.Collections.ArrayList();
                
                bool failSafe = false;

                // Each node is added before stepping to its parent, so the start, whose parent is
                // null, is never added. The defaultFilterFlags of each node stepped onto, start
                // included, are OR-ed into filterFlagsCrossed; the end node's own flags are not.
                while (!failSafe)
                {
                    if (path.myParent != null)
                    {
                        foundNodes.Add(path);
                        path = path.myParent;

						if (path.defaultFilterFlags != 0)
							entityPath.filterFlagsCrossed |= path.defaultFilterFlags;
                    }
                    else
                    {
                        failSafe = true;
                    }
                }
                
                resultingNodes = new PathNode[foundNodes.Count];
                
                foundNodes.CopyTo(resultingNodes);
            }
        }

		return resultingNodes;
	}
	
	/// <summary>
	/// Relaxes the eight neighbours of currentNode. A neighbour is skipped if it is off the grid,
	/// shares a bit with avoidFilter, lacks isNarrowPath when that is required, has a nonzero
	/// myPaths[i] gate, is closed, or is inactive.
	/// </summary>
	private void CostNode(PathNode currentNode, PathNode endNode, int avoidFilter, bool onlyUseNarrowPath)
	{
		for (int i = 0; i < gridOffset.Length; i++)
		{
			Int2 offSet = gridOffset[i];
			
			int checkX = currentNode.myGridPos.x - offSet.x;
			int checkY = currentNode.myGridPos.y - offSet.y;
			
			if (checkX > -1 && checkX < gridSizeX && checkY > -1 && checkY < gridSizeY)
			{   
				PathNode currentCheckNode = myGrid[checkX, checkY];
				
				// Clears leftover state once per search; this runs before the filter tests, so
				// skipped nodes are cleared too.
				if (!resetNodes[currentCheckNode.myGridPos.x, currentCheckNode.myGridPos.y])
                {
					resetNodes[currentCheckNode.myGridPos.x, currentCheckNode.myGridPos.y] = true;
					currentCheckNode.isOpen = false;
					currentCheckNode.isClosed = false;
					currentCheckNode.myParent = null;
					currentCheckNode.fCost = 0;
					currentCheckNode.gCost = 0;
					currentCheckNode.hCost = 0;
				}

				if ((avoidFilter & currentCheckNode.filterFlags) != 0)
					continue;

				if (!currentCheckNode.isNarrowPath && onlyUseNarrowPath)
					continue;
						
				if (myGrid[currentNode.myGridPos.x, currentNode.myGridPos.y].myPaths[i] == 0 && !currentCheckNode.isClosed &&
					currentCheckNode.isActive)
				{   
					if (!currentCheckNode.isOpen)
					{   
						currentCheckNode.isOpen = true;
						currentCheckNode.myParent = currentNode;
						
						
						// g adds currentNode's cost for direction i. h is the Manhattan grid
						// distance times 10, so a neighbour at (3,4) with the end at (6,8) gets (3
						// + 4) * 10 = 70.
						currentCheckNode.gCost = currentCheckNode.myParent.gCost + currentNode.myCosts[i];
						currentCheckNode.hCost = (Mathf.Abs(checkX - endNode.myGridPos.x) +
												  Mathf.Abs(checkY - endNode.myGridPos.y)) * 10;
						
						currentCheckNode.fCost = currentCheckNode.gCost + currentCheckNode.hCost;
						
						openList[openListPos] = currentCheckNode;
						openListPos++;

						sortedOpenListPos++;
						sortedOpenList[sortedOpenListPos] = currentCheckNode;
						SortAddHeap(sortedOpenListPos);
					}
					else
					{
						// An open neighbour is re-parented when the route through currentNode is
						// strictly cheaper. Its fCost can only drop, so it is sifted up from its
						// current heap slot.
						if (currentCheckNode.gCost > currentNode.gCost + currentNode.myCosts[i])
						{
							currentCheckNode.myParent = currentNode;
							
							currentCheckNode.gCost = (currentCheckNode.myParent.gCost + currentNode.myCosts[i]);
							currentCheckNode.hCost = (Mathf.Abs(checkX - endNode.myGridPos.x) +
												  Mathf.Abs(checkY - endNode.myGridPos.y)) * 10;

							currentCheckNode.fCost = currentCheckNode.gCost + currentCheckNode.hCost;
							
							for (int j = 1; j < sortedOpenListPos; j++)
							{
								if (sortedOpenList[j] == currentCheckNode)
								{
									SortAddHeap(j);
								}
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// A node becomes active only when a downward ray hits layer 8 below y 0.5. Anything within
    /// 0.14 on layers 9, 22 or 24 deactivates it again, and anything within 0.5 clears
    /// isNarrowPath. Each in-grid direction then gets its cost and an open gate.
    /// </summary>
    public void SetupGridNode(int gridPosX, int gridPosY)
    {
        Vector3 position = myGrid[gridPosX, gridPosY].myPos;

        RaycastHit[] hits;

        Vector3 raycastDownPosition = new Vector3(position.x, -100, position.z);
        // RaycastAll returns hits in no set order, so when there are several qualifying layer-8
        // hits, the last one read sets the height.
        hits = Physics.RaycastAll(position, raycastDownPosition - position, (position - raycastDownPosition).magnitude);

        myGrid[gridPosX, gridPosY].isActive = false;
        myGrid[gridPosX, gridPosY].isNarrowPath = true;

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject.layer == 8)
            {
                if (hit.point.y < 0.5f)
                {
                    myGrid[gridPosX, gridPosY].isActive = true;
                    myGrid[gridPosX, gridPosY].myPos.y = hit.point.y + 0.35f;
                }
            }
        }

        // A fresh array is all zero, meaning every direction is open.
        myGrid[gridPosX, gridPosY].myPaths = new int[8];

        if (!CheckSpaceAroundNode(myGrid[gridPosX, gridPosY], pathCollisionSize, true))
            myGrid[gridPosX, gridPosY].isActive = false;

        if (!CheckSpaceAroundNode(myGrid[gridPosX, gridPosY], pathCollisionSizeNarrow, false))
            myGrid[gridPosX, gridPosY].isNarrowPath = false;

        position = myGrid[gridPosX, gridPosY].myPos;

        for (int i = 0; i < gridOffset.Length; i++)
        {
            Int2 offSet = gridOffset[i];

            int checkX = gridPosX - offSet.x;
            int checkY = gridPosY - offSet.y;

            if (checkX > -1 && checkX < gridSizeX && checkY > -1 && checkY < gridSizeY)
            {
                if (i == 0 || i == 2 || i == 5 || i == 7)
                {
                    myGrid[gridPosX, gridPosY].myCosts[i] = 14;
                }
                else
                {
                    myGrid[gridPosX, gridPosY].myCosts[i] = 10;
                }
                myGrid[gridPosX, gridPosY].myPaths[i] = 0;
            }
        }
    }

    /// <summary>
    /// Red marks inactive nodes; faint cyan marks active nodes without isNarrowPath, and strong
    /// cyan marks those with it. Nodes with filter bit 1 also get a yellow cross.
    /// </summary>
    private void DrawGizmoGrid()
    {        
        Gizmos.color = Color.red;

        for (int i = 0; i < gridSizeX; i++)
        {
            for (int j = 0; j < gridSizeY; j++)
            {
                Vector3 position = myGrid[i, j].myPos;
                if (myGrid[i, j].isActive)
                {
                    if (!myGrid[i, j].isNarrowPath)
                        DrawGizmoCross(position, new Color(0, 1, 1, 0.2f));
                    else
                        DrawGizmoCross(position, new Color(0, 1, 1, 0.75f));
                }
                else
                    DrawGizmoCross(position, Color.red);

				if ((myGrid[i, j].filterFlags & 1) != 0)
				{
					DrawCross(position, Color.yellow);
				}
            }
        }
    }        

	/// <summary>
	/// Wall-collision nodes keep their state.
	/// </summary>
	internal void SetDynamicNodeState(PathNode whichNode, bool on)
	{
		if (whichNode.isWallCollision)
			return;

        whichNode.isActive = on;
    }

	/// <summary>
	/// Uses the same colours as DrawGizmoGrid through DrawCross, but active nodes with filter bit 2
	/// are drawn yellow instead.
	/// </summary>
	internal void DrawGrid()
	{
		for (int i = 0; i < gridSizeX; i++)
		{
			for (int j = 0; j < gridSizeY; j++)
			{
				Vector3 position = myGrid[i, j].myPos;
				
				if (myGrid[i, j].isActive)
				{
					if ((myGrid[i, j].filterFlags & 2) != 0)
					{
						DrawCross(position, Color.yellow);
					}
					else
					{
						if (!myGrid[i, j].isNarrowPath)
							DrawCross(position, new Color(0, 1, 1, 0.2f));
						else
							DrawCross(position, new Color(0, 1, 1, 0.75f));

					}
				}
				else
					DrawCross(position, Color.red);
			}
				
		}
	}

	/// <summary>
	/// Sums the distances between consecutive points, giving 0 for fewer than two points. For
	/// (0,0,0), (3,0,4), (3,0,10) the result is 5 + 6 = 11.
	/// </summary>
	public float ReturnPathLength(Vector3[] thePath)
	{
		float pathLength = 0;
		for (int i = 0; i < thePath.Length - 1; i++)
		{
			pathLength += (thePath[i] - thePath[i + 1]).magnitude;
		}
		return pathLength;
	}

	#endregion
}
/// <summary>
/// An inclusive index range into FindPath's foundNodes. Consecutive segments share their boundary
/// index.
/// </summary>
public class PathSegment
{
	public int segmentStart;
	public int segmentEnd;
	
	public PathSegment(int segmentStart, int segmentEnd)
	{
		this.segmentStart = segmentStart;
		this.segmentEnd = segmentEnd;
	}
}
/// <summary>
/// A grid cell that holds both its static walkability and the per-search A* fields that
/// FindInitialPath resets lazily.
/// </summary>
public class PathNode 
{
	public Int2 myGridPos;
	public PathNode myParent;
	
	public Vector3 myPos;
	
	/// <summary>
	/// Indexed like gridOffset. A myPaths entry of 0 lets CostNode step in that direction, and
	/// myCosts gives that step's cost.
	/// </summary>
	public int[] myPaths;
	public int[] myCosts;
	
	public int myCostAddition = 0;
	
	/// <summary>
	/// fCost is gCost plus hCost, and the heap orders on it.
	/// </summary>
	public int fCost;
	public int hCost;
	public int gCost;
	
	/// <summary>
	/// Meaningful only for the search that last reset this node.
	/// </summary>
	public bool isOpen;
	public bool isClosed;
	
	public bool isActive;
	/// <summary>
	/// Set by SetupGridNode from layer 9 and 22 hits. While set, the volume and state setters never
	/// reactivate the node.
	/// </summary>
	public bool isWallCollision;

    public DynamicCollision dynamicCollision;
	
	/// <summary>
	/// filterFlags is tested against the search filter. defaultFilterFlags is what a found path
	/// reports in filterFlagsCrossed.
	/// </summary>
	public int filterFlags;
	public int defaultFilterFlags;
	
	/// <summary>
	/// True when a 0.5 sphere cast finds nothing around the node.
	/// </summary>
	public bool isNarrowPath;
	
	private int ignoreFilters;
	
	/// <summary>
	/// New nodes start active; SetupGridNode decides their final state.
	/// </summary>
	public PathNode(int x, int y)
	{
		myGridPos.x = x;
		myGridPos.y = y;
		myParent = null;
		isOpen = false;
		isClosed = false;
		isActive = true;
		filterFlags = 0;
        dynamicCollision = null;
	}
}
