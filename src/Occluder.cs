/*
 * Gives each blocking object a four-cornered outline in world space, built from its transform,
 * with one edge per side. Init takes the occluder's index in the control's array, optionally snaps
 * the transform to tenths, then derives the corners, the edge ring, two diagonals used for the
 * cheap view test, and a center point. Renderers read the edges through GetEdgeList and use the
 * other results to decide whether the occluder is in view.
 */
using UnityEngine;

public class Occluder : MonoBehaviour {
	Vector3[] 				vertList;
	Edge[] 					edgeList;
	public Edge 			boundsTest1;
	public Edge 			boundsTest2;
	
	public bool 			dontSnapToGrid							= false; // Used to check against difference between positions and rounded positions
	public bool 			ignoreInVisibilityCalculations			= false;
	
	public bool				alwaysIncludeOccluder					= false;// For the los optimisation
	
	internal bool 			deactivated;
	/// <summary>
	/// Index into each occlusion cell's visibility flags, assigned by the control.
	/// </summary>
	internal int 			myArrayID;
	
	internal Vector3		myCenter;
	
	public void SetVertList(Vector3[] newVertList) {
		vertList 				= newVertList;
		
		// Edges are rebuilt whenever the vertices change.
		CreateEdgeList();
	}
	
	public Vector3[] GetVertList() {
		return vertList;
	}
	
	public int GetEdgeCount() {
		return edgeList.Length;
	}
	
	public Edge[] GetEdgeList() {
		return edgeList;
	}
	
	private void CreateEdgeList() {
		// One edge per vertex, with the last edge closing the ring back to vertex 0, so four
		// corners give four edges.
		edgeList 				= new Edge[vertList.Length];
		
		for(int i = 0; i < vertList.Length - 1; i++) {
			edgeList[i]			= new Edge(vertList[i], vertList[i+1]);
			edgeList[i].SetEdgeDirection();
		}
		
		edgeList[edgeList.Length - 1]			= new Edge(vertList[vertList.Length - 1], vertList[0]);
		edgeList[edgeList.Length - 1].SetEdgeDirection();
	}
	
	public void DebugEdgeList() {
		// Edges cycle through the four colours in order.
		Color[] colors 			= new Color[4]{Color.red, Color.green, Color.yellow, Color.blue};
		int counter 			= 0;
		
		foreach(Edge theEdge in edgeList) {
			Debug.DrawLine(theEdge.edgeStart, theEdge.edgeEnd, colors[counter]);
			counter++;
			if (counter == 4) {
				counter = 0;
			}
		}
	}
	
	public void Init(int myID) {
		myArrayID					= myID;
			
		if (!dontSnapToGrid) {
			// Snapping changes the actual transform, so the object moves in the scene as well.
			transform.position 					= RoundToDecimals(transform.position);
			transform.eulerAngles 				= RoundToDecimals(transform.eulerAngles);
			transform.localScale 				= RoundToDecimals(transform.localScale);
		}
		
		Matrix4x4 objectTransform				= transform.localToWorldMatrix;
		Vector3[] thePoints 					= CreateShapeVectorArray(objectTransform);
		SetVertList(thePoints);
		// The two diagonals join opposite corners 0–2 and 1–3.
		boundsTest1 							= new Edge(thePoints[0], thePoints[2]);
		boundsTest2 							= new Edge(thePoints[1], thePoints[3]);
		
		// The center comes from the collider's bounds, not from the computed corners.
		myCenter								= collider.bounds.center;
	}
	
	private Vector3 RoundToDecimals(Vector3 theVector) {
		// Rounds to one decimal; for example 1.234 becomes 12.34, then 12, then 1.2.
		theVector.x = Mathf.Round(theVector.x * 10) / 10;
		theVector.y = Mathf.Round(theVector.y * 10) / 10;
		theVector.z = Mathf.Round(theVector.z * 10) / 10;
		return theVector;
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
