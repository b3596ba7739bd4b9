/*
 * Throws child rigidbodies outward from the parent on Activate, then after timeAlive seconds
 * shrinks them to nothing and hides them. Awake precomputes each child's launch velocity and spin,
 * so Activate only applies them. Update first counts down timeAlive and then drives a shared fade
 * lerp.
 */
using UnityEngine;


public class FXPhysicsExplode : MonoBehaviour {

	private Rigidbody[] children;
	private Vector3[] 		childrenVelocity;
	private Vector3[]		childrenRotation;
	
	public float 			timeAlive = 5.0f;
	private float			fadeAwayLerp;
	private float			fadeAwaySpeed = 2.0f;
	private bool			isOn;
	private bool				isSimulating;
	void Awake () {
		
		
		children = GetComponentsInChildren<Rigidbody>();
		childrenVelocity = new Vector3[children.Length];
		childrenRotation = new Vector3[children.Length];
		Vector3 parentPos = transform.position;
		// Zeroing y on both positions keeps the launch direction horizontal; a child directly
		// above the parent normalizes to zero and gets no push.
		parentPos.y = 0;
		for(int i = 0; i < childrenVelocity.Length; i++){
			Vector3 childPos = children[i].transform.position;
			childPos.y = 0;
			childrenVelocity[i] =  (childPos - parentPos).normalized;
			childrenVelocity[i] *= Random.Range(2.0f, 4.0f);
			childrenRotation[i] = new Vector3(Random.Range(-200.0f, 200.0f), Random.Range(-200.0f, 200.0f) ,  Random.Range(-200.0f, 200.0f) );

		}
	}
	

	void Update () {
		if(!isOn){
			return;
		}
		
		if(timeAlive > 0){
			timeAlive -= Time.deltaTime;
		}else{
			// At fadeAwaySpeed 2 the shrink takes half a second.
			fadeAwayLerp += Time.deltaTime * fadeAwaySpeed;
			if(fadeAwayLerp >= 1){
				fadeAwayLerp = 1;
				isOn = false;
			}
			foreach(Rigidbody sub in children){
				// Physics and collision are switched off only on the first fade frame, while
				// isSimulating is still true.
				if(isSimulating){
					sub.isKinematic = true;
					sub.collider.enabled = false;
				}
				sub.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, fadeAwayLerp);
				if(!isOn){
					sub.renderer.enabled = false;
				}
			}
			isSimulating = false;
		}
	}
	internal void Activate(){
		for(int i = 0; i < children.Length; i++){
			children[i].collider.enabled = true;
			children[i].isKinematic = false;
			children[i].velocity = childrenVelocity[i];
			children[i].angularVelocity = childrenRotation[i];
			children[i].renderer.enabled = true;
			
		}
		isSimulating = true;
		isOn = true;
	}
}
