using UnityEngine;

/// <summary>
/// Applies iPhoneScale and iPhoneOffset once on an iPhone outside the editor.
/// </summary>
public class VersionResizer : ObjectBase
{
	public bool	addToAnimation;
	
	public Vector3 iPhoneScale 	= new Vector3(1,1,1);
	public Vector3 iPhoneOffset = new Vector3(0,0,0);
	
	//-------------------------------
	void Awake()
	{
		bool isThisEditor 		= false;
		bool isThisIphone 		= false;
		
		isThisEditor = IsEditor();
		
		if(!isThisEditor)
		{
			isThisIphone = IsIphone();
		}
		
		if(!isThisEditor && isThisIphone)
		{
			transform.localScale = iPhoneScale;
			transform.position += iPhoneOffset;
		}
		
	}
	
	//----------------------------------
	void LateUpdate()
	{
		
		if(!addToAnimation)return;
		
		// Runs after the animation writes its scale each frame and multiplies it, so an animated
		// scale of 2 with iPhoneScale.x of 0.5 becomes 1; this happens on every platform.
		if(animation.isPlaying)
		{
			Vector3 theScale = transform.localScale;
			theScale.x *= iPhoneScale.x;
			theScale.y *= iPhoneScale.y;
			theScale.z *= iPhoneScale.z;
			transform.localScale = theScale;
		}
	}
	
}
