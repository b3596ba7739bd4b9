/*
 * Holds one flag per occluder; CreateListOn replaces it with all flags true.
 */
using UnityEngine;

public class OcclusionList 
{
	internal bool[] occlusionList;
	
	internal void CreateListOn(int numOccluders)
	{
		occlusionList = new bool[numOccluders];
		for(int i = 0; i < numOccluders; i++)
		{
			occlusionList[i] = true;
		}
	}
}
