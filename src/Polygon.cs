/*
 * Holds a shape's vertices plus two side-edge slots, used for shadow quads and the view triangle.
 */
using UnityEngine;

public class Polygon {
	public Vector3[] vertList;
	public Edge[] projectedEdges;
	
	public Polygon(int vertCount) {
		vertList 		= new Vector3[vertCount];
		projectedEdges	= new Edge[2];
	}
	
	public Polygon(Vector3[] vertList) {
		this.vertList	= vertList;
		projectedEdges	= new Edge[2];
	}
	
	public void SetVertPositions(Vector3[] vertList) {
		// Stores the caller's array itself, replacing the old one.
		this.vertList	= vertList;
	}
}
