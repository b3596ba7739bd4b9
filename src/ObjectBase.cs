using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the game's behaviours: device tests and debug drawing helpers.
/// </summary>
public class ObjectBase : MonoBehaviour
{
	// Size of the debug crosses and marks.
	const float crossSize = 0.1f;
	
	/// <summary>
	/// True in the editor, where mouse and keyboard apply; on the device it is false.
	/// </summary>
	protected bool IsEditor()
	{
		return Application.isEditor;
	}
	
	/// <summary>
	/// Any device whose model name does not say "pad" counts as an iPhone.
	/// </summary>
	protected bool IsIphone()
	{
		string devicename = SystemInfo.deviceModel;
		devicename = devicename.ToLowerInvariant();
		return !devicename.Contains("pad");
	}
	
	/// <summary>
	/// An iPhone running on the lowest quality level.
	/// </summary>
	protected bool IsIphoneLowQuality()
	{
		return IsIphone() && QualitySettings.GetQualityLevel() == 0;
	}
	
	/// <summary>
	/// This is the paid build: the store is offered.
	/// </summary>
	protected bool UseInAppPurchase()
	{
		return true;
	}
	
	protected void DrawCross(Vector3 pos)
	{
		DrawCross(pos, Color.white);
	}
	
	protected void DrawCross(Vector3 pos, Color color)
	{
		Debug.DrawLine(pos - Vector3.right * crossSize, pos + Vector3.right * crossSize, color);
		Debug.DrawLine(pos - Vector3.up * crossSize, pos + Vector3.up * crossSize, color);
		Debug.DrawLine(pos - Vector3.forward * crossSize, pos + Vector3.forward * crossSize, color);
	}
	
	/// <summary>
	/// The same cross for OnDrawGizmos.
	/// </summary>
	protected void DrawGizmoCross(Vector3 pos, Color color)
	{
		Gizmos.color = color;
		Gizmos.DrawLine(pos - Vector3.right * crossSize, pos + Vector3.right * crossSize);
		Gizmos.DrawLine(pos - Vector3.up * crossSize, pos + Vector3.up * crossSize);
		Gizmos.DrawLine(pos - Vector3.forward * crossSize, pos + Vector3.forward * crossSize);
	}
	
	/// <summary>
	/// A flat diamond round the point with an upright stick through it.
	/// </summary>
	protected void DrawMark(Vector3 pos, Color color)
	{
		Vector3 r = Vector3.right * crossSize;
		Vector3 f = Vector3.forward * crossSize;
		Debug.DrawLine(pos + r, pos + f, color);
		Debug.DrawLine(pos + f, pos - r, color);
		Debug.DrawLine(pos - r, pos - f, color);
		Debug.DrawLine(pos - f, pos + r, color);
		Debug.DrawLine(pos, pos + Vector3.up * crossSize * 2, color);
	}
	
	protected void DrawAABB(Bounds bounds)
	{
		DrawAABB(bounds, Color.white);
	}
	
	/// <summary>
	/// The 12 edges of the box.
	/// </summary>
	protected void DrawAABB(Bounds bounds, Color color)
	{
		Vector3 a = bounds.min;
		Vector3 b = bounds.max;
		
		// bottom
		Debug.DrawLine(new Vector3(a.x, a.y, a.z), new Vector3(b.x, a.y, a.z), color);
		Debug.DrawLine(new Vector3(b.x, a.y, a.z), new Vector3(b.x, a.y, b.z), color);
		Debug.DrawLine(new Vector3(b.x, a.y, b.z), new Vector3(a.x, a.y, b.z), color);
		Debug.DrawLine(new Vector3(a.x, a.y, b.z), new Vector3(a.x, a.y, a.z), color);
		// top
		Debug.DrawLine(new Vector3(a.x, b.y, a.z), new Vector3(b.x, b.y, a.z), color);
		Debug.DrawLine(new Vector3(b.x, b.y, a.z), new Vector3(b.x, b.y, b.z), color);
		Debug.DrawLine(new Vector3(b.x, b.y, b.z), new Vector3(a.x, b.y, b.z), color);
		Debug.DrawLine(new Vector3(a.x, b.y, b.z), new Vector3(a.x, b.y, a.z), color);
		// sides
		Debug.DrawLine(new Vector3(a.x, a.y, a.z), new Vector3(a.x, b.y, a.z), color);
		Debug.DrawLine(new Vector3(b.x, a.y, a.z), new Vector3(b.x, b.y, a.z), color);
		Debug.DrawLine(new Vector3(b.x, a.y, b.z), new Vector3(b.x, b.y, b.z), color);
		Debug.DrawLine(new Vector3(a.x, a.y, b.z), new Vector3(a.x, b.y, b.z), color);
	}
	
	/// <summary>
	/// Same test as VectorFastCompare: x and z within 0.0001, y ignored.
	/// </summary>
	protected bool VertsEqualFast(Vector3 v1, Vector3 v2)
	{
		if (Mathf.Abs(v1.x - v2.x) > 0.0001) return false;
		if (Mathf.Abs(v1.z - v2.z) > 0.0001) return false;
		return true;
	}
	
	/// <summary>
	/// As VertsEqualFast, with y compared too.
	/// </summary>
	protected bool Verts3EqualFast(Vector3 v1, Vector3 v2)
	{
		if (Mathf.Abs(v1.x - v2.x) > 0.0001) return false;
		if (Mathf.Abs(v1.y - v2.y) > 0.0001) return false;
		if (Mathf.Abs(v1.z - v2.z) > 0.0001) return false;
		return true;
	}
	
	protected Color GetColor(Colors whichColor)
	{
		switch (whichColor)
		{
			case Colors.Red: return Color.red;
			case Colors.Blue: return Color.blue;
			case Colors.White: return Color.white;
			case Colors.Yellow: return Color.yellow;
			case Colors.Black: return Color.black;
			case Colors.Green: return Color.green;
			case Colors.Cyan: return Color.cyan;
		}
		return Color.white;
	}
}
