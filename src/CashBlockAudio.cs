/*
 * Plays this object's sound when a layer-8 collider hits it with a squared impact force above 1,
 * with the volume and pitch varied on each hit.
 */
using UnityEngine;

public class CashBlockAudio : MonoBehaviour
{	
	void OnCollisionEnter ( Collision collision )
	{
		if(collision.collider.gameObject.layer==8) {
			if(collision.impactForceSum.sqrMagnitude > 1.0f ) {
				audio.volume = Random.Range(0.6f, 8.0f);
				audio.pitch = Random.Range(0.9f, 1.0f);
				audio.Play();
			}
		}
	}

}
