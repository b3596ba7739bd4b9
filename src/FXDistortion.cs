/*
 * After Activate, fades the material's _BumpAmt from its starting value to 0 over fadeSpeed
 * seconds, then hides the renderer and its FXTransform. When IsEditor() returns false, the
 * renderer stays hidden and every method returns early.
 */
using UnityEngine;

public class FXDistortion : ObjectBase
{	
	private bool isActive;
	
	private float lerp;
	private float speed;
	
	public float fadeSpeed;
	
	private bool isEditor;
	private float startDistortion;
	
	private FXTransform fxTransform;
	
	private void Awake()
	{		
		isEditor = IsEditor();
		
		if(!isEditor)
		{
			renderer.enabled = false;
			return;
		}
		
		// For example, a fadeSpeed of 0.5 gives a speed of 2, so lerp reaches 1 in half a second.
		speed = 1 / fadeSpeed;
		
		startDistortion = renderer.material.GetFloat("_BumpAmt");
		
		fxTransform = GetComponent<FXTransform>();
				
		renderer.enabled = false;
	}

	private void Update()
	{	
		if(!isActive)
		{
			return;
		}
		
		if(!isEditor)
		{
			return;
		}
		
		lerp = Mathf.Clamp(lerp + Time.deltaTime * speed , 0, 1);
		
		renderer.material.SetFloat("_BumpAmt", Mathf.Lerp(startDistortion, 0, lerp));
		
		if(lerp == 1)
		{
			renderer.enabled = false;
			if(fxTransform)
			{
				fxTransform.SetState(false);
			}
			isActive = false;
		}
	}
	
	internal void Activate()
	{		
		if(!isEditor)
		{
			return;
		}
		
		renderer.material.SetFloat("_BumpAmt", startDistortion);
		
		lerp = 0;
		renderer.enabled = true;
		
		isActive = true;
		
		if(fxTransform)
		{
			fxTransform.SetState(true);
		}
	}
	
	internal void SetState(bool on)
	{	
		if(!isEditor)
		{
			return;
		}
		
		renderer.enabled = on;
		
		isActive = on;
		
		if(fxTransform)
		{
			// The FXTransform is passed false whether on is true or false.
			fxTransform.SetState(false);	
		}
	}
}
