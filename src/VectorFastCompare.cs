/*
 * Treats vectors as equal when X and Z differ by at most 0.0001; Y is ignored and every hash is
 * the same.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VectorFastCompare : IEqualityComparer<Vector3>
{
	public bool Equals(Vector3 x1, Vector3 x2)
	{
		if (Mathf.Abs(x1.x - x2.x) > 0.0001) return false;
		if (Mathf.Abs(x1.z - x2.z) > 0.0001) return false;
		return true;
	}
	
	public int GetHashCode(Vector3 v1)
	{
		return 1;
	}
	
}
