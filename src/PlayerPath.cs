/*
 * Builds a flat ribbon mesh along the player's walk path. UpdatePath is called with the path and
 * the player's progress along it. While the mouse is held and the path has two or more points, it
 * shows the renderer, eases the stored path halfway toward the new one and redraws. After release
 * it shrinks the width to zero over about 0.2 s, then hides the renderer and clears the path.
 * DrawConnectingMesh turns each segment up to pathPosition into a quad, closes or trims the joins
 * between neighbouring quads, and sets the texture V by distance along the path.
 */
using UnityEngine;

public class PlayerPath : ObjectBase
{
	float pathWidth;
	float variablePathWidth;
	int[] defaultFaceList;
	Mesh lineMesh;
	float pathHeight = 0.1f; //how thick the path is
	int pathPosition;
	Vector3 [] currentPath;
	bool isActive;
	//use these to smoothly turn the path on and off
	float lerpPathSizeTime;
	float lerpPathSizeSpeed;
	float lerpOffTime;
	float lerpOffSpeed;
	float positionAlongPath;

	internal void Init ()
	{
		// Two triangles per quad, using its four vertices in the order 0-1-2 and 2-3-0.
		defaultFaceList  = new int[6] { 0, 1, 2, 2, 3, 0, };
		lineMesh = new Mesh ();
		GetComponent <MeshFilter> ().sharedMesh = lineMesh;

		pathWidth = 0.13f;
		currentPath = new Vector3 [0];
		isActive = false;
		lerpPathSizeTime = 1f;
		// lerpPathSizeTime climbs from 0 to 1 at 1/0.3 per second, so the widening pulse settles
		// in 0.3 s.
		lerpPathSizeSpeed = 1 / 0.3f;
		lerpOffSpeed = 5;
		lerpOffTime = 0;
	}


	internal void UpdatePath (bool mouseDown, bool movedMouse, Vector3 []  thePath, int pathPosition, Vector3 playerPosition, Vector3 direction)
	{
		this.pathPosition = pathPosition;
		if (lerpPathSizeTime < 1f) {
			lerpPathSizeTime += Time.deltaTime * lerpPathSizeSpeed;
		}
		// While lerpPathSizeTime is below 1 the ribbon is up to 0.07 wider than pathWidth; at 0.5
		// it is 0.165 wide.
		variablePathWidth = Mathf.Lerp (pathWidth + 0.07f, pathWidth, lerpPathSizeTime);
		//reset the time when it is not active
		if (!isActive) {
			lerpPathSizeTime = 0f;
		}

		if (isActive && currentPath.Length != thePath.Length) {
			lerpPathSizeTime = 0f;
		}

		// The first frame of a press copies the path, so later morphing starts from a line of the
		// same length.
		if (mouseDown && !isActive) {
			currentPath = new Vector3 [thePath.Length];
			thePath.CopyTo (currentPath, 0);
		}
		if (mouseDown && thePath.Length > 1) {
			lerpOffTime = 1f;
			// Each call closes half of the remaining gap; a point 1 unit off moves to 0.5 away,
			// then to 0.25 away.
			currentPath = CreateMorphLine (currentPath, thePath, 0.5f);
		}
		//only when the player lets go of the mouse OR there is only 1 node on the path
		if (!mouseDown || thePath.Length < 2) {
			//the path collapses when the player releases the mouse

			if (isActive) {
				if (lerpOffTime > 0) {
					lerpOffTime -= Time.deltaTime * lerpOffSpeed;
					variablePathWidth = Mathf.Lerp (0, pathWidth, lerpOffTime);
					if (thePath.Length > 1) {
						positionAlongPath = (thePath [pathPosition] - playerPosition).magnitude;
					}
					DrawConnectingMesh (currentPath);
				} else {
					lerpOffTime = 1f;
					renderer.enabled = false;
					currentPath = new Vector3[0];
					isActive = false;
					return;
				}
			} else {			
				return;
			}
		}
		//when the player has started walking
		if (thePath.Length > 1 && mouseDown) {
			if (!isActive) {
				renderer.enabled = true;
				isActive = true;
			}
			// This is the distance from the player to the point at pathPosition, and it trims the
			// last quad drawn.
			positionAlongPath = (thePath [pathPosition] - playerPosition).magnitude;
			DrawConnectingMesh (currentPath);
		}	
	}

	//draw a top down angled plane between each two points
	//ping pong the texture U all the way along
	private void DrawConnectingMesh (Vector3 []  positions)
	{
		Vector3 []aVer = new Vector3 [positions.Length * 4];
		int []triangles = new int [positions.Length * 6 + positions.Length * 4];
		Color [] colours = new Color [aVer.Length];
		for (int i = 0; i < colours.Length; i++) {
			colours [i] = new Color (1, 1, 1, 1);
		}
		Vector3 directionTemp;
		float distTemp;
		Vector3 normTemp;
		int curVerPos = 0;
		int curTriPos = 0;
		Vector2 [] UV = new Vector2 [positions.Length * 4];

		//first find the path length
		float pathLength = ReturnPathLength (positions);
		float sectionRunningLength = 0f;
		Edge winningEdge1 = new Edge (Vector3.zero, Vector3.zero);
		Edge winningEdge2 = new Edge (Vector3.zero, Vector3.zero);
		Edge tempEdge1 = new Edge (Vector3.zero, Vector3.zero);
		Edge tempEdge2 = new Edge (Vector3.zero, Vector3.zero);
		Vector3 intersectPosition = new Vector3 (0, pathHeight, 0);
		if (pathPosition >= positions.Length) {
			return;
		}
		// Only segments before pathPosition are built, and the last of these stops
		// positionAlongPath short of its end point.
		for (int i = 0; i < (pathPosition); i++) {
			directionTemp = positions [i + 1] - positions [i];
			distTemp = directionTemp.magnitude;
			//shorten the distance on the last section - from the player to the end
			if (i == pathPosition - 1) {
				distTemp -= positionAlongPath;
			}
			directionTemp.Normalize ();
			// Rotating the direction 90 degrees in the XZ plane gives the side offset; a direction
			// of (1,0,0) gives (0,0,1).
			normTemp = new Vector3 (-directionTemp.z, directionTemp.y, directionTemp.x);
			//vert 1
			aVer [curVerPos] = positions [i];
			aVer [curVerPos] += normTemp * variablePathWidth;
			aVer [curVerPos].y = pathHeight;
			//vert 2
			aVer [curVerPos + 1] = aVer [curVerPos];
			aVer [curVerPos + 1] += directionTemp * distTemp;
			aVer [curVerPos + 1].y = pathHeight;
			tempEdge2.SetEdgePosition (aVer [curVerPos], aVer [curVerPos + 1]);
			//vert 3
			aVer [curVerPos + 2] = aVer [curVerPos + 1];
			aVer [curVerPos + 2] -= normTemp * variablePathWidth * 2;
			aVer [curVerPos + 2].y = pathHeight;
			//vert 4
			aVer [curVerPos + 3] = aVer [curVerPos + 2];
			aVer [curVerPos + 3] -= directionTemp * distTemp;
			aVer [curVerPos + 3].y = pathHeight;
			tempEdge1.SetEdgePosition (aVer [curVerPos + 2], aVer [curVerPos + 3]);
			//make the triangles here - two triangles that make up the plane
			for (int j = 0; j < 6; j++) {
				triangles [j + curTriPos] = defaultFaceList [j] + curVerPos;
			}
			curTriPos += 6;

			// From the second quad on, the join with the previous quad is fixed. Start corners
			// within a squared distance of 0.05 of the previous end corners are welded. Otherwise,
			// side edges that cross are cut at their crossing point, and sides that don't cross
			// get a filler triangle.
			if (i > 0) {
				bool doneConverge = false;
				if ((aVer [curVerPos + 3] - aVer [curVerPos - 4 + 2]).sqrMagnitude < 0.05f) {
					if ((aVer [curVerPos] - aVer [curVerPos - 4 + 1]).sqrMagnitude < 0.05f) {
						aVer [curVerPos + 3] = aVer [curVerPos - 4 + 2];
						aVer [curVerPos] = aVer [curVerPos - 4 + 1];
						doneConverge = true;
					}
				}
				if (!doneConverge) {
					if (DoLinesIntersect (tempEdge1, winningEdge1, ref intersectPosition)) {
						aVer [curVerPos + 3] = intersectPosition;
						aVer [curVerPos - 4 + 2] = intersectPosition;
					} else {
						triangles [curTriPos] = curVerPos + 3;
						triangles [curTriPos + 1] = curVerPos - 4 + 2;
						triangles [curTriPos + 2] = curVerPos;
						curTriPos += 3;
					}
					if (DoLinesIntersect (tempEdge2, winningEdge2, ref intersectPosition)) {
						aVer [curVerPos] = intersectPosition;
						aVer [curVerPos - 4 + 1] = intersectPosition;
					} else {// make the triangle tag on (to make in aerodynamic) - back
						triangles [curTriPos + 2] = curVerPos;
						triangles [curTriPos + 1] = curVerPos - 4 + 1;
						triangles [curTriPos] = curVerPos + 3;
						curTriPos += 3;
					}
				}
			}

			//make the UVS here based on path length positions
			float uvStart = 0f;
			if (sectionRunningLength > 0) {
				uvStart = sectionRunningLength / pathLength;
			}
			UV [curVerPos] = new Vector2 (0f, uvStart);
			UV [curVerPos + 3] = new Vector2 (1f, uvStart);
			sectionRunningLength += distTemp;
			uvStart = sectionRunningLength / pathLength;
			UV [curVerPos + 2] = new Vector2 (1f, uvStart);
			UV [curVerPos + 1] = new Vector2 (0f, uvStart);

			curVerPos += 4;
			//set these two edges as winning ones
			winningEdge1.SetEdgePosition (tempEdge1);
			winningEdge2.SetEdgePosition (tempEdge2);
		}
		// The triangle buffer is sized for the most triangles possible, so only the curTriPos
		// entries written are passed to the mesh.
		int[] usedTriangles = new int[curTriPos];
		System.Array.Copy (triangles, 0, usedTriangles, 0, curTriPos);
		lineMesh.Clear ();
		lineMesh.vertices = aVer;
		lineMesh.triangles = usedTriangles;
		lineMesh.uv = UV;
		lineMesh.colors = colours;
		lineMesh.RecalculateNormals ();
		lineMesh.RecalculateBounds ();
	}

	float ReturnPathLength (Vector3 [] thePath)
	{
		float returnFloat = 0f;
		for (int i = 0; i < thePath.Length - 1; i++) {
			returnFloat += (thePath [i] - thePath [i + 1]).magnitude;
		}
		return returnFloat;
	}

	public bool DoLinesIntersect (Edge edge1, Edge edge2, ref Vector3 ptIntersection)
	{
		// Parametric segment test in the XZ plane: ua and ub are the fractions along edge1 and
		// edge2, and both must lie between 0 and 1. Parallel edges give a zero denominator and no
		// crossing, and y of the result is left as passed in.
		float denominator = ((edge2.edgeEnd.z - edge2.edgeStart.z) * (edge1.edgeEnd.x - edge1.edgeStart.x)) - ((edge2.edgeEnd.x - edge2.edgeStart.x) * (edge1.edgeEnd.z - edge1.edgeStart.z));
		float numeratorA = ((edge2.edgeEnd.x - edge2.edgeStart.x) * (edge1.edgeStart.z - edge2.edgeStart.z)) - ((edge2.edgeEnd.z - edge2.edgeStart.z) * (edge1.edgeStart.x - edge2.edgeStart.x));
		float numeratorB = ((edge1.edgeEnd.x - edge1.edgeStart.x) * (edge1.edgeStart.z - edge2.edgeStart.z)) - ((edge1.edgeEnd.z - edge1.edgeStart.z) * (edge1.edgeStart.x - edge2.edgeStart.x));

		if (denominator == 0) {
			return false;
		}
		float ua = numeratorA / denominator;
		float ub = numeratorB / denominator;
		if (ua >= 0 && ua <= 1 && ub >= 0 && ub <= 1) {
			ptIntersection.x = edge1.edgeStart.x + ua * (edge1.edgeEnd.x - edge1.edgeStart.x);
			ptIntersection.z = edge1.edgeStart.z + ua * (edge1.edgeEnd.z - edge1.edgeStart.z);
			return true;
		}
		return false;
	}

	private Vector3[] CreateMorphLine (Vector3 []  line1, Vector3 []  line2, float lerpTime)
	{
		// Mismatched or empty lines return line2 itself, so the path snaps to the new shape
		// instead of easing.
		if (line1.Length != line2.Length) {
			return line2;
		}
		if (line1.Length == 0) {
			return line2;
		}
		if (line2.Length == 0) {
			return line2;
		}
		Vector3[] returnPath = new Vector3[ line1.Length];
		for (int i = 1; i < line1.Length - 1; i++) {
			returnPath [i] = Vector3.Lerp (line1 [i], line2 [i], lerpTime);
		}
		returnPath [0] = Vector3.Lerp (line1 [0], line2 [0], lerpTime);
		returnPath [returnPath.Length - 1] = Vector3.Lerp (line1 [line1.Length - 1], line2 [line2.Length - 1], lerpTime);
		return returnPath;
	}

	private void DebugLine (Vector3 [] theLine, Color theColor)
	{
		DebugLine (theLine, theColor, Vector3.zero);
	}

	/// <summary>
	/// Draws the line's segments and marks each point, shifted by lineOffset; null or empty lines
	/// draw nothing.
	/// </summary>
	private void DebugLine (Vector3 [] theLine, Color theColor, Vector3 lineOffset)
	{
		if (theLine == null) {
			return;
		}
		if (theLine.Length == 0) {
			return;
		}
		for (int i = 0; i < theLine.Length - 1; i++) {
			Debug.DrawLine (theLine [i] + lineOffset, theLine [i + 1] + lineOffset, theColor);
			DrawMark (theLine [i] + lineOffset, Color.yellow);
		}
		DrawMark (theLine [theLine.Length - 1] + lineOffset, Color.yellow);
	}

	//called by player script at various times. calls do not get sent to children script
	internal void Deactivate ()
	{
		// Hides the ribbon at once, without the shrink that UpdatePath plays after release.
		renderer.enabled = false;
		isActive = false;
	}

	internal void Activate ()
	{
		// Only clears isActive, so the next held-mouse UpdatePath call copies the path again and
		// re-enables the renderer.
		isActive = false;
	}
}
