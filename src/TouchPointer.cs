using UnityEngine;

/// <summary>
/// A pointer marker that Activate and DeActivate show and hide, and whose shared material is
/// swapped to match a TouchColor. It starts hidden and purple, and is doubled in size on an iPhone
/// outside the editor.
/// </summary>
public class TouchPointer : ObjectBase
{
	bool			isActive;
	
	public Material touchPointerGreen;
	public Material touchPointerOrange;
	public Material touchPointerPurple;
	public Material touchPointerRed;
	TouchColor	currentColor;
	
	//----------------------------------
	void Awake()
	{
		renderer.enabled = false;
		renderer.sharedMaterial = touchPointerPurple;
		currentColor = TouchColor.Purple;
		
		if(!IsEditor() && IsIphone())
		{
			transform.localScale *= 2.0f;
		}
	}
	
	//----------------------------------
	internal void Activate()
	{
		// Both toggles return early when already in the wanted state, so repeated calls change
		// nothing after the first.
		if(isActive)return;
		
		renderer.enabled= true;
		isActive = true;
	}
	
	//----------------------------------
	internal void DeActivate()
	{
		if(!isActive)return;
		renderer.enabled = false;
		isActive = false;

	}
	
	//----------------------------------
	internal void SetMaterial(TouchColor theColor)
	{
		//dont set the same color twice!
		if(currentColor == theColor)
		{
			return;	
		}
		
		// A TouchColor other than these four leaves both the material and currentColor unchanged.
		if(theColor == TouchColor.Purple)
		{
			renderer.sharedMaterial = touchPointerPurple;
			currentColor = TouchColor.Purple;
		}
		else if(theColor == TouchColor.Orange)
		{
			
			renderer.sharedMaterial = touchPointerOrange;
			currentColor = TouchColor.Orange;
		}
		else if(theColor == TouchColor.Green)
		{
			renderer.sharedMaterial = touchPointerGreen;
			currentColor = TouchColor.Green;
		}
		
		if(theColor == TouchColor.Red)
		{
			renderer.sharedMaterial = touchPointerRed;
			currentColor = TouchColor.Red;
		}
	}	
	
}
