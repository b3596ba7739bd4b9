using UnityEngine;
using System.Collections;

/// <summary>
/// A pair of ints, e.g. a path grid cell. A struct, so a copy can be changed without touching the
/// node it came from.
/// </summary>
public struct Int2
{
	public int x;
	public int y;
	
	public Int2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public static bool operator ==(Int2 a, Int2 b)
	{
		return a.x == b.x && a.y == b.y;
	}
	
	public static bool operator !=(Int2 a, Int2 b)
	{
		return !(a == b);
	}
	
	public override bool Equals(object other)
	{
		return other is Int2 && this == (Int2)other;
	}
	
	public override int GetHashCode()
	{
		return x * 31 + y;
	}
}
