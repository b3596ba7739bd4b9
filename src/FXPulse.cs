/*
 * Animates a node's scale between its nominal size and zero. AnimateMe shrinks the node from
 * nominal to zero and grows it back, while FlashMe only grows it from zero. Update runs
 * UpdateAnimation while isAnimating is set. Activate and Deactivate toggle child mesh renderers
 * separately from the scale.
 */
using UnityEngine;

public class FXPulse : MonoBehaviour {
	
	/// <summary>
	/// Controls tiny-to-nominal animation of growth.
	/// </summary>
	
	public bool		startOff;

	internal bool		isActive;
	
	private float 	scaleLerp;
	private float 	scaleSpeed;
	private bool 	 	scaleDown;
	private bool  		scaleUp;
	private bool 		isAnimating;
	
	private Vector3 	nominalScale;

	public float speedMultipler = 1.0f;

	public	Transform animationNode;
	
	private bool 		isInitialized;
	void Start(){
		Init();
	}
	
	/// <summary>
	/// Guarded so that repeated calls keep the first captured nominal scale; animationNode defaults
	/// to this transform.
	/// </summary>
	internal virtual void Init () {
		
		if(isInitialized){
			return;
		}
		
		isInitialized = true;
		
		if(!animationNode){
			animationNode = transform;
		}
		nominalScale = animationNode.localScale;
		
		isAnimating = false;
		scaleDown = false;
		scaleUp = false;
		scaleSpeed = 5.0f; 
		
		// The base speed of 5 is multiplied by speedMultipler; with a multiplier of 1 each phase
		// lasts about 0.2 seconds.
		scaleSpeed *= speedMultipler;
		
		scaleLerp = 0;
	
		if(startOff){
			// startOff zeroes this transform's scale, not animationNode's, after the nominal scale
			// has been captured.
			transform.localScale = Vector3.zero;
		}
	
	}


	void Update () {
		if(isAnimating){
			UpdateAnimation();
		}
	}
	
	public void Deactivate(){
		isActive = false;
		MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer m in renders){
			m.enabled = false;
		}
	}
	
	public void Activate(){
		isActive = true;
		MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer m in renders){
			m.enabled = true;
		}
	}
	
	void UpdateAnimation(){
		if(scaleDown){
			scaleLerp += Time.deltaTime * scaleSpeed;
			if(scaleLerp >= 1.0f){
				scaleLerp = 0.0f;
				scaleUp = true;
				scaleDown = false;
				animationNode.localScale = Vector3.zero;
				// Returning here skips a grow step, so the grow phase starts from zero on the next
				// frame.
				return;
			}else{
				animationNode.localScale = Vector3.Lerp(nominalScale, Vector3.zero, scaleLerp);	
			}
		}
		
		if(scaleUp){
			scaleLerp += Time.deltaTime * scaleSpeed;
			if(scaleLerp >= 1.0f){
				scaleUp = false;
				scaleDown = false;
				
				animationNode.localScale = nominalScale;
				isAnimating = false;
			}else{
				animationNode.localScale = Vector3.Lerp(Vector3.zero,nominalScale, scaleLerp);
			}
		}
	}
	
	internal void AnimateMe(){
		isAnimating = true;
		animationNode.localScale = nominalScale;
		scaleDown = true;
		scaleLerp = 0;
	}
	
	internal void FlashMe(){
		
		isAnimating = true;
		animationNode.localScale = Vector3.zero;
		scaleUp = true;
		scaleLerp = 0;
	}
	
	
}
