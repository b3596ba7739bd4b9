/*
 * A virtual stick drawn at the touch point: Activate places it and shows the stick and back,
 * UpdatePad follows the finger, and Deactivate hides all three parts.
 */
using UnityEngine;

public class TouchPad : MonoBehaviour
{
	GameObject touchPadStick;
	GameObject touchPadBack;
	GameObject touchPadStatic;
	float minThrowSize = 0.2f;
	
	//----------------------------------
	void Awake()
	{
		touchPadStick	= transform.FindChild("TouchPadStick").gameObject;	
		touchPadBack 	= transform.FindChild("TouchPadBack").gameObject;
		touchPadStatic = transform.FindChild("TouchPadStaticCenter").gameObject;
		// Starts hidden until the first touch activates it.
		SetState(false);
	}
	
	//----------------------------------
	internal void UpdatePad(Vector3 touchPosition)
	{
		
		Vector3 pos = touchPosition - transform.position;
		float length = pos.magnitude;
		// Drag distance is capped at 2 units; a touch 3 units to the right puts the stick 2 units
		// out and scales the back to 20.
		if(length > 2.0f)
		{
			length = 2.0f;	
		}
		pos.Normalize();
		// touch stick
		touchPadStick.transform.localPosition = pos*length;
		Bounds b = touchPadBack.renderer.bounds;
		b.extents = new Vector3(length, b.extents.y, length);
		
		float tempScale = length;
		// Below 0.2 the back keeps its minimum size, 2 after the factor of 10, matching the size
		// set in Activate.
		if(tempScale < minThrowSize)
		{
			tempScale = minThrowSize;
		}
		

		// touch back
		touchPadBack.transform.localScale = new Vector3(tempScale*10f, 1f, tempScale*10f);
		// Points the back along the drag direction.
		touchPadBack.transform.rotation = Quaternion.LookRotation(pos);
	}	
	
	
	//----------------------------------
	internal void Activate(Vector3 position)
	{
		transform.position = position;
		touchPadStick.transform.localPosition 	= Vector3.zero;
		touchPadBack.transform.localScale 		= new Vector3(2, 1, 2);
		touchPadBack.transform.localScale 		= new Vector3(minThrowSize*10f, 1f, minThrowSize*10f);
		touchPadStatic.renderer.enabled = false;
		touchPadBack.renderer.enabled = true;
		touchPadStick.renderer.enabled = true;
	}
	
	//----------------------------------
	internal void Deactivate()
	{
		SetState(false);
	}
	
	//----------------------------------
	void SetState(bool on)
	{
		touchPadStick.renderer.enabled = 	on;
		touchPadBack.renderer.enabled 	=	on;	
		touchPadStatic.renderer.enabled	=	on;
	}
}
