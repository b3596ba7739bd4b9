/*
 * Keeps a shadow object under myParent each frame at a fixed offset and copies the parent's
 * rotation unless lockRotation is set. It can also fade its tint colour out and then hide itself.
 * If the isEditor flag is still true after Awake, the renderer is turned off and every method
 * returns at once.
 */
using UnityEngine;

public class PlayerShadow : ObjectBase
{
	public Transform myParent;
	internal Vector3 shadowPosition;
	
	internal bool lockRotation;
	
	private bool isActive;
	
	private float fadeLerp;
	private float fadeSpeed;
	private bool fadeOut;
	
	private Color fadeColor;
	private Color fadeColorFinish;
	
	internal bool unlockYPosition;
	
	public bool lockToInitialYPosition;
	
	private float initialYPosition;
	
	private	bool isEditor;
	
	public bool overrideQualitySettings;	
	
	private void Awake()
	{
		isEditor = IsEditor();
		
		if(overrideQualitySettings){
			isEditor = false;
		}
		
		// Quality levels 0 and 1 clear the flag, as overrideQualitySettings does, so the shadow is
		// shown.
		if(QualitySettings.GetQualityLevel() == 0){
			isEditor = false;
		}
		
		if(QualitySettings.GetQualityLevel() == 1){
			isEditor = false;
		}
		
		if(isEditor){
			renderer.enabled=false;
			return;
		}else{
			renderer.enabled=true;
		}
		
		shadowPosition = new Vector3(0.08f,0.02f,0.05f);
		
		isActive = true;
		
		fadeSpeed = 0.5f;
		
		fadeColor = renderer.sharedMaterial.GetColor("_TintColor");
		// The same tint with zero alpha; the fade ends on this colour.
		fadeColorFinish = fadeColor; fadeColorFinish.a = 0f;
		
		initialYPosition = transform.position.y;
	}
	
	private void Update()
	{
		if(isEditor){
			return;
		}
		
		if(!isActive){
			return;
		}
		
		if(fadeOut){
			// At 0.5 per second the fade takes 2 s. The clamp lets fadeLerp reach exactly 1, so
			// the equality check below fires.
			fadeLerp = Mathf.Clamp(fadeLerp+Time.deltaTime*fadeSpeed,0f,1f);
			renderer.material.SetColor("_TintColor",Color.Lerp(fadeColor,fadeColorFinish,fadeLerp));
			
			if(fadeLerp==1f){
				SetState(false);
				// Puts the full tint back so that a later SetState(true) shows the shadow opaque
				// again.
				renderer.material.SetColor("_TintColor",fadeColor);
				fadeOut = false;
			}
		}
		
		Vector3 finalShadowPos = shadowPosition;
		
		// The height is the 0.02 offset alone by default, plus the parent's y when unlocked, or
		// the starting y when lockToInitialYPosition is set, which wins. With the parent at (3, 1,
		// 4) and y unlocked, the shadow sits at (3.08, 1.02, 4.05).
		if(unlockYPosition){
			finalShadowPos.y += myParent.transform.position.y;
		}
		
		if(lockToInitialYPosition){
			finalShadowPos.y = initialYPosition;
		}
		
		finalShadowPos.x += myParent.transform.position.x;
		finalShadowPos.z += myParent.transform.position.z;
				
		transform.position = finalShadowPos;
		
		if(!lockRotation){
			transform.rotation = myParent.transform.rotation;
		}
	}
	
	internal void SetState(bool on)
	{
		if(isEditor)
			return;
		
		renderer.enabled = on;
		isActive = on;
	}
	
	internal void FadeOut()
	{
		if(isEditor)
			return;
		
		fadeOut = true;
		renderer.material.SetColor("_TintColor",fadeColor);
		fadeLerp = 0;
	}
}
