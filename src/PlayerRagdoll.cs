/*
 * Keeps a ragdoll hidden and physics-frozen until Activate. Activate turns its renderers and
 * colliders on, snaps each bone to the same-named bone of a source hierarchy and gives every
 * rigidbody the same launch velocity.
 */
using UnityEngine;

public class PlayerRagdoll : MonoBehaviour
{
	private void Awake()
	{
		SetState(false);
	}
	
	internal void Activate(Transform source,Vector3 velocity)
	{
		// Physics is switched on first so that the velocity set during the copy lands on bodies
		// that are no longer kinematic.
		SetState(true);
		
		CopyTransformsRecurse(source, transform, velocity);
	}

	private void CopyTransformsRecurse(Transform src, Transform dst, Vector3 velocity)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		
		Rigidbody rigidBody = dst.GetComponent<Rigidbody>();
		
		if(rigidBody != null){
			rigidBody.velocity = velocity;
		}
		
		// A child with no same-named direct child under src keeps its pose, and its whole subtree
		// is skipped.
		foreach(Transform child in dst)
		{    
			var curSrc = src.Find(child.name);
			
			if(curSrc)
			{
				CopyTransformsRecurse(curSrc, child, velocity);
			}
		}
	}	
	
	public void SetState(bool on)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		foreach(Renderer renderer in renderers){
			renderer.enabled = on;
		}
		
		// Each collider must have an attached rigidbody, or the rigidbody accesses below throw.
		Collider[] colliders = GetComponentsInChildren<Collider>();
		
		foreach(Collider collider in colliders){
			
			collider.enabled = on;
			
			if(on){
				collider.rigidbody.useGravity = true;
				collider.rigidbody.isKinematic = false;
			}else{
				collider.rigidbody.useGravity = false;
				collider.rigidbody.isKinematic = true;
			}
		}
	}
}
