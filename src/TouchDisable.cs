using UnityEngine;

/// <summary>
/// Ignores press until it's no longer near the position
/// </summary>
public struct TouchDisable
{
	public bool on;
	public Vector3 position;
	
	// Returns true while still near the disabled position
	public bool CheckDistance(Vector3 currentPosition)
	{
		// Uses a squared distance, so the limit is a radius of about 1.22 units. The y value of
		// currentPosition still counts, while the stored position always has y at zero.
		if((currentPosition - position).sqrMagnitude > 1.5f)
		{
			return false;
		}
		
		return true;
	}
	
	public void SetDisabled(Vector3 pos)
	{
		position = pos;
		// The height is dropped so the check works on the ground plane.
		position.y = 0;
		on = true;
	}
}
