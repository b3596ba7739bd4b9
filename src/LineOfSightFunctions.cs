/*
 * Lays out a 100 by 75 grid of points across the PathGrid renderer's bounds at height 0.1. Each
 * step is the size divided by count minus one, so both edges get points.
 */
using UnityEngine;

public class LineOfSightFunctions
{
	public static Vector3[,] CreateOcclusionList()
	{
		Int2 gridSize = GetGridSize();
		Bounds gridBounds  = GameObject.Find("PathGrid").renderer.bounds;
		Vector3[,] output = new Vector3[gridSize.x, gridSize.y];
		
		Vector3 currentPos = new Vector3(gridBounds.min.x, 0.1f, gridBounds.min.z);
		float dx = gridBounds.size.x/(gridSize.x - 1);
		float dz = gridBounds.size.z/(gridSize.y - 1);
		
		for(int x = 0; x < gridSize.x; x++)
		{
			for(int y = 0; y < gridSize.y; y++)
			{
				output[x,y] = currentPos;
				currentPos.z += dz;
			}
			currentPos.z = gridBounds.min.z;
			currentPos.x += dx;
		}

		
		return output;
	}

	public static Int2 GetGridSize()
	{
		return new Int2(100, 75);
	}
}
