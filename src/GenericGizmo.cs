/*
 * Editor marker: draws an icon and turns to face lookAtTarget while gizmos draw. Awake deactivates
 * its object unless dontDisableOnStart is set.
 */
using UnityEngine;

public class GenericGizmo : MonoBehaviour {
	public Transform lookAtTarget;
	public bool dontDisableOnStart;
   
    void OnDrawGizmos () {
    	Gizmos.DrawIcon (transform.position, "Generic.tga");
    	if(lookAtTarget) {
    		transform.LookAt(lookAtTarget);	
    	}
    }
    
    void Awake() {
    	if(!dontDisableOnStart) {
   			gameObject.SetActive(false);	
    	}
    }
}
