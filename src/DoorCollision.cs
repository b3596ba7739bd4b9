/*
 * Counts layer-11 and layer-15 objects inside the door's trigger so that Door can refuse to close
 * on them. Layer-15 objects also hold a reference to this component while inside. The count is
 * clamped at zero because ResetMe can zero it while objects are still inside.
 */
using UnityEngine;

public class DoorCollision : MonoBehaviour
{
	int numContacts;
	
	void OnTriggerEnter ( Collider collider )
	{		
		if(collider.gameObject.layer == 11) {
			numContacts++;
		}
		
		if(collider.gameObject.layer == 15) {
			collider.GetComponent<Enemy>().inDoorCollision = this;
			numContacts++;
		}
	}
	
	void OnTriggerExit ( Collider collider )
	{		
		if(collider.gameObject.layer == 15) {
			collider.GetComponent<Enemy>().inDoorCollision = null;
			numContacts--;
		}
		
		if(collider.gameObject.layer == 11) {
			numContacts--;
		}
		
		if(numContacts<0) {
			numContacts=0;
		}
	}
	
	internal void ResetMe ()
	{
		numContacts=0;
	}
	
	internal void RemoveContact ()
	{
		numContacts--;
		if(numContacts<0) {
			numContacts=0;
		}
	}
	
	internal bool HasContacts ()
	{
		if(numContacts>0) {
			return true;	
		}
		return false;
	}
	

}
