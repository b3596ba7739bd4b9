/*
 * Tracks every occluder and every line-of-sight renderer in the scene and holds a precomputed grid
 * saying which occluders can be seen from each grid cell. InitOccluders must run before
 * InitRenders, because InitRenders hands the occluder array and the total edge count to each
 * renderer and sizes each cell's flags by the occluder count. Renderers then call
 * FindClosestOcclusionNode each update to map a world position to its cell, and index the cell's
 * flags by an occluder's myArrayID.
 */
using UnityEngine;
using System;

public class LineOfSightControl : ObjectBase {

	//References
	private LineOfSightRenderer[] 		sightRenderers;
	private Occluder[] 					occluders;
	private int 						numEdgesInWorld;
	
	private OcclusionList[,] 			occlusionList; //This holds a list of all walls that can be seen from point x,y on the levelgrid
	private Bounds 						gridBounds;
	private Vector3 					gridExtents;
	private Vector3 					gridBoundsSize;
	private Int2 						gridSize;
	
	public float 						testOffsetX;
	public float 						testOffsetY;
	
	private void ReadOcclusionList() { //Read the optimized occlusion nodes from a file.
		occlusionList 		= new OcclusionList[gridSize.x, gridSize.y];
		
		// The text file holds one comma-separated record per cell, read with x in the outer loop
		// and y in the inner loop.
		char[] delimiters = new Char[]{','};
			
		LevelList lList = Camera.main.GetComponent<LevelList>();
		TextAsset theText = Resources.Load("SightVisibility/" + lList.currentLevel.levelname) as TextAsset;
		if (theText != null) {
			string[] lines = theText.text.Split(delimiters);
			int counter = 0;
			for(int x = 0; x < gridSize.x; x++) {
				for(int y = 0; y < gridSize.y; y++) {
					occlusionList[x,y] 					= new OcclusionList();
					occlusionList[x,y].occlusionList	= new bool[occluders.Length];
				
					// Each record lists occluder indices separated by '*'; an empty record marks
					// no occluder as visible from that cell.
					string[] theLine 					= lines[counter].Split(new Char[]{'*'});

					foreach(string theNumber in theLine) {
						if (theNumber != string.Empty) {
							// The number is used directly as an index, so it must be less than the
							// occluder count.
							occlusionList[x,y].occlusionList[Convert.ToInt32(theNumber)] = true;
						}
					}

					counter++;
				}
			}
		} else {
			// With no file, each cell's list is built by CreateListOn instead of being read.
			print ("****WARNING - LOS OPTIMISATION NOT FOUND, GENERATE ONE");

			for(int x = 0; x < gridSize.x; x++) {
				for(int y = 0; y < gridSize.y; y++) {
					occlusionList[x,y] 					= new OcclusionList();
					occlusionList[x,y].CreateListOn(occluders.Length);
				}
			}
		}
	}
	
	
	internal OcclusionList FindClosestOcclusionNode(Vector3 position) {

		//Switch to grid space
		Vector3 gridSpacePosition 	= position - gridBounds.center;

		//In grid space, reset position 0 to be at the top left corner
		position.y 					= 0.25f;
		gridSpacePosition			= new Vector3(gridExtents.x, 0.0f, gridExtents.z ) - gridSpacePosition;
		
		// Tile size is the grid bounds divided by the cell count on each axis.
		float tileSizeX 			= gridBoundsSize.x / gridSize.x;
		float tileSizeZ 			= gridBoundsSize.z / gridSize.y;
		
		// After the flip this equals (position.x minus the grid's minimum x) divided by the tile
		// size. For example, with 10 cells across a width of 20, a point 5 units in from the
		// minimum edge gives 2.5, then 2.25 after the offset below, and rounds to cell 2.
		float gridX					= gridSize.x - (gridSpacePosition.x / tileSizeX);
		float gridZ					= gridSize.y - (gridSpacePosition.z / tileSizeZ);
	
		gridX						-= 0.25f; 
		gridZ						-= 0.25f;
	
		// Positions outside the grid are clamped to the nearest edge cell.
		if (gridX < 0) {
			gridX = 0;	
		}
		
		if (gridX >= gridSize.x) {
			 gridX = gridSize.x - 1;
		}
				
		if (gridZ < 0) {
			 gridZ = 0;	
		}
			
		if (gridZ >= gridSize.y) {
			 gridZ = gridSize.y - 1;
		}
				
		return occlusionList[Mathf.RoundToInt(gridX),Mathf.RoundToInt(gridZ)];
	}
	
	internal void InitRenders() {
		// Each renderer receives the shared occluder array, so InitOccluders must already have
		// filled it.
		sightRenderers 					= (LineOfSightRenderer[])FindObjectsOfType(typeof(LineOfSightRenderer));
		
		foreach (LineOfSightRenderer lSRenderer in sightRenderers) {
			lSRenderer.Init(occluders, numEdgesInWorld, this);
		}
		
		gridBounds 						= GameObject.Find("PathGrid").renderer.bounds;
		gridExtents 					= gridBounds.extents;
		gridBoundsSize					= gridBounds.size;
		gridSize						= LineOfSightFunctions.GetGridSize();
		
		// Runs last because it needs gridSize and the occluder count.
		ReadOcclusionList();
	}
	
	internal bool CheckPositionVisibility(Occluder occluder, Vector3 losPosition) {
		OcclusionList theOcclusionList 	= FindClosestOcclusionNode(losPosition);
		return theOcclusionList.occlusionList[occluder.myArrayID];
	}
	
	internal void InitOccluders() {
		numEdgesInWorld 				= 0;
		// The index i becomes each occluder's myArrayID, which is the slot in every cell's
		// visibility flags.
		occluders 						= (Occluder[])FindObjectsOfType(typeof(Occluder));
		for(int i = 0; i < occluders.Length; i++) {
			occluders[i].Init(i);
			numEdgesInWorld 			+= occluders[i].GetEdgeCount();
		}
	}
	
	private Vector3[] CreateShapeVectorArray(Matrix4x4 matrix) {
		// Maps the four corners of a square of side scaleVal, lying in the local X and negative Y
		// directions, through the given matrix into world space.
		float scaleVal 					= 0.19999f;
		Vector3[] vertList 				= new Vector3[4];
		vertList[0] 					= new Vector3(0.0f,0.0f,0.0f);		
		vertList[0] 					= matrix.MultiplyPoint(vertList[0]);
		
		vertList[1]						= new Vector3(0.0f, -scaleVal, 0.0f);		
		vertList[1] 					= matrix.MultiplyPoint(vertList[1]);
				
		vertList[2] 					= new Vector3(scaleVal, -scaleVal, 0.0f);		
		vertList[2] 					= matrix.MultiplyPoint(vertList[2]);
				
		vertList[3] 					= new Vector3(scaleVal, 0.0f, 0.0f);		
		vertList[3] 					= matrix.MultiplyPoint(vertList[3]);
		
		return vertList;
	}
}
