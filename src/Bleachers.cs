/*
 * Starts the idle animation at a random point and speed, so that copies do not move in unison.
 */
using UnityEngine;

public class Bleachers : MonoBehaviour {
	
	void Awake () {
		
		animation ["idle"].normalizedTime = Random.Range (0.0f, 1.0f);
		animation ["idle"].normalizedSpeed = Random.Range (0.8f, 1.0f);
	}

}
