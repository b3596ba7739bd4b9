using UnityEngine;

/// <summary>
/// Adjusts an object in Awake for the editor or a device: it may hide or deactivate it, swap in the
/// IOSMaterialSet materials, or shift it by editorPositionOffset. Quality level 0 counts as a
/// device even inside the editor.
/// </summary>
public class VersionControl : ObjectBase
{
	public bool		disableObjectInEditMode;
	public bool		disableRenderInEditMode;
	public bool		disabledRenderInIOS;
	public bool		disableObjectInIOS;
	
	
	public Vector3	editorPositionOffset;
	
	public Material[]	IOSMaterialSet;
	

	bool			isEditor;



	//-------------------------------
	void Awake()
	{
		isEditor = IsEditor();
		
		// checks to see if we are running the simulator... also its EDITOR so...
		if(QualitySettings.GetQualityLevel() == 0)
		{
			isEditor = false;	
		}
		
		if(QualitySettings.GetQualityLevel() == 0)
		{
			isEditor = false;	
		}
		
		// object control
		if(disableObjectInEditMode && isEditor)
		{
			gameObject.SetActive(false);
		}
		
		
		if(disableObjectInIOS && !isEditor)
		{
			// GetComponentsInChildren includes this transform, so the whole hierarchy is
			// deactivated.
			Transform[] transforms = GetComponentsInChildren<Transform>();
			foreach(Transform trans in transforms)
			{
				trans.gameObject.SetActive(false);	
			}

		}

		if(disableRenderInEditMode && isEditor)
		{
			renderer.enabled = false;	
		}

		if(disabledRenderInIOS && !isEditor)
		{
			renderer.enabled = false;	
		}
		
		if(!isEditor && IOSMaterialSet.Length > 0)
		{
			renderer.sharedMaterials = IOSMaterialSet;
		}
		
		//position
		if(isEditor)
		{
			transform.position += editorPositionOffset;
		}
		
	}

	//-------------------------------
	internal void SetRenderActive(bool on)
	{
		// Only re-enables the renderer in editor mode, and only if the editor flag did not hide
		// it; it never turns the renderer off.
		if(!on || !isEditor || disableRenderInEditMode)
		{
			return;	
		}
		
		renderer.enabled = true;
	}
}
