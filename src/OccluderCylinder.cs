/*
 * Occludes as a vertical circle in the XZ plane whose radius is half the collider bounds' X width,
 * read once at Start.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class OccluderCylinder : OccluderLos
{
	// **** private variables ****
	Vector3 extentsVector;
	float radius;
	float radiusSqr;

	void Start()
	{
		Collider collider = GetComponent<Collider>();
		Bounds bounds = collider.bounds;
		radius = bounds.extents.x;
		radiusSqr = radius * radius;
	}

	internal override bool IsVisible(Bounds testBounds, float losLength, Vector3 viewPoint)
	{
		// Height is flattened to the viewer's y so the test runs in XZ; e.g. radius 1 and
		// losLength 10 reject centres farther than 11, squared 121.
		Vector3 myCenter = transform.position;
		myCenter.y = viewPoint.y;
		float distanceSqr = (myCenter - viewPoint).sqrMagnitude;
		// Can block only if the centre lies within radius + losLength of the viewer.
		if (distanceSqr > (radius + losLength) * (radius + losLength)) return false;
		return true;
	}

	internal override void GatherEdgeList(Vector3 viewPoint, ref List<VectorAngle> pointList, float minAngle, float maxAngle, Vector3[] shapePoly)
	{
		Vector3 v1, v2;

		Vector3 myCenter = transform.position;
		myCenter.y = viewPoint.y;
		float distance = (viewPoint - myCenter).magnitude;
		// Passes a circle around the viewer reaching the cylinder centre and the cylinder's own
		// circle; each of the two returned points gets side buffers when accepted.
		FindCircleCircleIntersections(viewPoint.x, viewPoint.z, distance, myCenter.x, myCenter.z, radius, out v1, out v2);
		
		if (LOS.AddPoint(ref pointList, minAngle, maxAngle, v1, viewPoint, false) == true)
		{
			AddPointBuffer(ref pointList, viewPoint, v1, minAngle, maxAngle);
		}

		if (LOS.AddPoint(ref pointList, minAngle, maxAngle, v2, viewPoint, false) == true)
		{
			AddPointBuffer(ref pointList, viewPoint, v2, minAngle, maxAngle);
		}
		
	}
}
