/*
 * While the mouse is held, places the object at the player at the mouse's height, rotates it along
 * the player-to-mouse line and sets its z scale to that distance; otherwise hides the renderer.
 */
using UnityEngine;

public class PlayerPathSimple : MonoBehaviour {

	Vector3 localScale;

	void Awake ()
	{
		localScale = transform.localScale;
		renderer.enabled = false;
	}

	internal void UpdatePath (bool mouseDown, Vector3 playerPosition, Vector3 mousePosition)
	{
		if (!mouseDown) {
			renderer.enabled = false;
		}
		
		if (mouseDown) {
			renderer.enabled = true;
			playerPosition.y = mousePosition.y;
			transform.position = playerPosition;
			float distance = (playerPosition - mousePosition).magnitude;
			transform.rotation = Quaternion.LookRotation (playerPosition - mousePosition);
			localScale.z = distance;
			transform.localScale = localScale;
			
		}
	}
}
