/*
 * Marks a possible spawn point with an editor icon; BulletPickup gathers every instance when it
 * initialises.
 */
using UnityEngine;

public class BulletPickupLocation : MonoBehaviour
{
	void OnDrawGizmos ()
	{
		Gizmos.DrawIcon(transform.position, "BulletPickupLocation.png");	
	}
}
