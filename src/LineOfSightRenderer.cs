/*
 * Draws a flat mesh showing what can be seen from this object's position inside a forward-facing
 * view wedge. On a throttled LateUpdate it builds the view triangle, picks the occluders in view,
 * reduces each to one silhouette edge facing away from the viewer, and casts a far-reaching shadow
 * quad behind each silhouette edge. It then cuts each silhouette edge where other shadow sides
 * cross it, discards the pieces that fall outside the wedge or inside another shadow, and turns
 * each remaining piece into a triangle fanned from the viewer. Buffers are allocated once in Init,
 * so Init must run before the first LateUpdate does any work.
 */
using UnityEngine;

public class LineOfSightRenderer : ObjectBase {

	//Info on each renderer
	private Polygon 					viewShape;
	public Vector3 						testPosition;
	
	//References
	private Occluder[] 					occluders;
	
	//Stats
	private Edge[] 						workingEdgeList;
	private int 						workingEdgeLength;
	
	private Vector3[]					workingVertList;
	private int 						workingVertListLength;
	
	private Occluder[] 					workingOccluders;
	private int							workingOccludersLength;
	
	/// <summary>
	/// Both are only declared here.
	/// </summary>
	private int 						visibilityPolygonLength;
	private Vector3[] 					visibilityPolygon;
		
	/// <summary>
	/// Slots 0 and 1 hold the two side rays of the view triangle, and slots from 2 on hold two
	/// shadow sides per working edge.
	/// </summary>
	private Edge[] 						projectedEdges;
	
	private Polygon[] 					finalPolyList;
	private Polygon[]					shadowList;
	
	private Mesh 						myMesh;
	
	private bool 						isActive;
	
	Vector3[] 							vertList;
	int[] 								faceList;
	
	Edge 								testEdge1;
	Edge 								testEdge2;
	Edge[] 								edgesThatOcclude;
	
	/// <summary>
	/// Half-angle in degrees, so 30 gives a 60-degree wedge.
	/// </summary>
	internal float 						viewAngle							= 30;
	
	private Edge[] 						theEdgeList;
	
	/// <summary>
	/// Counts down each frame; a rebuild happens when it reaches zero.
	/// </summary>
	private int 						updateCounter						= 0;
	private bool 						doUpdate							= false;
	/// <summary>
	/// Rotation from the previous frame, used to force a rebuild when the object turns.
	/// </summary>
	private Quaternion  				rotation0;
	
	//fade on
	internal float 						opacity;
	private bool fadeOn 												= false; 
	private bool fadeOn0												= false; 
	private	float fadeOnSpeed;
	
	LineOfSightControl lineOfSightControl;
	
	int updateDelay;
	/// <summary>
	/// When true, occluders are pre-filtered by the control's per-cell visibility flags.
	/// </summary>
	bool useOptimisation													= false;
	
	void OnDrawGizmos() {
	}
		
	void Awake() {		
		opacity			= 1.0f;
		fadeOn			= false;
		fadeOnSpeed		= 2.0f;
		
		updateDelay = 2;
		useOptimisation = false; //false for optimisation off, true for on
		
		// In the editor, quality levels 0 and 1 rebuild every other frame with the filter on,
		// level 2 rebuilds every other frame with it off, and any other level rebuilds every frame
		// with it off. Outside the editor the delay stays 2 and the filter is on.
		if (IsEditor()) {
			updateDelay = 1;
			
			if (QualitySettings.GetQualityLevel() == 0) {
				updateDelay = 2;
				useOptimisation = true;
			}
			
			if (QualitySettings.GetQualityLevel() == 1) {
				updateDelay = 2;
				useOptimisation = true;
			}
			
			if (QualitySettings.GetQualityLevel() == 2) {
				updateDelay = 2;
			}
			
		} else {
			useOptimisation = true;
		}
	}
	
	public void Init(Occluder[] occluderList, int numEdgesInWorld, LineOfSightControl control) {
		lineOfSightControl				= control;
		
		occluders 						= occluderList;
		
		myMesh 							= new Mesh();
		GetComponent<MeshFilter>().mesh = myMesh;
		
		isActive	 					= true;
		
		//Init edge lists
		workingEdgeList 				= new Edge[numEdgesInWorld/2]; //Num edges in view
		for(int i = 0; i < workingEdgeList.Length; i++) {
			workingEdgeList[i] 			= new Edge(Vector3.zero, Vector3.zero);
		}
		
		projectedEdges					= new Edge[workingEdgeList.Length * 2 + 2];
		for(int i = 0; i < projectedEdges.Length; i++) {
			projectedEdges[i]			= new Edge(Vector3.zero, Vector3.zero);
		}
		
		// One shadow quad and one output triangle slot per working edge.
		shadowList						= new Polygon[workingEdgeList.Length];
		for(int i = 0; i < shadowList.Length; i++) {
			shadowList[i] 				= new Polygon(4);
		}
		
		finalPolyList					= new Polygon[workingEdgeList.Length];
		for(int i = 0; i < finalPolyList.Length; i++) {
			finalPolyList[i] 			= new Polygon(4);
		}
			
		testEdge1 						= new Edge(Vector3.zero, Vector3.zero);
		testEdge2 						= new Edge(Vector3.zero, Vector3.zero);
		
		workingOccluders 				= new Occluder[occluders.Length];
	
		// Holds up to two away-facing edges of one occluder; GetEdgesInView stops collecting at
		// two.
		edgesThatOcclude				= new Edge[4];
		theEdgeList						= new Edge[4];
		
		//Update counter to minimize number of updates.
		updateCounter 					= 1;
		doUpdate						= false;
	}
	
	internal void FadeOn() {
		// At a fadeOnSpeed of 2 per second the opacity goes from 0 to 1 in half a second.
		opacity =  0.0f;
		fadeOn = true;
		fadeOn0 = false;
		isActive = true;
	}
	
	void LateUpdate () {
		if (isActive) {
			if(fadeOn) {
				opacity += Time.deltaTime * fadeOnSpeed;
				if (opacity >= 1) {
					opacity = 1;
					fadeOn = false;
				}
			}
			
			doUpdate = false;
			// With updateDelay 2 the counter runs 1→0 (rebuild, reset to 2), 2→1 (skip), 1→0
			// (rebuild), so every other frame rebuilds.
			updateCounter--;
			if (updateCounter == 0) {
				doUpdate = true;
				updateCounter = updateDelay;
			}
			
			if (!doUpdate) {
				// A turn of more than 0.1 degrees since the last frame forces a rebuild even on a
				// skipped frame.
				if (Quaternion.Angle(transform.rotation, rotation0) > 0.1f) {
					doUpdate = true;	
				}
			}
			
			if (doUpdate) {
				testPosition = transform.position;
				// The visibility work is done on the ground plane.
				testPosition.y = 0;

				// These four calls depend on each other in this order: the view triangle is used
				// to pick occluders, the picked occluders supply the edges, and the edges feed the
				// mesh.
				CreateViewShape();
				GetOccludersInView();
				GetEdgesInView();
				CreatePolygonList();
			}
			
			rotation0 = transform.rotation;
			
			// The fadeOn0 guard enables the renderer only once per FadeOn call.
			if (fadeOn && !fadeOn0) {
				fadeOn0 = true;
				SetState(true);
			}
		}
	}
	
	private void GetEdgesInView() {
		// Resets the count that GetOccludersInView had summed, since at most one entry per
		// occluder is written here.
		workingEdgeLength 							= 0;
	
		for(int o = 0; o < workingOccludersLength; o++) {
			Occluder theOccluder 					= workingOccluders[o];
			theEdgeList 							= theOccluder.GetEdgeList();

			int edgesThatOccludeLength 				= 0;
			
			for(int i = 0; i < theEdgeList.Length; i++) {
				Edge thisEdge 						= theEdgeList[i];
				
				// Only edges facing away from the viewer are collected, stopping at two per
				// occluder.
				if (DoesEdgeCastShadow(thisEdge, testPosition)) {
					edgesThatOcclude[edgesThatOccludeLength] = thisEdge;
					edgesThatOccludeLength++;
					if (edgesThatOccludeLength >= 2) {
						break;
					}
				}
			}
			
			if (edgesThatOccludeLength > 0) {
				workingEdgeList[workingEdgeLength].SetEdgePosition(edgesThatOcclude[0]);
				// Two away-facing edges are merged into one silhouette edge. Any endpoint that
				// appears twice is their shared corner and is dropped. For example, edges A→B and
				// B→C leave A and C, which become the new start and end.
				if (edgesThatOccludeLength == 2) {
					Vector3[] vertList 					= new Vector3[edgesThatOccludeLength * 2];
					int counter = 0;
					for(int i = 0; i < edgesThatOccludeLength; i++) {
						vertList[counter] 				= edgesThatOcclude[i].edgeStart;
						counter++;
						vertList[counter] 				= edgesThatOcclude[i].edgeEnd;
						counter++;
					}
					
					Vector3[] awayVerts 				= new Vector3[edgesThatOccludeLength * 2];
					int counter2 						= 0;
					for(int i = 0; i < counter; i++) {
						Vector3 vertex 					= vertList[i];
						
						bool isMax 						= true;
						for(int o2 = 0; o2 < vertList.Length; o2++) {
							if (o2 != i) {
								if (VertsEqualFast(vertex, vertList[o2])) {
									isMax = false;
								}
							}
						}
						
						if (isMax) {
							awayVerts[counter2] 		= vertex;
							counter2++;
						}
					}
					
					workingEdgeList[workingEdgeLength].SetEdgePosition(awayVerts[0], awayVerts[1]);
				}
				
				workingEdgeLength++;
			}
		}
	}
	
	void DrawEdge(Edge theEdge, Color color) {
		Debug.DrawLine(theEdge.edgeStart, theEdge.edgeEnd, color);
	}
	
	private void CreatePolygonList() {
		int counter = 0;

		projectedEdges[0].SetEdgePosition(viewShape.vertList[0], viewShape.vertList[1]);
		viewShape.projectedEdges[0] = projectedEdges[0];
		
		projectedEdges[1].SetEdgePosition(viewShape.vertList[0], viewShape.vertList[2]);
		viewShape.projectedEdges[1] = projectedEdges[1];
		
		int counter2 = 2;
		for(int i = 0; i < workingEdgeLength; i++) {
			Edge theEdge = workingEdgeList[i];
			// counter and i advance together, so shadow quad i belongs to working edge i.
			Polygon poly = shadowList[counter];

			poly.vertList[0] = theEdge.edgeStart;
			// The quad runs from the edge out to both endpoints pushed 160 times their distance
			// further from the viewer.
			poly.vertList[1] = ProjectPoint(theEdge.edgeStart, testPosition, 160);
			poly.vertList[2] = ProjectPoint(theEdge.edgeEnd, testPosition, 160);
			poly.vertList[3] = theEdge.edgeEnd;
			
			projectedEdges[counter2].SetEdgePosition(poly.vertList[0], poly.vertList[1]);
			poly.projectedEdges[0] = projectedEdges[counter2];
			// Tagging both shadow sides with the casting edge lets the next loop skip an edge's
			// own shadow sides.
			poly.projectedEdges[0].parentEdge = theEdge;
			counter2++;
			
			projectedEdges[counter2].SetEdgePosition(poly.vertList[3], poly.vertList[2]);
			poly.projectedEdges[1] = projectedEdges[counter2];
			poly.projectedEdges[1].parentEdge = theEdge;
			counter2++;
			
			theEdge.myProjectionPolygon = poly;
			shadowList[counter] = poly;
			counter++;
		}
		
		//Find sightray intersections with objects and projected shadow objects
		Vector3 ptIntersection	= Vector3.zero;
		for(int i = 0; i < workingEdgeLength; i++) {
			Edge theEdge 		= workingEdgeList[i];
			// counter2 is the number of projected edges in use, which is the most crossings this
			// edge can collect.
			theEdge.InitEdgeSegments(counter2); //Make sure we are exposing enough room for this

			for(int o = 0; o < counter2; o++) {
				
				if (projectedEdges[o].parentEdge != theEdge) {
					// Every crossing with another shadow side or either view ray is appended after
					// the endpoints, together with the projected edge it came from.
					if (DoLinesIntersect(theEdge, projectedEdges[o], ref ptIntersection)) {
						theEdge.edgeSegments[theEdge.edgeSegmentsLength] 					= ptIntersection;
						theEdge.edgeSegmentsParentEdge[theEdge.edgeSegmentsLength]			= projectedEdges[o];
						theEdge.edgeSegmentsLength++;
					}
				}
			}
		}
		
		int finalEdgeLength 							= 0;
		for(int i = 0; i < workingEdgeLength; i++) {
			Edge theEdge 								= workingEdgeList[i];
			int thisPointLength 						= 0;
			Vector3[] thisPointList						= new Vector3[theEdge.edgeSegmentsLength];
			for(int o = 0; o < theEdge.edgeSegmentsLength; o++) {
				bool eraseThisPoint						= false;
				
				//OVERALL CHECK
				if (theEdge.edgeSegmentsParentEdge[o] != projectedEdges[0] && theEdge.edgeSegmentsParentEdge[o] != projectedEdges[1]) {
					if (!pointInPolygon(viewShape, theEdge.edgeSegments[o])) {
						eraseThisPoint					= true;
					}
				}
				
				if (!eraseThisPoint) {
					for(int j = 0; j < counter; j++) {
						//Erase verts on the start and end of the line
						if (VertsEqualFast(theEdge.edgeSegments[o], shadowList[j].vertList[0])) {
							continue;
						}
						if (VertsEqualFast(theEdge.edgeSegments[o], shadowList[j].vertList[3])) {
							continue;
						}
						
						//Erase verts in the cast shadow
						if (theEdge.myProjectionPolygon == shadowList[j]) {
							continue;
						}
						
						//Erase verts that are on the start and end of the line
						if (theEdge.edgeSegmentsParentEdge[o] == shadowList[j].projectedEdges[0]) {
							continue;
						}
						
						//Erase verts that are on the start and end of the line
						if (theEdge.edgeSegmentsParentEdge[o] == shadowList[j].projectedEdges[1]) {
							continue;
						}
						
						// Any other shadow quad that contains the point hides it.
						if (pointInPolygon(shadowList[j], theEdge.edgeSegments[o])) {
							//It's in a poly that's not its own cast shadow
							eraseThisPoint				= true;
							break;
						}
					}
				}

				
				if (!eraseThisPoint) {
					thisPointList[thisPointLength] 		= theEdge.edgeSegments[o];
					thisPointLength++;
					finalEdgeLength++;
				}
			}
			// The edge's point list is replaced by the survivors, so its endpoints may be gone as
			// well.
			theEdge.edgeSegments						= thisPointList;
			theEdge.edgeSegmentsLength					= thisPointLength;
		}
		
		// Undoing the object's yaw and subtracting its position turns world points into mesh-local
		// points, so the mesh stays put as the transform moves. The 0.1 drop puts the mesh
		// slightly below the object.
		Quaternion rotate1 								= Quaternion.Euler(0, -transform.eulerAngles.y, 0);
		Vector3 thePos 									= transform.position - new Vector3(0,0.1f,0);
		
		int polyCounter 								= 0;
		for(int i = 0; i < workingEdgeLength; i++) {
			Edge theEdge 								= workingEdgeList[i];

			if (theEdge.edgeSegmentsLength == 2) {
				// An edge with exactly two surviving points becomes one triangle fanned from the
				// viewer.
				finalPolyList[polyCounter].SetVertPositions(new Vector3[]{rotate1 * (testPosition - thePos), rotate1 * (theEdge.edgeSegments[0] - thePos), rotate1 * (theEdge.edgeSegments[1] - thePos)});
				polyCounter++;
			} else {
				
				// Otherwise points are sorted by distance from the edge start and paired as (0,1),
				// (2,3) and so on; with an odd count the last point is left without a pair.
				theEdge.SortEdgeSegments(transform);

				for(int o = 0; o < theEdge.edgeSegmentsLength - 1; o+=2) {				
					finalPolyList[polyCounter].SetVertPositions(new Vector3[]{rotate1 * (testPosition - thePos), rotate1 * (theEdge.edgeSegments[o] - thePos), rotate1 * (theEdge.edgeSegments[o + 1] - thePos)});
					polyCounter++;
				}
			}
		}
		
		Vector3[] vertList 	= new Vector3[polyCounter * 3];
		int[] faceList 		= new int[polyCounter * 6];
		
		int thisVertCounter = 0;
		int thisIndCounter = 0;
		for(int i = 0; i < polyCounter; i++) {
			Polygon poly = finalPolyList[i];
			System.Array.Copy(poly.vertList, 0, vertList, thisVertCounter, poly.vertList.Length);
			// Each triangle is listed in both windings, so it is drawn from either side when back
			// faces are culled.
			int[] theList 	= new int[]{thisVertCounter, thisVertCounter + 1, thisVertCounter + 2, thisVertCounter + 2, thisVertCounter + 1, thisVertCounter};
			System.Array.Copy(theList, 0, faceList, thisIndCounter, 6);
			thisVertCounter += 3;
			thisIndCounter += 6;
		}
				
		Vector2[] uvList 	= new Vector2[vertList.Length];
		for(int i = 0; i < uvList.Length; i++) {
			// Every vertex carries the current opacity in u.
			uvList[i] 		= new Vector2(opacity, 0.0f);
		}

		myMesh.Clear();
		myMesh.vertices 	= vertList;
		myMesh.triangles 	= faceList;
		myMesh.uv 			= uvList;
		myMesh.RecalculateNormals();
		myMesh.RecalculateBounds();
	}
	
	public void DebugPrint(string text) {
		print(text);
	}
	
	private bool CompareVertDirection(Vector3 point, Edge theEdge) {
		Vector3 dir1 = testPosition - point;
		dir1.Normalize();

		Vector3 dir2 = testPosition - theEdge.edgeStart;
		dir2.Normalize();
		
		return true;
	}
	
	private void DebugWorkingEdgeList() {
		for(int i = 0; i < workingEdgeLength; i++) {
			Debug.DrawLine(workingEdgeList[i].edgeStart, workingEdgeList[i].edgeEnd, Color.red);
		}
	}
	
	private void GetOccludersInView() {
		workingOccludersLength = 0;
		
		workingEdgeLength = 0;
		
		// The occlusion cell is chosen by this renderer's position.
		OcclusionList theOcclusionList = lineOfSightControl.FindClosestOcclusionNode(transform.position);
		
		for(int i = 0; i < occluders.Length; i++) {
			Occluder theOccluder 		= occluders[i];
			
			if (useOptimisation) {
				if (!theOccluder.alwaysIncludeOccluder) {
					if (!theOcclusionList.occlusionList[theOccluder.myArrayID]) {
						continue;
					}
				}
			
			}
			
			if (theOccluder.deactivated) {
				continue;
			}
			
			bool occluderInView 		= false;
			// An occluder counts as in view if its center lies in the view triangle, or if either
			// side ray crosses either of its two corner-to-corner diagonals.
			if (pointInPolygon(viewShape, theOccluder.myCenter)) {
				occluderInView 			= true;
			}
			
			if (!occluderInView) {
				if (DoLinesIntersect(testEdge1, theOccluder.boundsTest1)) {
					occluderInView 		= true;
				}
			
				if (!occluderInView) {
					if (DoLinesIntersect(testEdge1, theOccluder.boundsTest2)) {
						occluderInView 	= true;
					}
				
					if (!occluderInView) {
						if (DoLinesIntersect(testEdge2, theOccluder.boundsTest1)) {
							occluderInView 	= true;
						}
						
						if (!occluderInView) {
							if (DoLinesIntersect(testEdge2, theOccluder.boundsTest2)) {
								occluderInView 	= true;
							}
						}
					}
				}
			}
			
			if (occluderInView) {
				workingOccluders[workingOccludersLength] 	= theOccluder;
				workingOccludersLength++;
				
				// Summed here but reset at the start of GetEdgesInView.
				workingEdgeLength							+= theOccluder.GetEdgeCount();
			}
		}
	}
	
	private void CreateViewShape() {
		// A new triangle is allocated on each rebuild.
		viewShape 						= new Polygon(3); //Create the view triangle
		viewShape.vertList[0] 			= testPosition;
		// The two far corners lie 200 units out along forward turned by plus and minus viewAngle
		// around the up axis.
		Quaternion rotate 				= Quaternion.AngleAxis(viewAngle, Vector3.up);
		Vector3 dir 					= transform.forward;
		dir 							= rotate * dir;
		
		viewShape.vertList[1] 			= testPosition + (dir * 200);
		
		dir 							= transform.forward;
		rotate 							= Quaternion.AngleAxis(-viewAngle, Vector3.up);
		dir 							= rotate * dir;
		viewShape.vertList[2] 			= testPosition + (dir * 200);
		
		// The side rays are kept as edges for the crossing tests in GetOccludersInView.
		testEdge1.SetEdgePosition(viewShape.vertList[0], viewShape.vertList[1]);
		testEdge2.SetEdgePosition(viewShape.vertList[0], viewShape.vertList[2]);
	}
	
	private void DrawVectorShape(Polygon theShape, Color theColor) {
		DrawVectorShape(theShape, theShape.vertList.Length, theColor);
	}
	
	private void DrawVectorShape(Polygon theShape) {
		DrawVectorShape(theShape, theShape.vertList.Length, Color.blue);
	}
	
	private void DrawVectorShape(Polygon theShape, int shapeLength, Color theColor) {
		for(int i = 0; i < theShape.vertList.Length - 1; i++) {
			Debug.DrawLine(theShape.vertList[i], theShape.vertList[i + 1], theColor);
		}
		
		Debug.DrawLine(theShape.vertList[theShape.vertList.Length - 1], theShape.vertList[0], theColor);
	}
	
	/// <summary>
	/// Even-odd test in the XZ plane: for each side whose z range straddles the point, it finds the
	/// x where the side meets the point's z line and flips the result when that x lies left of the
	/// point. An odd number of flips means inside.
	/// </summary>
	private bool pointInPolygon(Polygon thePolygon, Vector3 thePoint) {
		int polyCorners 	= thePolygon.vertList.Length;
		int i 				= 0;
      	int j 				= polyCorners - 1;
      	bool oddNodes 		= false;
		i 					= 0;
		
		while(i < polyCorners) {
			// Using < on one end and >= on the other counts a vertex shared by two sides only
			// once.
			if (thePolygon.vertList[i].z < thePoint.z && thePolygon.vertList[j].z >= thePoint.z || thePolygon.vertList[j].z < thePoint.z && thePolygon.vertList[i].z >= thePoint.z) {
				if (thePolygon.vertList[i].x + (thePoint.z - thePolygon.vertList[i].z)/(thePolygon.vertList[j].z - thePolygon.vertList[i].z) * (thePolygon.vertList[j].x - thePolygon.vertList[i].x) < thePoint.x) {
					oddNodes = !oddNodes;
				}
			}

			
			j = i;
			i++;
		}
		
		return oddNodes;
	}
	
	private bool DoesEdgeCastShadow(Edge whichEdge, Vector3 viewPosition) {
		Vector3 viewDirection 				= whichEdge.edgeStart - viewPosition;
		// A positive dot product between the normal and the ray from the viewer to the edge start
		// marks an edge facing away from the viewer; an edge seen exactly edge-on gives zero and
		// counts as not casting.
		if (Vector3.Dot(whichEdge.edgeNormal, viewDirection) > 0) {
			return true;
		}
		
		return false;
	}

	//test intersection
	public bool DoLinesIntersect(Edge edge1, Edge edge2) {
	    // Solves both segments in parametric form in the XZ plane: ua is the position along edge1
	    // and ub the position along edge2, and both in [0,1] means the segments touch, endpoints
	    // included. For example, edge1 (0,0)→(2,0) and edge2 (1,-1)→(1,1) give denominator 4 and
	    // ua = ub = 0.5.
	    float denominator  = (edge2.edgeEnd.z - edge2.edgeStart.z)*(edge1.edgeEnd.x- edge1.edgeStart.x) - (edge2.edgeEnd.x- edge2.edgeStart.x)*(edge1.edgeEnd.z - edge1.edgeStart.z);
	    float numerator1 = (edge2.edgeEnd.x - edge2.edgeStart.x)*(edge1.edgeStart.z - edge2.edgeStart.z) - (edge2.edgeEnd.z - edge2.edgeStart.z)*(edge1.edgeStart.x - edge2.edgeStart.x);
	    float numerator2 = (edge1.edgeEnd.x - edge1.edgeStart.x)*(edge1.edgeStart.z - edge2.edgeStart.z) - (edge1.edgeEnd.z - edge1.edgeStart.z)*(edge1.edgeStart.x- edge2.edgeStart.x);

	        // Detect coincident lines
	    if (denominator == 0) return false;

	    float ua = numerator1 / denominator;
	    float ub = numerator2 / denominator;
	
		if (ua >= 0 && ua <= 1 && ub >= 0 && ub <= 1) {
			return true;
		}

		return false;
	}
	
	//test intersection
	public bool DoLinesIntersect(Edge edge1, Edge edge2, ref Vector3 ptIntersection) {
	    float denominator  	= (edge2.edgeEnd.z - edge2.edgeStart.z)*(edge1.edgeEnd.x- edge1.edgeStart.x) - (edge2.edgeEnd.x- edge2.edgeStart.x)*(edge1.edgeEnd.z - edge1.edgeStart.z);
	    float numerator1 	= (edge2.edgeEnd.x - edge2.edgeStart.x)*(edge1.edgeStart.z - edge2.edgeStart.z) - (edge2.edgeEnd.z - edge2.edgeStart.z)*(edge1.edgeStart.x - edge2.edgeStart.x);
	    float numerator2 	= (edge1.edgeEnd.x - edge1.edgeStart.x)*(edge1.edgeStart.z - edge2.edgeStart.z) - (edge1.edgeEnd.z - edge1.edgeStart.z)*(edge1.edgeStart.x- edge2.edgeStart.x);

	        // Detect coincident lines
	    	if (denominator == 0) {
		        return false;
			}
		
	    float ua 			= numerator1 / denominator;
	    float ub 			= numerator2 / denominator;
	
		if (ua >= 0 && ua <= 1 && ub >= 0 && ub <= 1) {
	    	// Only x and z are written; y keeps whatever value ptIntersection already had. The
	    	// worked example above gives the point (1,0).
	    	ptIntersection.x 	= edge1.edgeStart.x + ua*(edge1.edgeEnd.x - edge1.edgeStart.x);
			ptIntersection.z 	= edge1.edgeStart.z + ua*(edge1.edgeEnd.z - edge1.edgeStart.z);
			return true;
		}

		return false;
	}
	
	//find point of intersection
	private Vector3 ProjectPoint(Vector3 point, Vector3 viewPoint, float length) {
		// Moves the point further along the ray from viewPoint by length times its distance. For
		// example, viewer at the origin, point (1,0,2) and length 160 give (161,0,322).
		Vector3 v 	= point - viewPoint;
		v 			*= length;
		point 		+= v;
		return point;
	}
	
	internal void SetState(bool on) {
		renderer.enabled = on;
		isActive = on;
	}
}
