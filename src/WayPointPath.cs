/*
 * Collects the WayPoint components of this object's descendants, ordered by name, into
 * waypointNodes. In the editor it draws a numbered icon at each and a closed loop of lines through
 * them; at runtime Init sets up each waypoint's free bounce directions using the configured
 * minimum distance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class WayPointPath : ObjectBase
{
	
	public Colors gizmosColor = Colors.Blue;
	public float minDistanceOfWaypointBounce = 1f;
	public Colors gizmoColor;
	public defaultDirection defaultPathDirection = defaultDirection.UP;
	
	[System.NonSerialized] public WayPoint[] waypointNodes;
	
	void OnDrawGizmos()
	{
		Transform[] childTransforms = SortTransforms();
		
		waypointNodes = new WayPoint[childTransforms.Length];
		
		int counter = 0;
		int matCounter = 0;
		foreach (Transform childTransform in childTransforms)
		{
			Gizmos.DrawIcon(childTransform.position, "icon_" + counter + ".png");
			waypointNodes[matCounter] = childTransform.GetComponent<WayPoint>();
			counter++;
			matCounter++;
			// Icons stop at icon_20, so with 25 nodes the last five all reuse it.
			if (counter > 20)
			{
				counter = 20;	
			}
		}
		
		Gizmos.color = GetColor(gizmosColor);
		
		//draw main path
		for (int i = 0; i < waypointNodes.Length - 1; i++)
		{
			Gizmos.DrawLine(waypointNodes[i].transform.position, waypointNodes[i+1].transform.position);
		}
		//draw last path
		Gizmos.DrawLine(waypointNodes[waypointNodes.Length-1].transform.position, waypointNodes[0].transform.position);

		
	}
	
	internal void Init()
	{
		//init the waypoints for their bounce directions
		Transform[] childTransforms = SortTransforms();
		waypointNodes = new WayPoint[childTransforms.Length];
		
		int matCounter = 0;
		foreach (Transform childTransform in childTransforms)
		{
			waypointNodes[matCounter] = childTransform.GetComponent<WayPoint>();
			waypointNodes[matCounter].Init(minDistanceOfWaypointBounce);
			matCounter++;
		}
	}
	
	Transform[] SortTransforms()
	{
		//get all the transforms which are the waypoints, sort them by name and build the array
		List<Component> childTransforms;
		// GetComponentsInChildren includes this object's own transform, hence the removal below.
		childTransforms = new List<Component> (GetComponentsInChildren(typeof(Transform)));
		List<Transform> sortedList = childTransforms.ConvertAll(c => (Transform) c);
		
		//remove self from list
		sortedList.Remove(transform);
		
		//sort by name
		sortedList.Sort((a,b) => a.name.CompareTo(b.name));
		

		// Names compare as strings, so a child named 10 sorts before one named 2.
		return sortedList.ToArray();	
	}

}
