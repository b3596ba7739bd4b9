/*
 * Base occluder holding the shared transform cache and bounds, default behaviour for subclasses,
 * and the side-buffer helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OccluderLos : ObjectBase
{
	// **** public variables ****
	public bool isDynamic;

	// **** protected variables ****
	protected Vector3 position0;
	protected Quaternion rotation0;
	protected Bounds myBounds;
	// occluder deactivation
	internal bool deactivated;
	public bool ignoreInVisibilityCalculations;
	public bool alwaysIncludeOccluder;

	protected void AddPointBuffer(ref List<VectorAngle> pointList, Vector3 origin, Vector3 point, float minAngle, float maxAngle)
	{
		// then add buffer point
		Vector3 perpVect = origin - point;
		// Turns the point-to-viewer direction 90 degrees in XZ, scales it to 0.01 and adds one
		// point on each side; e.g. origin (0,0,0) and point (0,0,5) give (0.01,0,5) and
		// (-0.01,0,5).
		perpVect.Set(-perpVect.z, 0, perpVect.x);
		perpVect.Normalize();
		perpVect *= 0.01f;
		LOS.AddPoint(ref pointList, minAngle, maxAngle, point + perpVect, origin, false);
		LOS.AddPoint(ref pointList, minAngle, maxAngle, point - perpVect, origin, false);
	}

	#region these functions are overridden in inherited classes
	/// <summary>
	/// By default an occluder is always considered and adds no edge points.
	/// </summary>
	internal virtual bool IsVisible(Bounds testBounds, float losLength, Vector3 viewPoint)
	{
		return true;
	}

	internal virtual void GatherEdgeList(Vector3 viewPoint, ref List<VectorAngle> pointList, float minAngle, float maxAngle, Vector3[] shapePoly)
	{}

	protected virtual void CreateVectorArray()
	{}

	protected virtual void CreateNormalsList()
	{}

	protected virtual void CreateColliderPointArray()
	{}
	#endregion

}
