/*
 * Shows or hides every renderer under this object; startInvisible hides them as soon as Awake has
 * collected them.
 */
using UnityEngine;

public class FXTriggerVisible : MonoBehaviour {
	
	
	Renderer[] myRenders;
	public bool startInvisible;
	void Awake () {
		myRenders = GetComponentsInChildren<Renderer>();
		if(startInvisible){
			SetState(false);
		}
	}
	
	internal void SetState(bool on){
		if(on){
			foreach(Renderer r in myRenders){
				r.enabled = true;
			}
			return;
		}
		if(!on){
			foreach(Renderer r in myRenders){
				r.enabled = false;
			}
		}
	}
}
