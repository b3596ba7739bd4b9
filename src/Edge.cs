using UnityEngine;

/// <summary>
/// An occluder edge. edgeSegments holds the start, the end and then any split points, and
/// edgeSegmentsLength counts the used slots.
/// </summary>
public class Edge 
{
	public Vector3 edgeStart;
	public Vector3 edgeEnd;
	public Vector3[] edgeSegments;
	public Edge[] edgeSegmentsParentEdge;
	public int edgeSegmentsLength;
	public Polygon myProjectionPolygon;
	public Vector3 edgeDirection;
	public Vector3 edgeNormal; //edge normal when flipped to the xz plane - not normalized!
	
	public Edge parentEdge;
	
	public Edge(Vector3 edgeStart, Vector3 edgeEnd)
	{
		this.edgeStart = edgeStart;
		this.edgeEnd = edgeEnd;
		edgeSegments = new Vector3[0];
		edgeSegmentsParentEdge = new Edge[0];
		edgeSegmentsLength = 0;
		// A new edge is its own parent until it is reassigned.
		parentEdge = this;
	}
	
	public void InitEdgeSegments(int length)
	{
		// There are two slots for the endpoints plus room for length inserted points.
		edgeSegments = new Vector3[length+2];
		edgeSegments[0] = edgeStart;
		edgeSegments[1] = edgeEnd;
		edgeSegmentsLength = 2;
		
		edgeSegmentsParentEdge = new Edge[length+2];
		edgeSegmentsParentEdge[0] = this;
		edgeSegmentsParentEdge[1] = this;
	}
	
	//Sorts the edge segments from closest to edgeStart to furthest from edgeStart
	public void SortEdgeSegments(Transform viewPoint)
	{
		//Make a copy of edgeSegments in a list for the array sort to work on
		Vector3[] tempArray = new Vector3[edgeSegmentsLength];
		// Only the used slots are copied. After sorting, edgeSegments has no spare capacity, and
		// edgeSegmentsParentEdge keeps its old order.
		System.Array.Copy(edgeSegments, 0, tempArray, 0, edgeSegmentsLength);
		
		System.Array.Sort(tempArray, CompareVectorToOrigin);
		
		edgeSegments = tempArray;
	}
	
	//Actual comparison function (used above rather than lambda for legacy C# support)
	int CompareVectorToOrigin(Vector3 x, Vector3 y)
	{
		float xDist = (x - edgeStart).sqrMagnitude;
		float yDist = (y - edgeStart).sqrMagnitude;
		if(xDist < yDist)
		{
			return -1;
		}
		return 1;
	}
	
	public void SetEdgePosition(Edge edge)
	{
		edgeStart = edge.edgeStart;
		edgeEnd = edge.edgeEnd;
	}
	public void SetEdgePosition(Vector3 start, Vector3 end)
	{
		edgeStart = start;
		edgeEnd = end;
	}
	
	public void SetEdgeDirection()
	{
		edgeDirection = edgeEnd - edgeStart;
		// For example, a direction of (1,0,0) gives (0,0,-1). The y part is dropped, and the
		// length matches the direction's xz length.
		edgeNormal = new Vector3(edgeDirection.z, 0, -edgeDirection.x);
	}
}
