/*
 * Base for tutorials that fake touch input: RightMouse shows a pressed or released pointer, and
 * GetMousePosition gives the pointer icon's screen position.
 */
using UnityEngine;

public class ObjectiveTutorial : Objective {
	public FXLerpPosition touchPointerIcon;
	public FXMaterialFlopper touchPointerIconFlopper;
	public FXTrigger touchPointerFX;
	
	internal bool rightMouseDown;
	
	internal Vector3 GetMousePosition (){
		return Camera.main.WorldToScreenPoint(touchPointerIcon.transform.position);
	}
	
	protected void RightMouse(bool on)
    {
		touchPointerIconFlopper.SetState(on);
		rightMouseDown = on;
		touchPointerFX.Activate();
	}
}
