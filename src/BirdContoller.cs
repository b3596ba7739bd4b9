/*
 * Every half second, rolls a 10% chance to launch the first idle child bird from a random point on
 * the border of the minSize–maxSize rectangle, at this object's height. The bird heads roughly
 * toward the world origin, with up to 3 units of random sideways jitter.
 */
using UnityEngine;

public class BirdContoller : MonoBehaviour {
	
	public Vector3 minSize;
	public Vector3 maxSize;
	Bird[] myBirds;
	float chanceToFlyBird;
	
	float timeBeforeBirdFly;
	
	void OnDrawGizmos () {
		float y = transform.position.y;
		Gizmos.DrawLine (new Vector3 (minSize.x, y, minSize.z), new Vector3 (maxSize.x, y, minSize.z));
		Gizmos.DrawLine (new Vector3 (maxSize.x, y, minSize.z), new Vector3 (maxSize.x, y, maxSize.z));
		Gizmos.DrawLine (new Vector3 (maxSize.x, y, maxSize.z), new Vector3 (minSize.x, y, maxSize.z));
		Gizmos.DrawLine (new Vector3 (minSize.x, y, maxSize.z), new Vector3 (minSize.x, y, minSize.z));
	}
	
	void Awake () {
		chanceToFlyBird = 0.1f;
		timeBeforeBirdFly = 0.5f;
		
		myBirds = GetComponentsInChildren <Bird> ();	
	}
	
	void Update () {
		// The timer reloads to 0.5, so a roll happens about twice a second. While birds are free,
		// that averages one launch every five seconds.
		if (timeBeforeBirdFly > 0.0f) {
			timeBeforeBirdFly -= Time.deltaTime;	
		}
		
		if (timeBeforeBirdFly <= 0.0f) {
			timeBeforeBirdFly = 0.5f;
			if (Random.value < chanceToFlyBird) {
				FlyBird ();	
			}
		}
	}
	
	void FlyBird () {
		foreach (Bird theBird in myBirds) {
			if (!theBird.isOn) {
				
				Vector3 theEnd = transform.position;
				
				theEnd.x = Random.Range (minSize.x, maxSize.x);
				theEnd.z = Random.Range (minSize.z, maxSize.z);
				
				if (Random.value < 0.5f) {
					if (Random.value < 0.5f) {
						theEnd.x = minSize.x;	
					}
					else {
						theEnd.x = maxSize.x;	
					}
				}
				else {
					if (Random.value < 0.5f) {
						theEnd.z = minSize.z;	
					}
					else {
						theEnd.z = maxSize.z;	
					}
				}
				
				theEnd.y = transform.position.y;
				
				
				theBird.transform.position = theEnd;
				// Negating the start position aims the bird at the world origin. For example, a
				// start at (20, y, 0) gives a direction near (-20, 0, 0) before the jitter is
				// added.
				Vector3 tempVec = (theBird.transform.position) * -1.0f;
				tempVec.x += Random.Range (-3f, 3f);
				tempVec.z += Random.Range (-3f, 3f);
				tempVec.y = 0.0f;
				
				theBird.ActivateMe (tempVec);
				break;	
			}
		}
	}
}
