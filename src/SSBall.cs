/*
 * Plays its attached audio each time any collider enters its trigger.
 */
using UnityEngine;

public class SSBall : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		audio.Play();
	}
}
