using UnityEngine;

/// <summary>
/// Click state for manholes
/// </summary>
public struct ManholeClick
{
	internal bool mouseDown;		// Current frame touching
	internal bool mouseDown0;		// Last frame
	
	internal bool isDisabled;		// Has it been touched and needs release first
	
	internal ManHole whichManhole;
	internal ManHole initialTouchingManhole;
	
	// Just touched a new manhole
	internal bool NewTouch()
	{
		// True only on the frame the press begins, so holding down does not trigger again.
		if(mouseDown && !mouseDown0)
		{
			return true;
		}
		
		return false;
	}
}
