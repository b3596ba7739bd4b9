/*
 * Keeps a level-select figure upright and facing the camera every frame, and animates its moves.
 * MoveMe shrinks the figure to zero, jumps it to the new spot while it is invisible, then grows it
 * back. Activate runs only the grow phase. Deactivate hides the child renderers.
 */
using UnityEngine;

public class LevelSelectPlayer : MonoBehaviour
{
	private float scaleLerp;
	private float scaleSpeed;
	private bool scaleDown;
	private bool scaleUp;
	
	private bool isOn;
	
	/// <summary>
	/// Recorded in Awake; both scale phases lerp to or from this value.
	/// </summary>
	private Vector3 nominalScale;
	private Vector3 newPosition;
	
	
	void Awake()
	{
		// Records the initial scale of the figure
		nominalScale = transform.localScale;
		scaleSpeed = 10.0f;
	}
	
	void Update()
	{
		// we rotate to face the camera, but keep the figure
		// upright, so it doesnt lean over to look at the camera
		Quaternion targetRotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position, Vector3.up);
        Vector3 euler = targetRotation.eulerAngles;

        // Clearing the pitch keeps the figure upright instead of tilting it toward the camera.
        euler.x = 0;
        transform.rotation = Quaternion.Euler(euler);
        // LookRotation pointed away from the camera, so turning 180 degrees makes the front face
        // it.
        transform.Rotate(0, 180, 0);
        
        if (isOn == false)
        	return;
        
        if (scaleDown == true)
        {
        	scaleLerp += Time.deltaTime * scaleSpeed;
        	
        	// At scaleSpeed 10, each phase lasts about 0.1 s. The position changes only at zero
        	// scale, so the jump is never seen, and the return delays the grow phase by one frame.
        	if (scaleLerp >= 1.0f)
        	{
        		scaleLerp = 0;
        		scaleUp = true;
        		scaleDown = false;
        		transform.position = newPosition;
        		transform.localScale = Vector3.zero;
        		return;
        	}
        	else
        	{
	        	transform.localScale = Vector3.Lerp(nominalScale, Vector3.zero, scaleLerp);
        	}
        }
        
        if (scaleUp == true)
        {
        	scaleLerp += Time.deltaTime * scaleSpeed;
        	
        	if (scaleLerp >= 1.0f)
        	{
        		scaleUp = false;
        		scaleDown = false;
        		transform.localScale = nominalScale;
        		isOn = false;
        	}
        	else
        	{
	        	transform.localScale = Vector3.Lerp(Vector3.zero, nominalScale, scaleLerp);
        	}

        }
	}
	
	/// <summary>
	/// Calling this mid-animation restarts from full scale at the current position.
	/// </summary>
	internal void MoveMe(Vector3 whichPosition)
	{
		isOn = true;
		transform.localScale = nominalScale;
		scaleDown = true;
		scaleUp = false;
		scaleLerp = 0;
		newPosition = whichPosition;
	}
	
	internal void Deactivate()
	{
		transform.FindChild("Jones").renderer.enabled = false;
		transform.FindChild("JonesShadow").renderer.enabled = false;
	}
	
	internal void Activate()
	{
		isOn = true;
		transform.localScale = Vector3.zero;
		scaleUp = true;
		
		transform.FindChild("Jones").renderer.enabled = true;
		transform.FindChild("JonesShadow").renderer.enabled = true;
	}
}
