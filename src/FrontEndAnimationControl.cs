/*
 * Plays a staged slide-in and slide-out for four groups of FrontEndAnimatedObject. Init has every
 * object record its end position and jump to its start, then optionally starts forward play.
 * Update drives RunForward and RunBack each frame; forward moves group1 through group4 in turn
 * from start to end after a delay, and backward moves group4 through group1 from end to start. One
 * shared lerp value and four flags track which group is moving, so groups run one after another.
 */
using UnityEngine;

public class FrontEndAnimationControl : MonoBehaviour {
	
	/// <summary>
	/// Delay in seconds before forward play moves group1; it is copied into startTimer and counted
	/// down in RunForward, and backward play has no delay.
	/// </summary>
	public float startTime;
	private float startTimer;
	
	public bool dontPlayAutomatically;
	
	public float speedMultiplier = 1.0f;
	
	public FrontEndAnimatedObject[] group1;
	public FrontEndAnimatedObject[] group2;
	public FrontEndAnimatedObject[] group3;
	public FrontEndAnimatedObject[] group4;
	
	private bool animateGroup1 = false;
	private bool animateGroup2 = false;
	private bool animateGroup3 = false;
	private bool animateGroup4 = false;
	
	/// <summary>
	/// Shared progress from 0 to 1 for the moving group; PlayForwards and PlayBackwards each set a
	/// single group flag, and every group hands on to the next by clearing its own flag.
	/// </summary>
	private float lerp 	= 0;
	private float speed = 0;
	
	private bool isOn = false;
	
	private bool isOnBack = false;
	
	
	/// <summary>
	/// Must run before playing or snapping, because it is what gives each object its start and end
	/// positions.
	/// </summary>
	internal void Init() {
		foreach(FrontEndAnimatedObject obj in group1) {
			obj.Init();	
		}

		foreach(FrontEndAnimatedObject obj in group2) {
			obj.Init();	
		}

		foreach(FrontEndAnimatedObject obj in group3) {
			obj.Init();	
		}
		
		foreach(FrontEndAnimatedObject obj in group4) {
			obj.Init();	
		}
		
		// 3.333 lerp units per second makes each group take 0.3 s; a speedMultiplier of 2 halves
		// that to 0.15 s. speed is rebuilt from the base value on each call, so repeated calls
		// don't compound the multiplier.
		speed = 3.333333333f; // distance / time
		speed *= speedMultiplier;
		
		if(!dontPlayAutomatically) PlayForwards();
	}
	
	/// <summary>
	/// Snaps without animation; before Init the position fields are still zero vectors.
	/// </summary>
	internal void SetAtStartPositions() {
		foreach(FrontEndAnimatedObject obj in group1) {
			obj.transform.localPosition = obj.startPosition;	
		}
		
		foreach(FrontEndAnimatedObject obj in group2) {
			obj.transform.localPosition = obj.startPosition;	
		}
		
		foreach(FrontEndAnimatedObject obj in group3) {
			obj.transform.localPosition = obj.startPosition;	
		}
		
		foreach(FrontEndAnimatedObject obj in group4) {
			obj.transform.localPosition = obj.startPosition;	
		}
	}
	
	internal void SetAtEndPositions() {
		foreach(FrontEndAnimatedObject obj in group1) {
			obj.transform.localPosition = obj.endPosition;	
		}
		
		foreach(FrontEndAnimatedObject obj in group2) {
			obj.transform.localPosition = obj.endPosition;	
		}
		
		foreach(FrontEndAnimatedObject obj in group3) {
			obj.transform.localPosition = obj.endPosition;	
		}
		
		foreach(FrontEndAnimatedObject obj in group4) {
			obj.transform.localPosition = obj.endPosition;	
		}
	}
	
	
	/// <summary>
	/// Restarts from group1 with the delay reset; isOnBack is left as it was.
	/// </summary>
	internal void PlayForwards() {
		isOn = true;	
		
		animateGroup1 = true;
		animateGroup2 = false;
		animateGroup3 = false;
		animateGroup4 = false;
		
		startTimer = startTime;
		lerp = 0;
	}
	
	/// <summary>
	/// Both directions can be active in the same frame, and they share lerp and the group flags.
	/// </summary>
	void Update() {
		if(isOn)
			RunForward();
		
		if(isOnBack)
			RunBack();
	}
	

	internal void PlayBackwards() {
		isOnBack = true;
		
		animateGroup1 = false;
		animateGroup2 = false;
		animateGroup3 = false;
		animateGroup4 = true;
		
		lerp = 0;
	}
	
	private void RunForward() {
		// While the delay counts down nothing moves, so the objects stay at the start positions
		// Init gave them.
		if(startTimer > 0) {
			startTimer -= Time.deltaTime;	
			return;
		}
			
		if(animateGroup1) {
			lerp += Time.deltaTime * speed;
			// On finishing, the group is snapped exactly to its end, because lerp can overshoot 1.
			// The next group's flag is then set, and its block below runs in this same frame. An
			// empty group finishes at once, so a run of empty groups passes in a single frame.
			if(lerp >= 1 || group1.Length == 0) {
				lerp = 0;
				animateGroup1 = false;
				animateGroup2 = true;
				foreach(FrontEndAnimatedObject obj in group1) {
					obj.transform.localPosition = obj.endPosition;
				}
			} else {	
				foreach(FrontEndAnimatedObject obj in group1) {
					obj.transform.localPosition = Vector3.Lerp(obj.startPosition, obj.endPosition, lerp);
				}
			}
		}
		
		if(animateGroup2) {
			lerp += Time.deltaTime * speed;
			if(lerp >= 1 || group2.Length == 0) {
				lerp = 0;
				animateGroup2 = false;
				animateGroup3 = true;
				foreach(FrontEndAnimatedObject obj in group2) {
					obj.transform.localPosition = obj.endPosition;
				}
			} else {
				foreach(FrontEndAnimatedObject obj in group2) {
					obj.transform.localPosition = Vector3.Lerp(obj.startPosition, obj.endPosition, lerp);
				}
			}
		}
		
		if(animateGroup3) {
			lerp += Time.deltaTime * speed;
			if(lerp >= 1 || group3.Length == 0) {
				lerp = 0;
				animateGroup3 = false;
				animateGroup4 = true;
				foreach(FrontEndAnimatedObject obj in group3) {
					obj.transform.localPosition = obj.endPosition;
				}
			} else {
				foreach(FrontEndAnimatedObject obj in group3) {
					obj.transform.localPosition = Vector3.Lerp(obj.startPosition, obj.endPosition, lerp);
				}
			}
		}
		
		if(animateGroup4) {
			lerp += Time.deltaTime * speed;
			if(lerp >= 1 || group4.Length == 0) {
				lerp = 0;
				animateGroup4 = false;		
				// Last group done: forward play stops.
				isOn = false;
				foreach(FrontEndAnimatedObject obj in group4) {
					obj.transform.localPosition = obj.endPosition;
				}
			} else {
				foreach(FrontEndAnimatedObject obj in group4) {
					obj.transform.localPosition = Vector3.Lerp(obj.startPosition, obj.endPosition, lerp);
				}
			}
		}
	}
	
	private void RunBack() {
		if(animateGroup4) {
			lerp += Time.deltaTime * speed;
			if(lerp >= 1 || group4.Length == 0) {
				// Clamping to 1 lets the loop below place this group exactly at its start. The
				// reset to 0 afterwards gives the next group, whose block runs later in this same
				// frame, a fresh lerp.
				lerp = 1;
				animateGroup4 = false;
				animateGroup3 = true;
			} 
				
			foreach(FrontEndAnimatedObject obj in group4) {
				obj.transform.localPosition = Vector3.Lerp(obj.endPosition, obj.startPosition, lerp);
			}
			
			if(lerp == 1) lerp = 0;
		}
		
		if(animateGroup3) {
			lerp += Time.deltaTime * speed;
			if(lerp >= 1 || group3.Length == 0) {
				lerp = 1;
				animateGroup3 = false;
				animateGroup2 = true;
			}
				
			foreach(FrontEndAnimatedObject obj in group3) {
				obj.transform.localPosition = Vector3.Lerp(obj.endPosition, obj.startPosition, lerp);
			}
			
			if(lerp == 1) lerp = 0;
		}
		
		if(animateGroup2) {
			lerp += Time.deltaTime * speed;
			if(lerp >= 1 || group2.Length == 0) {
				lerp = 1;
				animateGroup2 = false;
				animateGroup1 = true;
			}
			
			foreach(FrontEndAnimatedObject obj in group2) {
				obj.transform.localPosition = Vector3.Lerp(obj.endPosition, obj.startPosition, lerp);
			}
			
			if(lerp == 1) lerp = 0;
		}
		
		if(animateGroup1) {
			lerp += Time.deltaTime * speed;
			if(lerp >= 1 || group1.Length == 0) {
				lerp = 1;
				animateGroup1 = false;
				// Group1 reaching its start ends backward play.
				isOnBack = false;
			}
			
			foreach(FrontEndAnimatedObject obj in group1) {
				obj.transform.localPosition = Vector3.Lerp(obj.endPosition, obj.startPosition, lerp);
			}
			
			if(lerp == 1) lerp = 0;
		}
	}
}
