/*
 * Holds an outline vertex with the XZ perpendiculars of its outgoing and incoming edges.
 */
using UnityEngine;

public struct VectorNormals
{
	public Vector3 point;
	public Vector3 normal1;
	public Vector3 normal2;

	public VectorNormals(Vector3 point, Vector3 normal1, Vector3 normal2)
	{
		this.point = point;
		this.normal1 = normal1;
		this.normal2 = normal2;
	}
}
