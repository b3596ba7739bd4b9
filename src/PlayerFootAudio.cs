/*
 * Plays a footstep sound with two values randomised between 0.9 and 1 whenever its trigger touches
 * a layer 8 collider. SetState turns detection on or off.
 */
using UnityEngine;

public class PlayerFootAudio : MonoBehaviour
{
	Rigidbody myRigidBody;
	AudioControl audioControl;
	void Awake ()
	{
		audioControl = Camera.main.GetComponent <GameControl> ().GetAudioControl ();
	}

	internal void SetState (bool on)
	{
		collider.enabled = on;
	}

	void OnTriggerEnter (Collider collider)
	{
		if (collider.gameObject.layer == 8) {
			audioControl.PlaySound (AudioAsset.footStep, Random.Range (0.9f, 1f), Random.Range (0.9f, 1f), 0);
		}
	}
}
