/*
 * Builds a fan-shaped line-of-sight mesh around this object each frame. Start caches every
 * OccluderLos in the scene, stores half of viewAngle in losAngle and precomputes a local bounding
 * quad. Each LateUpdate, GetOccludersInView turns that quad to the current heading, gathers edge
 * points from visible occluders plus evenly spaced rays, and sorts them by angle. CreateRayList
 * then raycasts to clip each point, and CreateMesh joins consecutive points into triangles in
 * local space. AddPoint is internal static, so other classes can reuse the same angle-range test.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class LOS : ObjectBase 
{

	
	public int losDetail = 20;

	public float viewLength = 4f;
	public float viewAngle = 90f;

	private OccluderLos[] occluders;
	private float losLength;
	private float losAngle;
	private Mesh myMesh;
	private List<VectorAngle> vectorAngles;
	private VectorAngle[] vectorAnglesSorted;

	private float testTime;
	private int testPos;
	private float segmentIncrement;
	private float currentAngle;
	private float currentMinAngle;
	private float currentMaxAngle;
	private Vector3[] boundsPoly;
	private Vector3[] boundsPolyAdjusted;
	private Bounds myBounds;

	void OnDrawGizmos()
	{
		// Editor preview only: it spreads losAngle half to each side, whereas LateUpdate uses
		// losAngle directly because Start has already halved it.
		if (Application.isPlaying){return;}
		segmentIncrement = losAngle / losDetail;
		currentAngle = Vector3.Angle(Vector3.forward, transform.forward);
		// Vector3.Angle is unsigned (0..180), so headings left of +Z are negated to give a signed
		// yaw; forward (-1,0,0) gives -90.
		if(transform.forward.x < 0){currentAngle *= -1;}
		currentMinAngle = currentAngle - (losAngle / 2);
		currentMaxAngle = currentAngle + (losAngle/2);
		
		Vector3 direction = transform.forward;
		Vector3 endPoint;
		float nextAngle = currentMinAngle;
		Gizmos.color = new Color(1,1,1,0.5f);
		for(int i = 0; i < losDetail+1; i++)
		{
			endPoint = Quaternion.Euler(0,nextAngle,0) * direction * losLength;
			Gizmos.DrawLine(transform.position, transform.position + endPoint);
			nextAngle += segmentIncrement;			
		}
	}
	
	void Start () 
	{
		occluders = (OccluderLos[])FindObjectsOfType(typeof(OccluderLos));
		losAngle = viewAngle;
		losLength = viewLength;
		// From here on losAngle is the half-angle: viewAngle 90 gives 45 on each side.
		losAngle /= 2;
		myMesh = new Mesh();
		GetComponent<MeshFilter>().mesh = myMesh;
		// Step between rays across the full width: 90 / 20 = 4.5 degrees.
		segmentIncrement = (losAngle*2) / losDetail;
		Vector3 forward = Vector3.forward * losLength;
		// Clamped so x is the widest the cone reaches: half-angle 45 with length 4 gives x of
		// about 2.83.
		Vector3 rotateForward = Quaternion.Euler(0, Mathf.Clamp(losAngle,0,90), 0) * forward;
		Vector3 backward = Vector3.back;
		float rearEdgeZ = 0;
		// The quad reaches behind the viewer only when the half-angle passes 90. With 135 and
		// length 4, z is about -2.83, so the rear edge ends up at z -2.83; otherwise it sits at z
		// 0.
		if(losAngle > 90){rearEdgeZ = (Quaternion.Euler(0,losAngle,0) * forward).z;}

		backward *= rearEdgeZ;
		boundsPoly = new Vector3[4];
		boundsPoly[0] = new Vector3(-rotateForward.x, 0, forward.z);
		boundsPoly[1] = new Vector3(rotateForward.x, 0, forward.z);
		boundsPoly[2] = new Vector3(rotateForward.x, 0, -backward.z);
		boundsPoly[3] = new Vector3(-rotateForward.x, 0, -backward.z);
		boundsPolyAdjusted = new Vector3[4];
		Array.Copy(boundsPoly, boundsPolyAdjusted, boundsPoly.Length);
		myBounds = new Bounds();
		// Square area of losLength around the viewer with zero height; its centre is moved each
		// frame in GetOccludersInView.
		myBounds.extents = new Vector3(losLength, 0, losLength);
	}

	// Update is called once per frame
	void LateUpdate () 
	{
		currentAngle = Vector3.Angle(Vector3.forward, transform.forward);
		if(transform.forward.x < 0){currentAngle *= -1;}				
		// With heading 30 and half-angle 45, the range is -15..75.
		currentMinAngle = currentAngle - losAngle;
		currentMaxAngle = currentAngle + losAngle;
		GetOccludersInView();
		CreateRayList();		
		CreateMesh();
	}

	private void GetOccludersInView()
	{
		myBounds.center = transform.position;
		Quaternion rot = Quaternion.Euler(0f, currentAngle, 0f);
		for (int i = 0; i < boundsPoly.Length; ++i)
		{
			// Rotate the local quad to the heading, then move it to world space.
			boundsPolyAdjusted[i] = rot * boundsPoly[i];
			boundsPolyAdjusted[i] = transform.position + boundsPolyAdjusted[i];
		}

		Vector3 direction = Vector3.forward;

		// A fresh list each frame, so points from earlier frames do not build up.
		vectorAngles = new List<VectorAngle>();
		
		for (int i = 0; i < occluders.Length; ++i)
		{
			if(occluders[i].IsVisible(myBounds, losLength, transform.position))
			{
				occluders[i].GatherEdgeList(transform.position, ref vectorAngles, currentMinAngle, currentMaxAngle, boundsPolyAdjusted);
			}
		}
		Vector3 endPos;
		float nextAngle = currentMinAngle;
		bool forceAdd = false;
		// losDetail+1 directions include both edges. forceAdd on the first and last lets AddPoint
		// snap float error onto the limits so the edge rays are not dropped.
		for(int i = 0; i < losDetail+1; ++i)
		{
			forceAdd = false;
			if(i == 0){forceAdd = true;}
			if(i == losDetail){forceAdd = true;}
			// Unit length is enough, because CreateRayList casts every point out to losLength.
			endPos = Quaternion.Euler(0,nextAngle,0) * direction; 
			AddPoint(ref vectorAngles, currentMinAngle, currentMaxAngle, transform.position + endPos, transform.position, forceAdd);
			nextAngle += segmentIncrement;
		}
		this.vectorAnglesSorted = vectorAngles.ToArray();
		Array.Sort(vectorAnglesSorted, CompareVectorAngle);		
	}		
	
	/// <summary>
	/// Ascending angle, so triangles sweep from min to max; equal angles return 1.
	/// </summary>
	private int CompareVectorAngle(VectorAngle x, VectorAngle y)
	{
		if(x.angle < y.angle){return -1;}
		return 1;
	}

	private void CreateRayList()
	{
		// Only layers 9 and 10 block sight; a ray that misses is extended to the full losLength.
		int layerMask = 1 << 9 | 1 << 10;
		RaycastHit hit;
		Vector3 dir;
		for (int i = 0; i < vectorAnglesSorted.Length; ++i)
		{
			dir = vectorAnglesSorted[i].point - transform.position;
			if (Physics.Raycast(transform.position, dir, out hit, losLength, layerMask))
			{
				vectorAnglesSorted[i].point = hit.point;
			}
			else
			{
				vectorAnglesSorted[i].point = transform.position + dir.normalized * losLength;
			}

		}
	}
	private void CreateMesh()
	{

		// Each consecutive pair of points gives one three-vertex triangle. The array has room for
		// n triangles but only n-1 are filled, so the last three vertices stay at zero.
		Vector3[] vectors = new Vector3[vectorAnglesSorted.Length * 3];
		// The mesh lives under this transform, so the yaw is undone after subtracting the
		// position.
		Quaternion rot = Quaternion.Euler(0, -transform.rotation.eulerAngles.y, 0);	
		int vecPos = 0;
		for(int i = 0; i < vectorAnglesSorted.Length-1; ++i)
		{
			vectors[vecPos] = Vector3.zero;
			vecPos++;
			vectors[vecPos] = vectorAnglesSorted[i].point-transform.position;
			vectors[vecPos] = rot * vectors[vecPos];
			vecPos++;
			vectors[vecPos] = vectorAnglesSorted[i+1].point-transform.position;
			vectors[vecPos] = rot * vectors[vecPos];
			vecPos++;
		}

		

		// No vertices are shared, so the indices are just 0..n-1 in order.
		int[] tris = new int[vectors.Length];
		for(int i = 0; i < tris.Length; ++i)
		{
			tris[i] = i;
		}

		Vector2[] uv = new Vector2[vectors.Length];
		int uvPos = 0;
		float scale = 1;
		Color[] colors = new Color[vectors.Length];
		Color fullCol = Color.white;
		for(int i = 0; i < vectorAnglesSorted.Length-1; ++i)
		{
			uv[uvPos] = new Vector2(0.5f,0);
			colors[uvPos] = fullCol;
			uvPos++;
			// V is the distance as a fraction of losLength: a point clipped at 2 of 4 gets 0.5.
			// The apex uses u 0.5, v 0.
			scale = vectors[uvPos].magnitude / losLength;
			uv[uvPos] = new Vector2(0,scale);
			colors[uvPos] = fullCol;
			uvPos++;
			scale = vectors[uvPos].magnitude / losLength;
			uv[uvPos] = new Vector2(1,scale);
			colors[uvPos] = fullCol;			
			uvPos++;
		}				
		myMesh.Clear();
		myMesh.vertices = vectors;
		myMesh.triangles = tris;
		myMesh.colors = colors;
		myMesh.uv = uv;
		myMesh.RecalculateBounds();
	}
	
	internal static bool AddPoint(ref List<VectorAngle> pointList, float minAngle, float maxAngle, Vector3 addPoint, Vector3 viewPoint, bool forceAdd)
	{
		bool add = false;
		Vector3 forward = Vector3.forward;
		// Flattened to the viewer's height so the angle measures yaw only.
		addPoint.y = viewPoint.y;
		float angle = Vector3.Angle((addPoint - viewPoint), forward);
		if(addPoint.x < viewPoint.x)
		{
			angle *= -1;
		}
		// Copies shifted by 360 handle ranges that wrap past ±180. For the range 150..210, a point
		// at -170 has angleD 190, so it is added.
		float angleC = -360 + angle;
		float angleD = 360 + angle;
		if(forceAdd)
		{					
			if(Mathf.Abs(angle - minAngle)<0.001f){ angle = minAngle;}
			if(Mathf.Abs(maxAngle - angle)<0.001f){ angle = maxAngle;}
			if(Mathf.Abs(angleC + minAngle)<0.001f){ angleC = minAngle;}
			if(Mathf.Abs(angleC - minAngle)<0.001f){ angleC = minAngle;}
			if(Mathf.Abs(maxAngle - angleD)<0.001f){ angleD = maxAngle;}				
		}		
		// Each copy is tested separately, so one point can be added more than once.
		if(angle <= maxAngle && angle >= minAngle)
		{
			pointList.Add(new VectorAngle(addPoint,angle));
			add = true;
		}
		if(angle != 0)
		{
			if(angleC <= maxAngle && angleC >= minAngle)
			{
				pointList.Add(new VectorAngle(addPoint,angleC));
				add = true;
			}
			if(angleD <= maxAngle && angleD >= minAngle)
			{
				pointList.Add(new VectorAngle(addPoint,angleD));
				add = true;
			}
		}		
		return add;
	}
	
	internal void SetState(bool on)
	{
	}
}
