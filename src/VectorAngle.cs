using UnityEngine;

/// <summary>
/// Pairs a point with an angle value.
/// </summary>
public struct VectorAngle {
	public Vector3			point;
	public float			angle;
	
	public VectorAngle(Vector3 point, float angle) {
		this.point			= point;
		this.angle			= angle;
	}
}
