/*
 * Swaps a renderer's shared materials between its original set and flipMaterial every flipTime
 * seconds while active, then stops after numFlips swaps. Activate starts a run with a fresh count,
 * and SetStaticState stops any run and shows one set at once.
 */
using UnityEngine;

public class FXMaterialFlipper : MonoBehaviour {
	
	///<summary>
	/// Quick and dirty 1-sided Flip off/on animation.
	///</summary>
	
	public Material[]		flipMaterial;

	private Material[]  		originalMaterial;

	public float			flipTime;
	
	private float			flipTimer;
	public int 			numFlips;
	private int 			currentNumFlips;
		
	private bool			isActive;
	private bool 			flipped;
	
	public bool startsOff;
	void Awake(){
		flipTimer = flipTime;
		flipped = false;
		
		originalMaterial = renderer.sharedMaterials;
		
		if(!startsOff){
			isActive = true;
		}else{
			isActive = false;
		}
		
	}

	void Update () {
		if(!isActive){
			return;
		}
		flipTimer -= Time.deltaTime;
		if(flipTimer <= 0){
			flipTimer = flipTime;
			flipped = !flipped;
			
			if(flipped){
				renderer.sharedMaterials = flipMaterial;
			}else{
				renderer.sharedMaterials = originalMaterial;
			}
			// The count drops by one per swap, and the run stops only when it reaches exactly
			// zero, so numFlips 2 gives one swap out and one back.
			currentNumFlips--;
			if(currentNumFlips == 0){
				isActive = false;
			}
		}
	}
	
	internal void Activate(){
		isActive = true;
			currentNumFlips = numFlips;
	}

	internal void SetStaticState(bool on){
		currentNumFlips = numFlips;
		isActive = false;
		if(on){
			renderer.sharedMaterials = flipMaterial;
		}else{
			renderer.sharedMaterials = originalMaterial;
		}
	}
	
}
