using UnityEngine;

/// <summary>
/// Cursor the player steers. It is kept inside a box inset 20% from each screen edge, on a fixed
/// plane in front of the camera.
/// </summary>
public class LevelSelectFinger : ObjectBase
{
	private Bounds screenBounds;
	private float zPosition;
	private float speed;

	
	void Start()
	{
		// The inset is 20% per side. On a 1920x1080 screen the box spans pixels 384 to 1536 across
		// and 216 to 864 up, before it is projected to world space.
		float edgeAllowance_x = Screen.width * 0.2f;
		float edgeAllowance_y = Screen.height * 0.2f;
		screenBounds = new Bounds();
        // This distance is reused as the depth in every screen-to-world conversion, so the finger
        // always stays on one plane.
        zPosition = (Camera.main.transform.position - transform.position).magnitude;

		Vector3 minBounds = Camera.main.ScreenToWorldPoint(new Vector3(edgeAllowance_x,edgeAllowance_y, zPosition));
		Vector3 maxBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - edgeAllowance_x, Screen.height - edgeAllowance_y, zPosition));
		Vector3 center = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, zPosition));
		screenBounds.center = center;
		screenBounds.SetMinMax(minBounds, maxBounds);
		speed = 1.0f;
		// Hidden until something calls SetActive(true).
		SetActive(false);
	}
	
	internal Vector2 MoveMe(Vector2 controllerMovement)
	{
		// Re-centred on every call because the camera may have moved since Start. Only the centre
		// changes; the size set in Start is kept.
		Vector3 center = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, zPosition));
		screenBounds.center = center;

		DrawAABB(screenBounds, Color.red);
		
		// Check to see what direction we actuall "moved",
		// so it's easier to see which direction we wan to move the world
		Vector2 travelled = Vector2.zero;

		{
            // Movement is scaled by frame time, so speed is per second rather than per frame.
            transform.position -= transform.up * controllerMovement.y * (Time.deltaTime * speed);
			transform.position += transform.right * controllerMovement.x * (Time.deltaTime * speed);

			Vector3 newPosition = transform.position;

			if (transform.position.x < screenBounds.max.x)
			{
				newPosition.x = screenBounds.max.x;
				// travelled reports only the axes where a bound branch ran, so the caller knows
				// which way to move the world.
				travelled.x = controllerMovement.x;
			}
				
			if (transform.position.x > screenBounds.min.x)
			{
				newPosition.x = screenBounds.min.x;
				travelled.x = controllerMovement.x;
			}
			
			
			// The screen's vertical axis is tested on world z, and y is set along with it.
			if (transform.position.z < screenBounds.max.z)
			{
				newPosition.z = screenBounds.max.z;
				newPosition.y = screenBounds.max.y;
				travelled.y = controllerMovement.y;
			}
				
			if (transform.position.z > screenBounds.min.z)
			{
				newPosition.z = screenBounds.min.z;
                newPosition.y = screenBounds.min.y;
				travelled.y = controllerMovement.y;
				
			}
			
			transform.position = newPosition;
		}
		
		return travelled;
	}
	
	internal void SetActive(bool on)
	{
		renderer.enabled = on;
		
	}
	
	
	/// <summary>
	/// Places the finger over a level, projected onto the finger's own depth plane, then applies
	/// the same bounds as MoveMe.
	/// </summary>
	internal void SnapToLevel(Vector3 levelPosition)
	{
		// convert the worldspace position to screenspace
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(levelPosition);
		// Convert the screenspace position back to world space, at the same distance away from teh camera as the finger
		Vector3 offsetPosition = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, zPosition));
		// set our position to the new 
		transform.position = offsetPosition;
		
		CheckSafeZone();
	}
	
	internal void CheckSafeZone()
	{
		// Check if we are within bounds, and move ourselves if we're not
		Vector3 center = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, zPosition));
		screenBounds.center = center;

		DrawAABB(screenBounds, Color.red);
		
		Vector3 newPosition = transform.position;

		// Check if we have exceeded the max bounds for X+
		if (transform.position.x < screenBounds.max.x)
		{
			newPosition.x = screenBounds.max.x;
		}
		
		// Check if we have exceeded the minumum bounds for X-
		if (transform.position.x > screenBounds.min.x)
		{
			newPosition.x = screenBounds.min.x;
		}
		
		// Check max bounds, Y+, but we are on the Z axis
		if (transform.position.z < screenBounds.max.z)
		{
			newPosition.z = screenBounds.max.z;
			newPosition.y = screenBounds.max.y;
		}
		
		// Check min bounds, Y-, but we are on Z axis
		if (transform.position.z > screenBounds.min.z)
		{
			newPosition.z = screenBounds.min.z;
            newPosition.y = screenBounds.min.y;
		}
		
		transform.position = newPosition;
	}
}
