/*
 * Turns a box collider into a flat outline in the XZ plane for line-of-sight occlusion and feeds
 * the corners the viewer can see into the LOS point list. Start builds the eight local corners.
 * CreateVectorArray then moves them to world space, flattens them to the bounds centre height,
 * merges matching XZ points, drops points lying inside other triangles and sorts them by angle
 * around the centre. CreateNormalsList pairs each outline vertex with perpendiculars of its two
 * edges, which GatherEdgeList uses to skip hidden vertices. Dynamic occluders redo this whenever
 * position or rotation changes.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OccluderBox : OccluderLos
{
	// **** private variables ****
	protected Vector3[] colliderPoints;
	internal Vector3[] vertList;
	/// <summary>
	/// Holds the outline in local coordinates when useExpensiveVertUpdate is false, so later moves
	/// only need the matrix reapplied; otherwise it holds the same world points as vertList.
	/// </summary>
	protected Vector3[] identVertList;
	protected VectorNormals[] vectorNormals;
	private BoxCollider myCollider;
	/// <summary>
	/// When true, every move reruns the full outline build; when false, the cached local outline is
	/// only transformed again by the current matrix.
	/// </summary>
	public bool useExpensiveVertUpdate;

	void Start()
	{
		// Order matters: the corners need the collider, the outline needs the corners and
		// myBounds, and the normals need the outline.
		myCollider = GetComponent<BoxCollider>();
		myBounds = collider.bounds;
		CreateColliderPointArray();
		CreateVectorArray();
		CreateNormalsList();
	}

	void Update()
	{
		if (isDynamic == false) return;

		bool wasChanged = false;
		if (Verts3EqualFast(transform.position, position0) == false) wasChanged = true;
		if (transform.rotation != rotation0) wasChanged = true;

		if (wasChanged == true)
		{
			myBounds = collider.bounds;
			if (useExpensiveVertUpdate == true) CreateVectorArray();
			else UpdateVectorArray();
			CreateNormalsList();
		}

		// Stored every frame so the next frame compares against this one.
		position0 = transform.position;
		rotation0 = transform.rotation;
	}


	protected override void CreateNormalsList()
	{
		// Needs at least two vertices; indices wrap so the first vertex takes the last as its
		// previous and the last takes the first as its next.
		vectorNormals = new VectorNormals[vertList.Length];
		int maxIndex = vertList.Length - 1;
		vectorNormals[0] = CreateVectorNormal(vertList[0], vertList[1], vertList[maxIndex]);
		for (int i = 1; i < vertList.Length - 1; i++)
		{
			vectorNormals[i] = CreateVectorNormal(vertList[i], vertList[i + 1], vertList[i - 1]);
		}
		vectorNormals[maxIndex] = CreateVectorNormal(vertList[maxIndex], vertList[0], vertList[maxIndex - 1]);
	}

	private VectorNormals CreateVectorNormal(Vector3 vector, Vector3 nextVector, Vector3 previousVector)
	{
		// Each normal is the edge direction turned 90 degrees in XZ, (x, z) becoming (-z, x); e.g.
		// vector (0,0,0) and next (1,0,0) give direction (-1,0,0) and normal1 (0,0,-1).
		Vector3 direction = vector - nextVector;
		Vector3 normal1 = new Vector3(-direction.z, 0, direction.x);

		Vector3 direction2 = previousVector - vector;
		Vector3 normal2 = new Vector3(-direction2.z, 0, direction2.x);

		return new VectorNormals(vector, normal1, normal2);
	}

	protected override void CreateColliderPointArray()
	{
		/// store collider points
		colliderPoints = new Vector3[8];
		// get center, size
		Vector3 center = myCollider.center;
		float xSize = myCollider.size.x / 2f;
		float ySize = myCollider.size.y / 2f;
		float zSize = myCollider.size.z / 2f;

		// set collider point offset vectors
		colliderPoints[0] = center + new Vector3(-xSize, ySize, -zSize);
		// Indices 0 to 3 are the top face and 4 to 7 the bottom, each ring going -x-z, +x-z, +x+z,
		// -x+z, all in local space around the collider centre.
		colliderPoints[1] = center + new Vector3(xSize, ySize, -zSize);
		colliderPoints[2] = center + new Vector3(xSize, ySize, zSize);
		colliderPoints[3] = center + new Vector3(-xSize, ySize, zSize);
		colliderPoints[4] = center + new Vector3(-xSize, -ySize, -zSize);
		colliderPoints[5] = center + new Vector3(xSize, -ySize, -zSize);
		colliderPoints[6] = center + new Vector3(xSize, -ySize, zSize);
		colliderPoints[7] = center + new Vector3(-xSize, -ySize, zSize);
	}

	protected virtual void UpdateVectorArray()
	{
		Matrix4x4 localToWorldMatrix = transform.localToWorldMatrix;

		// Rebuilds the world outline from the cached local one without merging, pruning or sorting
		// again, so vertex order stays as sorted at build time.
		vertList = new Vector3[identVertList.Length];
		for (int i = 0; i < identVertList.Length; i++)
		{
			// translate ident vector to world position
			vertList[i] = localToWorldMatrix.MultiplyPoint(identVertList[i]);
		}
	}

	protected override void CreateVectorArray()
	{
		Matrix4x4 localToWorldMatrix = transform.localToWorldMatrix;
		Vector3[] boundVec = new Vector3[colliderPoints.Length];
		for (int i = 0; i < boundVec.Length; i++)
		{
			// translate to world position
			boundVec[i] = localToWorldMatrix.MultiplyPoint(colliderPoints[i]);
			// force bound vec y to bounds y to remove rotate or translate in y axis
			boundVec[i].y = myBounds.center.y;
		}

		// The comparer matches on X and Z only, so after flattening each top corner merges with
		// the bottom corner under it; an upright box leaves four points.
		IEnumerable<Vector3> verticlesList = boundVec.Distinct(new VectorFastCompare());
		identVertList = verticlesList.ToArray<Vector3>();

		bool[] removeFromShape = new bool[identVertList.Length];

		/// Optimisation to remove redundant vertices that are inside the shape
		if (identVertList.Length > 4)
		{
			// More than four points remain only when the flattened corners did not pair up; any
			// point found inside a triangle of three other points is marked and dropped.
			for (int vert1 = 0; vert1 < identVertList.Length - 2; vert1++)
			{
				for (int vert2 = 1; vert2 < identVertList.Length - 1; vert2++)
				{
					for (int vert3 = 2; vert3 < identVertList.Length; vert3++)
					{
						for (int testVert = 0; testVert < identVertList.Length; testVert++)
						{
							if (testVert == vert1 || testVert == vert2 || testVert == vert3) continue;

							Vector3[] triangleVerts = {identVertList[vert1], identVertList[vert2], identVertList[vert3]};
							if (PointInViewShape(identVertList[testVert], triangleVerts) == true) 
							{
								removeFromShape[testVert] = true;
							}
						}
					}
				}
			}
			
			List<Vector3> verticleList = new List<Vector3>();
			for (int i = 0; i < removeFromShape.Length; i++)
			{
				if (removeFromShape[i] == false)
				{
					verticleList.Add(identVertList[i]);
				}
			}

			identVertList = verticleList.ToArray<Vector3>();
		}

		/// sort vert list counter-clockwise
		Array.Sort(identVertList, SortVertList);

		/// either store ident list, or create world position list
		if (useExpensiveVertUpdate == false)
		{
			// inverse the matrix
			Matrix4x4 inverseMatrix = localToWorldMatrix.inverse;
			// multiple by the inverse matrix to translate back to "ident" co-ordinates
			for (int i = 0; i < identVertList.Length; i++)
			{
				// The inverse of the same matrix maps the flattened, pruned points back to local
				// space, so UpdateVectorArray can later move them with a new matrix.
				identVertList[i] = inverseMatrix.MultiplyPoint(identVertList[i]);
			}
			// create world space list
			UpdateVectorArray();
		} else {
			/// changes in matrix require updates so create world position list
			vertList = new Vector3[identVertList.Length];
			Array.Copy(identVertList, vertList, identVertList.Length);
		}
	}

	private int SortVertList(Vector3 v1, Vector3 v2)
	{
		// The angle of centre minus vertex from +Z runs 0 to 180 degrees and is negated when the
		// vertex lies at lower X than the centre, giving a key from -180 to 180; e.g. a vertex
		// straight along -Z from the centre scores 0, one along +X scores 90, one along -X scores
		// -90.
		float angle1 = Vector3.Angle(Vector3.forward, (myBounds.center - v1));
		if (v1.x < myBounds.center.x) angle1 *= -1;

		float angle2 = Vector3.Angle(Vector3.forward, (myBounds.center - v2));
		if (v2.x < myBounds.center.x) angle2 *= -1;

		// -1 is less than 1
		if (angle1 < angle2) return -1;
		return 1;
	}

	internal override bool IsVisible(Bounds testBounds, float losLength, Vector3 viewPoint)
	{
		// Decided only by overlap of the axis-aligned bounds; losLength and viewPoint are not
		// used.
		if (testBounds.Intersects(myBounds) == true) 
		{
			return true;
		}
		return false;
	}

	internal override void GatherEdgeList(Vector3 viewPoint, ref List<VectorAngle> pointList, float minAngle, float maxAngle, Vector3[] shapePoly)
	{
		for (int i = 0; i < vectorNormals.Length; i++)
		{
			// check vector is visible ignoring vertical part (if it was then it wouldn't be visible at all)
			if (VectorVisibleToPoint(vectorNormals[i], viewPoint) == false) continue;
			// A vertex is kept only if at least one adjacent edge faces the viewer and the vertex
			// lies inside the view polygon.
			if (PointInViewShape(vectorNormals[i].point, shapePoly) == false) continue;

			// AddPoint reports whether the point was taken; only then are the two side buffer
			// points added.
			if (LOS.AddPoint(ref pointList, minAngle, maxAngle, vectorNormals[i].point, viewPoint, false) == true)
			{
				// add extra buffer for "middle" vertices (can stop see through occasionally when peaking round edges)
				AddPointBuffer(ref pointList, viewPoint, vectorNormals[i].point, minAngle, maxAngle);
			}
		}
	}

	private bool PointInViewShape(Vector3 point, Vector3[] vertList) 
	{
		int i, j;
		bool inside = false;

		// Even-odd ray test in XZ: j trails i so each pass checks edge (j, i), and inside flips
		// for each edge that crosses the point's z at an x below the point's x. The straddle test
		// makes the two z values differ, so the division is never by zero. E.g. square
		// (0,0),(2,0),(2,2),(0,2) with point (1,1): only the x=0 edge counts, so the result is
		// true.
		j = vertList.Length - 1;
		for (i = 0; i < vertList.Length; i++) 
		{
			if (vertList[i].z < point.z && vertList[j].z >= point.z || vertList[j].z < point.z && vertList[i].z >= point.z) 
			{
				float zCalc = (point.z - vertList[i].z) / (vertList[j].z - vertList[i].z);
				float xCalc = vertList[i].x + zCalc * (vertList[j].x - vertList[i].x);
				if (xCalc < point.x) 
				{
					inside = !inside;
				}
			}
			j = i;
		}

		return inside;
	}

	private bool VectorVisibleToPoint(VectorNormals vectorNormal, Vector3 viewPosition)
	{
		// Direction from the viewer to the vertex; a positive dot with either edge normal counts
		// as visible, and a vertex where both dots are zero or negative is skipped.
		Vector3 objectToCamera = vectorNormal.point - viewPosition;
		if (Vector3.Dot(vectorNormal.normal1, objectToCamera) > 0f) return true;
		if (Vector3.Dot(vectorNormal.normal2, objectToCamera) > 0f) return true;
		return false;
	}

}
