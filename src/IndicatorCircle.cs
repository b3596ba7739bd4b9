/*
 * Keeps its child renderer hidden until Activate shows it and plays the default animation;
 * Finished hides it again.
 */
using UnityEngine;

public class IndicatorCircle : MonoBehaviour {

	Renderer render;

	void Awake() {
		render = GetComponentInChildren<Renderer>();
		render.enabled = false;
	}
	
	public void Finished() {
		render.enabled = false;
	}
	
	internal void Activate() {
		render.enabled = true;
		animation.Play();
	}
}
