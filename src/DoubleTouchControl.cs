/*
 * Turns screen touches into a single-press state (mouseDown) and a double-tap state
 * (rightMouseDown), each with a screen position. UpdateMe first counts the touches not claimed by
 * the player's buttons. On the iPhone player it then asks native code for the tap count; elsewhere
 * it times taps itself. Callers read the results and must then call SetDelta, which stores this
 * frame's values as the previous-frame copies that the next UpdateMe compares against.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class DoubleTouchControl : ObjectBase
{
	internal bool mouseDown;
	bool mouseDown0;
	
	internal bool rightMouseDown;
	bool rightMouseDown0;
	
	internal Vector3 mousePosition;
	internal Vector3 rightMousePosition;
	
	DoubleTest touchTest0;
	
	GameControl gameControl;
	
	float groundPosition;
	
	float doubleTapTime;
	
	internal int exTapCount;
	const float gestureTime = 0.5f;
	

	int numTaps;
	
	int numTouches;
	Vector3 validTouchPosition;
	
	Player thePlayer;
	
	bool potentialGesture;
	float gestureTimer;
	
	bool wasUpdated;
	
	internal bool cancelLastTap;
	bool cancelAllTaps;
	
	float maxTapDistance;
	
	internal int touchFingerID;
	int touchFingerID0;
	
	internal bool resetTouchInfo;
	
	[DllImport("__Internal")]
	private static extern int _GetTapCount (bool cancelLast, bool cancelAll);
	
	[DllImport("__Internal")]
	private static extern float _GetTapLength ();
	
	[DllImport("__Internal")]
	private static extern float _SetUseMoveCancel (bool on);
	
	void Awake ()
	{
		// The tap distance is a fixed share of screen width: 36 pixels on a 1024-pixel-wide
		// screen, or 54 when IsIphone reports true.
		float maxDistancePercentage = 0.03515625f;
		maxTapDistance = Screen.width*maxDistancePercentage;
		
		
		//Increase tap distance on iphone4
		if(IsIphone() == true) {
			print ("Increased double click distance for iPhone");
			maxTapDistance*=1.5f;
		}
		
		
		touchTest0 = new DoubleTest();
		gameControl = Camera.main.GetComponent<GameControl>();
		groundPosition = 0.21f;
		
		thePlayer = GetComponent<Player>();
		
		doubleTapTime = 0.15f;
	}
	
	internal void UpdateMe ()
	{
		//Check for number of actual touches
		numTouches = 0;
		touchFingerID = 0;
		for(int i =0; i<Input.touches.Length; i++) {
			// Finger ids beyond the end of the player's button table are ignored. The first
			// unclaimed touch supplies the position and finger id used below.
			if(Input.touches[i].fingerId>=thePlayer.buttonTouchID.Length) {
				continue;	
			}
			
			if(!thePlayer.buttonTouchID[Input.touches[i].fingerId].on) {
				if(numTouches==0) {
					validTouchPosition = Input.touches[i].position;
					touchFingerID = Input.touches[i].fingerId;
				}
				numTouches++;
			}
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSUpdate();
		} else {
			InternalUpdate();	
		}
	}
	
	void IOSUpdate ()
	{		
		// cancelAllTaps is one-shot: it is passed once and then cleared. cancelLastTap stays set
		// until a new press or a double tap clears it.
		exTapCount = GetTapCount(cancelLastTap, cancelAllTaps);
		
		cancelAllTaps = false;
		
		
		// A double tap whose touches lie farther apart than maxTapDistance is downgraded to a
		// single tap, and the next native call cancels the last tap.
		if(exTapCount == 2) {
			float pinchLength =  GetTapLength();
			
			if(pinchLength > maxTapDistance) {
				print ("Length Cancelled: Time: " + System.DateTime.Now + "  Length: " + pinchLength);
				
				resetTouchInfo = true;
				cancelLastTap = true;
				
				exTapCount=1;
			}
		}
		
		if(numTouches == 0) {
			mouseDown = false;
			rightMouseDown = false;
		} else if(!rightMouseDown) {
			mouseDown = true;
			rightMouseDown = false;
			
			if(exTapCount==2) {
				mouseDown = false;
				rightMouseDown = true;
			}
		}
		
		if(mouseDown || rightMouseDown) {
			mousePosition = validTouchPosition;
			rightMousePosition = validTouchPosition;
		}
		
		//If Finger Down, we haven't cancelled any taps this update
		if(mouseDown && !mouseDown0) {
			cancelLastTap = false;
		}
		
		//If finger went down and we just got a touch from another finger, force new touch
		if(mouseDown && touchFingerID != touchFingerID0) {
			resetTouchInfo = true;
			mouseDown0 = false;
		}
		
		//If Finger Down and it was a double tap this update, dont cancel anything
		if(rightMouseDown) {
			cancelLastTap = false;
		}
		
		//If double tap just came down, dont cancel any taps next update either
		if(rightMouseDown && !rightMouseDown0) {
			cancelAllTaps = true;
		}
		
		//If double tap just ended 
		if(!rightMouseDown && rightMouseDown0) {
			cancelAllTaps = true;
		}
		
		//Idealy only one of these is true at a time, cancelLastTap could have a chance to be true when cancelAllTaps is true... but it should be fine
		
	}
	
	void InternalUpdate ()
	{
		// This runs at most once between SetDelta calls.
		if(wasUpdated) {
			return;
		}
		
		wasUpdated = true;
		
		if(numTouches==0) {
			mouseDown = false;
			rightMouseDown = false;
			
			touchTest0.isOn = false;
		}
		else {
			
			touchTest0.isOn = true;
		}
		
		//Start Tap
		if(touchTest0.isOn && !touchTest0.isOn0) {
			touchTest0.touchTimeOn = 0.0f;	
			// Each new touch counts as a tap. The second tap inside the timing window becomes a
			// double tap, unless a double tap is already active.
			numTaps++;
			
			if(!rightMouseDown) {
				if(numTaps>1) {
					rightMouseDown = true;
					mouseDown = false;
				} else {
					mouseDown = true;	
				}
			}
		}
		
		//Start Untap
		if(!touchTest0.isOn && touchTest0.isOn0) {
			touchTest0.touchTimeOff = 0.0f;
		}
		
		//End of Tap
		if(touchTest0.isOn) {
			// Both the press and the gap after it must last no longer than doubleTapTime. For
			// example, pressing for 0.1 s, releasing for 0.1 s and pressing again gives numTaps 2.
			// A 0.2 s gap resets the count to 0, so the next touch counts as 1.
			touchTest0.touchTimeOn += Time.deltaTime;
			if(touchTest0.touchTimeOn>doubleTapTime) {
				numTaps = 0;
			}
		}
		
		//End of Untab
		if(!touchTest0.isOn) {
			touchTest0.touchTimeOff += Time.deltaTime;
			if(touchTest0.touchTimeOff>doubleTapTime) {
				numTaps = 0;
			}
		}
		
		if(mouseDown) {
			mousePosition = validTouchPosition;
		}
		
		if(rightMouseDown) {
			rightMousePosition = validTouchPosition;
		}
		
		touchTest0.isOn0 = touchTest0.isOn;
	}

			
	Vector3 CreateWorldSpaceVector ( Vector3 screenSpaceVector )
	{
		
		// The point is projected at a depth equal to the main camera's height minus groundPosition
		// (0.21), using GameControl's camera.
		return gameControl.camera.ScreenToWorldPoint(new Vector3(screenSpaceVector.x, screenSpaceVector.y, Camera.main.transform.position.y-groundPosition));
	}
	
	internal int CheckCancelDoubleTap ()
	{
		// Returns the native count on the iPhone player and the locally kept count elsewhere.
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			return exTapCount;
		}
		
		return numTaps;
	}
	
	public static int GetTapCount (bool cancelLast, bool cancelAll)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			return _GetTapCount(cancelLast, cancelAll);
		}
		// Off the iPhone player the native calls are skipped and fixed values are returned
		// instead.
		return -1;
	}
	
	public static float GetTapLength ()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			return _GetTapLength();
		}
		return 10000.0f;
	}
	
	public static void SetUseMoveCancel ( bool on )
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			_SetUseMoveCancel(on);
		}
	}
	
	internal void SetDelta ()
	{
		wasUpdated = false;
		// These previous-frame copies are read by the edge checks in IOSUpdate; resetTouchInfo
		// only lasts until this call.
		mouseDown0 = mouseDown;
		rightMouseDown0 = rightMouseDown;
		
		resetTouchInfo = false;
		touchFingerID0 = touchFingerID;
	}
	

}
