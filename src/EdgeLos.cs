/*
 * Holds one straight edge in the XZ plane plus a growable list of points found along it, each
 * paired with the edge that produced it. InitEdgeSegments seeds the list with the two endpoints,
 * callers append further points after them, and SortEdgeSegments orders the points by distance
 * from edgeStart. SetEdgeDirection derives the direction and a flat perpendicular normal from the
 * current endpoints, so it must be called again after the endpoints move.
 */
using UnityEngine;

public class EdgeLos {
	public Vector3 edgeStart;
	public Vector3 edgeEnd;
	public Vector3[] edgeSegments;
	/// <summary>
	/// Kept index-aligned with edgeSegments: entry i names the edge that produced point i.
	/// </summary>
	public EdgeLos[] edgeSegmentsParentEdge;
	/// <summary>
	/// Count of valid entries in edgeSegments; the arrays can be longer than this.
	/// </summary>
	public int edgeSegmentsLength;
	public Vector3 edgeDirection;
	public Vector3 edgeNormal;
	
	public EdgeLos parentEdge;
	
	public EdgeLos(Vector3 edgeStart, Vector3 edgeEnd) {
		this.edgeStart = edgeStart;
		this.edgeEnd = edgeEnd;
		edgeSegments = new Vector3[0];
		edgeSegmentsParentEdge = new EdgeLos[0];
		edgeSegmentsLength = 0;
		// An edge starts as its own parent.
		parentEdge = this;
	}
	
	public void InitEdgeSegments(int length) {
		// Two extra slots hold the endpoints, so length is the number of extra points the caller
		// may append.
		edgeSegments = new Vector3[length + 2];
		edgeSegments[0] = edgeStart;
		edgeSegments[1] = edgeEnd;
		edgeSegmentsLength = 2;
		
		edgeSegmentsParentEdge = new EdgeLos[length + 2];
		edgeSegmentsParentEdge[0] = this;
		edgeSegmentsParentEdge[1] = this;
	}
	
	public void SortEdgeSegments(Transform viewPoint) {
		// Only the first edgeSegmentsLength entries are copied, so the arrays come back trimmed to
		// the valid count.
		Vector3[] tmp = new Vector3[edgeSegmentsLength];
		System.Array.Copy(edgeSegments, 0, tmp, 0, edgeSegmentsLength);
		EdgeLos[] tmpParents = new EdgeLos[edgeSegmentsLength];
		System.Array.Copy(edgeSegmentsParentEdge, 0, tmpParents, 0, edgeSegmentsLength);
		// Array.Sort with a keys array and an items array reorders both together, so each point
		// keeps its parent edge.
		System.Array.Sort(tmp, tmpParents, System.Collections.Generic.Comparer<Vector3>.Create(CompareVectorToOrigin));
		edgeSegments = tmp;
		edgeSegmentsParentEdge = tmpParents;
	}
	
	private int CompareVectorToOrigin(Vector3 x, Vector3 y) {
		float dist1 = (x - edgeStart).sqrMagnitude;
		float dist2 = (y - edgeStart).sqrMagnitude;
		
		if (dist1 < dist2) {
			return -1;
		}
		
		return 1;
	}
	
	public void SetEdgePosition(EdgeLos edge) {
		edgeStart = edge.edgeStart;
		edgeEnd = edge.edgeEnd;
	}
	
	public void SetEdgePosition(Vector3 start, Vector3 end) {
		edgeStart = start;
		edgeEnd = end;
	}
	
	public void SetEdgeDirection() {
		edgeDirection = edgeEnd - edgeStart;
		// For example, a direction of (1,0,0) gives a normal of (0,0,-1).
		edgeNormal = new Vector3(edgeDirection.z, 0, -edgeDirection.x); //Normal is perpendicular - swap coordinates and invert one.
	}
}
