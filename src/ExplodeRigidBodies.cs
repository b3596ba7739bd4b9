/*
 * Keeps child rigidbodies hidden and frozen until Activate. Activate shows them, turns their
 * colliders and physics on, and throws each with a random velocity.
 */
using UnityEngine;

public class ExplodeRigidBodies : MonoBehaviour
{
	private Rigidbody[] children;
	
	private void Awake()
	{
		children = GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody child in children)
		{
			child.renderer.enabled = false;
			child.collider.enabled = false;
			child.rigidbody.isKinematic = true;
		}
	}
	
	internal void Activate()
	{
		Vector3 velocity = Vector3.zero;
		children = GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody child in children)
		{
			child.renderer.enabled = true;
			child.collider.enabled = true;
			child.rigidbody.isKinematic = false;
			
			// Integer Random.Range excludes its maximum, so x and z are whole numbers from -4 to 3
			// and y is 2 or 3.
			velocity = new Vector3(Random.Range(-4,4),Random.Range(2,4),Random.Range(-4,4));
			child.velocity = velocity;
		}
	}
}
