/*
 * Fast-forwards the attached particle emitter by ten one-second steps on Awake.
 */
using UnityEngine;

public class FXSimulateParticles : MonoBehaviour {
	void Awake () {
	
		for(int i = 0; i < 10; i++){
			particleEmitter.Simulate(1.0f);
		}
		
	}
}
