using UnityEngine;

public class FXMaterialFlopper : MonoBehaviour {
	
	///<summary>
	/// Quick and dirty 2-sided Flip off/on animation.
	///</summary>
	
	public Material[]		flipMaterial;
	private Material[]  		originalMaterial;
	
	// Use this for initialization
	void Awake () {
		originalMaterial = renderer.sharedMaterials;
	}
	

	/// <summary>
	/// Unlike the flipper, this is a plain two-state switch with no timer; true shows flipMaterial,
	/// false restores the materials captured in Awake.
	/// </summary>
	internal void SetState(bool on){
		if(on){
			renderer.sharedMaterials = flipMaterial;
		}else{
			renderer.sharedMaterials = originalMaterial;
		}
	}

}
