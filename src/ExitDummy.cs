using UnityEngine;

/// <summary>
/// Placed near the exit of a level, indicates the player's end position
/// and the camera exit position
/// </summary>
public class ExitDummy : MonoBehaviour 
{
	void OnDrawGizmos()
	{
		// Assumes child objects named PlayerStart, PlayerFinish, CameraPosition and CameraTarget.
		// In the editor, blue shows the player's exit path and yellow the camera's path from
		// position to target.
		Vector3 startPoint = transform.FindChild("PlayerStart").position;
		Vector3 endPoint = transform.FindChild("PlayerFinish").position;
		
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(startPoint, endPoint);
		Gizmos.DrawSphere(startPoint, 0.05f);
		Gizmos.DrawSphere(endPoint, 0.05f);
		
		Vector3 startPointCamera = transform.FindChild("CameraPosition").position;
		Vector3 endPointCamera = transform.FindChild("CameraTarget").position;
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(startPointCamera, endPointCamera);
		Gizmos.DrawSphere(startPointCamera, 0.05f);
		Gizmos.DrawSphere(endPointCamera, 0.05f);
	}
}
