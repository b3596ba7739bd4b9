/*
 * Times from Awake until something on layer 11 collides, then prints the final time every frame.
 */
using UnityEngine;

public class TestTimer : MonoBehaviour {
	
	bool isOn;
	
	float timer;
	
	void Awake () {
		isOn = true;
	}
	
	void Update () {
		if(isOn) {
			timer += Time.deltaTime;
		} else {
			print("final time: "+timer);
		}
	}

	void OnCollisionEnter(Collision collision) {
        if (collision.collider.gameObject.layer == 11) {			
			isOn = false;
		}
	}
	
	
	
}
