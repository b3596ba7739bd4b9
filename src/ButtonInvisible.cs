/*
 * A button with no visual feedback. Init sets up the shared ButtonBase state once. Rollover,
 * activation and grey-out only flip flags, and DisableRender does nothing.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.V2.MiniJSON;


public class ButtonInvisible : ButtonBase {

	
	
	internal override void Init (){
		
		
		// isInitialized makes repeat calls return early, so the setup below runs once.
		if (isInitialized){
			return;	
		}
	
		isInitialized = true;
	
		isEditor = IsEditor();
		
		rolledOver = false;
		isActive = true;
		
		
		
		fadePlane = Camera.main.GetComponentInChildren<TransitionWipe>();
		
		if (!animationNode){
			animationNode = transform;	
		}
		
		
		nominalScale = animationNode.localScale;
		isAnimating = false;
		scaleDown = false;
		scaleUp = false;
		scaleSpeed = 5.0f;
		scaleLerp = 0f;
		
		

		
		myText = GetComponent<TextMesh>();
		
		CustomInit();
		
		
		// Reuses the scene's AudioControl object, or creates one from Resources under the same
		// name so later lookups find it.
		GameObject audioC = GameObject.Find("AudioControl");
		
		if (!audioC){
			
			audioC = (GameObject) Instantiate(Resources.Load("AudioControl"));
			
			audioC.name = "AudioControl";
		}
		
		
		audioControl = audioC.GetComponent<AudioControl>();
		
		audioControl.Init();
		
		
		
		// Per-finger click flags, with one slot for each of maxFingerIDs.
		clickDownID = new bool[maxFingerIDs];
		clickDownID0 = new bool[maxFingerIDs];
		clickDownUpFlag = new bool[maxFingerIDs];
		clickIsClicked = new bool[maxFingerIDs];
		
	}
	
	internal override void RollOver(int buttonID){
		
		rolledOver = true;
		
		
	}
	
	internal override void RollOff(){
		
		
		rolledOver = false;
	}
	
	public override void Deactivate (){
		
		print("DEACTIVATED");
		
		
		isActive = false;
		
	}
	
	public override void Activate (){
		
		// Buttons marked neverActivate ignore both Activate and GreyOut.
		if (neverActivate){
			return;	
		}
		
		isActive = true;
		
	}
	
	internal override void GreyOut(){
		
		if (neverActivate){
			return;	
		}
		
		isActive = false;
	}
	
	public override void DisableRender(){
		
		
		
	}
}
