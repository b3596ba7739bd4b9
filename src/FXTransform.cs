/*
 * While on, grows the object's local scale by scaleTransform per second and rotates it by
 * rotationTransform each frame. SetState restores the starting scale and rotation captured in
 * Awake and shows or hides the renderer.
 */
using UnityEngine;

public class FXTransform : MonoBehaviour {

	
	public Vector3 			scaleTransform;
	public Vector3 			rotationTransform;
	
	
	private Vector3			startScale;
	private Quaternion		startRotation;
	private Vector3			currentScale;
	
	private bool				isOn;
	void Awake () {
		
		startRotation = transform.rotation;
		startScale = transform.localScale;
		currentScale = startScale;
	}
	

	void Update () {
		if(!isOn){
			return;
		}
		currentScale += (scaleTransform * Time.deltaTime);
		transform.localScale = currentScale;
		
		transform.Rotate(rotationTransform);
	}
	
	internal void SetState(bool on){
		currentScale = startScale;
		transform.localScale = startScale;
		transform.rotation = startRotation;
		renderer.enabled = on;
		isOn = on;
	}
}
