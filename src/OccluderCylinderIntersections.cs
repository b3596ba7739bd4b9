using UnityEngine;
using System.Collections;

public partial class OccluderCylinder
{
	/// <summary>
	/// Where two circles in the xz plane cross; the points come back with y 0 (the caller's
	/// LOS.AddPoint takes the viewer's height anyway). Returns how many points there are: 2, 1 when
	/// the circles touch (p2 unset), 0 when they miss or share a centre. An unset point is NaN, so
	/// LOS.AddPoint rejects it.
	/// </summary>
	static int FindCircleCircleIntersections(float cx0, float cy0, float r0, float cx1, float cy1, float r1, out Vector3 p1, out Vector3 p2)
	{
		p1 = new Vector3(float.NaN, float.NaN, float.NaN);
		p2 = p1;
		
		float dx = cx1 - cx0;
		float dy = cy1 - cy0;
		float d = Mathf.Sqrt(dx * dx + dy * dy);
		
		if (d == 0 || d > r0 + r1 || d < Mathf.Abs(r0 - r1))
			return 0;
		
		// a: distance from the first centre, along the line of centres, to the chord joining the
		// points; h: half the chord.
		float a = (r0 * r0 - r1 * r1 + d * d) / (2 * d);
		float hSqr = r0 * r0 - a * a;
		float mx = cx0 + dx * a / d;
		float my = cy0 + dy * a / d;
		
		if (hSqr <= 0)
		{
			p1 = new Vector3(mx, 0, my);
			return 1;
		}
		
		float h = Mathf.Sqrt(hSqr);
		// The chord is perpendicular to the line of centres.
		float ox = -dy * h / d;
		float oy = dx * h / d;
		p1 = new Vector3(mx + ox, 0, my + oy);
		p2 = new Vector3(mx - ox, 0, my - oy);
		return 2;
	}
}
