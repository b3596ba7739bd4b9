/*
 * Runs a scripted tutorial about holding, aiming, throwing and charging the ball. Init builds an
 * ordered list of step methods and hands the player's input to this objective. Each frame, Update
 * calls the step at stateMachine unless pauseTimer is still counting down. A step either advances
 * at once or keeps returning until its condition holds, such as the speech bubble closing, the
 * pointer icon finishing a move, the player holding the ball or every switch being pressed. A step
 * may also set pauseTimer to delay the next one; Tutorial13 returns control to real input, and
 * later steps toggle it with SetInput.
 */
using UnityEngine;

public class ObjectiveTutorialBallReady : ObjectiveTutorial {

    SpeechBubbleInGame theSpeechBubble;
	
    private int stateMachine;
	float pauseTimer;
	
	public Transform touchIconPosition0;
	public Transform touchIconPosition1;
	public Transform touchIconPosition15;
	public Transform touchIconPosition2;
	
	public SwitchBall[] ballSwitches;
	
	public PlayerBallCharger playerBallCharger;
	
	private StateFunction[] functionList;
	
	void OnDrawGizmos(){
        Gizmos.DrawIcon(transform.position,"TutorialShowBallReady.png");
		Gizmos.color = Color.white;
		Gizmos.DrawLine(transform.position,touchIconPosition1.position);
		Gizmos.DrawSphere(touchIconPosition1.position,0.1f);
		Gizmos.DrawLine(transform.position,touchIconPosition2.position);
		Gizmos.DrawSphere(touchIconPosition2.position,0.1f);
		Gizmos.DrawLine(transform.position,touchIconPosition0.position);
		Gizmos.DrawSphere(touchIconPosition0.position,0.1f);
		Gizmos.DrawLine(transform.position,touchIconPosition15.position);
		Gizmos.DrawSphere(touchIconPosition15.position,0.1f);
    }
    
    internal override void Init(){
        stateMachine = 0;
        base.Init();
		
		thePlayer.useTutorialInput = true;
		// The player is pointed at this objective for input until Tutorial13 clears both fields.
		thePlayer.useTutorialInputObjective = this;

        theSpeechBubble = missionManager.speechBubble;
        stateMachine = 0;
		
		// stateMachine indexes this array, so the order here, not the method names, sets the
		// sequence of steps.
		functionList = new StateFunction[]{	
			    	new StateFunction(Tutorial0), 
				new StateFunction(Tutorial0a1), 	
			    	new StateFunction(Tutorial1), 
			    	new StateFunction(Tutorial2), 
				new StateFunction(Tutorial3),
				new StateFunction(Tutorial4),
                 new StateFunction(Tutorial4a0),
				new StateFunction(Tutorial5),
                new StateFunction(Tutorial6),
		    	new StateFunction(Tutorial7), 
			    	new StateFunction(Tutorial8), 
			    	new StateFunction(Tutorial9),
                new StateFunction(Tutorial10),
		    	new StateFunction(Tutorial10a0), 
			    	new StateFunction(Tutorial10a1),
                new StateFunction(Tutorial10a5),
                new StateFunction(Tutorial11), 
                new StateFunction(Tutorial12), 
                     new StateFunction(Tutorial13),
                 new StateFunction(Tutorial14),
				new StateFunction(Tutorial22),
                new StateFunction(Tutorial23),
                new StateFunction(Tutorial24),
				new StateFunction(Tutorial25),
                new StateFunction(Tutorial26),
		    	new StateFunction(Tutorial27), 
			    	new StateFunction(Tutorial28), 
			    	new StateFunction(Tutorial29),
			    	new StateFunction(Tutorial30), 
			    };
	}
	
	void Update () {
        if (!isActive) return;
		
		// No step runs while a pause is counting down, so a step's pauseTimer delays the next one.
		if (pauseTimer>0){pauseTimer-=Time.deltaTime;return;}
		
		
	    functionList[stateMachine]();
	    // The objective completes once a step has moved the index past the last entry.
	    if (stateMachine==functionList.Length){CompletedMe();}
	    
	}
	
	void Tutorial0(){
		touchPointerIcon.Activate(touchIconPosition0.position,0.6666667f);
		stateMachine++;
	}
	
    void Tutorial0a1(){
		// This step waits for the pointer icon's isOn to clear before moving on.
		if (!touchPointerIcon.isOn){
		   stateMachine++;
		   pauseTimer = 0.5f;
		}
    }
    
    void Tutorial1(){
    	stateMachine++;
    }

    void Tutorial2(){
		if (theSpeechBubble.isActive==false){
            stateMachine++;
			pauseTimer = 0.5f;
		}
	}
	void Tutorial3(){
		// Presses the fake right button, which flips the pointer material and fires its effect.
		RightMouse(true);
		pauseTimer = 0.5f;
		stateMachine++;
	}
    void Tutorial4(){
    	stateMachine++;
    }

    void Tutorial4a0(){
        if (theSpeechBubble.isActive==false){
            stateMachine++;
        }
    }
    void Tutorial4a1(){
        if (theSpeechBubble.isActive==false){
            stateMachine++;
        }
    }
    void Tutorial5(){
		if (theSpeechBubble.isActive==false){
            stateMachine++;
			pauseTimer = 0.5f;
		}
	}
    
	void Tutorial6(){
		RightMouse(false);
		stateMachine++;
		pauseTimer = 0.5f;
	}
	//---------aim the ball---------------------------
    void Tutorial7(){
    	stateMachine++;
    }
    
    void Tutorial8(){
    	if (theSpeechBubble.isActive==false){
			RightMouse(true);
			pauseTimer = 0.25f;
            stateMachine++;
    	}
    }
    void Tutorial9(){
		touchPointerIcon.Activate(touchIconPosition1.position,0.6666667f);
		stateMachine++;
    }
	void Tutorial10(){
        if (!touchPointerIcon.isOn){
			stateMachine++;
			pauseTimer = 0.2f;
        }
	}
	void Tutorial10a0(){
		touchPointerIcon.Activate(touchIconPosition15.position,1f);
		stateMachine++;
    }
    void Tutorial10a1(){
        if (!touchPointerIcon.isOn){
            stateMachine++;
			pauseTimer = 0.8f;
        }
    }
	void Tutorial10a5(){
		RightMouse(false);
		// Releases the fake button and also hides the pointer icon's renderer.
		touchPointerIcon.renderer.enabled = false;
		stateMachine++;
		pauseTimer = 1f;
	}
    //-----------------------throw the ball-----------
    void Tutorial11(){
    	stateMachine++;
    }
	
	void Tutorial12(){
		if (theSpeechBubble.isActive==false){
			stateMachine++;
		}
	}
	
	void Tutorial13(){
		// Hands control back to real player input; from here on, steps wait on game state instead
		// of scripted pointer moves.
		thePlayer.useTutorialInput = false;
		thePlayer.useTutorialInputObjective = null;
		thePlayer.SetInput(true);
		stateMachine++;
	}
	
	//-----Get Ball---------
	void Tutorial14(){
		if (thePlayer.GetHasBall()){
        	// Once the ball is picked up, input is switched off until Tutorial24 turns it back on.
        	thePlayer.SetInput(false);
			stateMachine++;
            pauseTimer = 0.5f;
    	}
    }
	// switch Ball switches on
	void Tutorial22(){
		if (theSpeechBubble.isActive == false){
			stateMachine++;
			// The switches are activated only after the speech bubble closes, and a 1.25 s pause
			// follows.
			for (int c=0;c<ballSwitches.Length;c++){
				ballSwitches[c].Activate();
			}
			pauseTimer = 1.25f;
		}
	}
	
	void Tutorial23(){
		// Update only runs this after the 1.25 s pause from Tutorial22 has ended, so it advances
		// on its first call.
		if (pauseTimer<=0) stateMachine++;
	}
	
	void Tutorial24(){
		if (theSpeechBubble.isActive==false){
			stateMachine++;
			thePlayer.SetInput(true);
		}
	}
	
	//wait for all buttons to be pressed 
	void Tutorial25(){
		// With an empty ballSwitches array, this check passes at once.
		bool b = true;
		for (int c=0;c<ballSwitches.Length;c++){
			if (ballSwitches[c].isOn==false) b = false;
		}
		
		if (b) {
			stateMachine++;
			thePlayer.SetInput(false);
			
			// Once every switch is on, all of them are deactivated, and input stays off until
			// Tutorial28.
			for (int c=0;c<ballSwitches.Length;c++){
				ballSwitches[c].Deactivate();
			}
    	}
		
		
	}
	
	void Tutorial26(){
		if (theSpeechBubble.isActive==false){
			stateMachine++;
		}
	}
	//---recharge charges--
	void Tutorial27(){
		if (theSpeechBubble.isActive==false){
			stateMachine++;
			// Gives the charger unlimited charges and refills it before input returns in
			// Tutorial28.
			playerBallCharger.unlimitedCharges = true;
			playerBallCharger.Recharge(true);
		}
	}
	void Tutorial28(){
		if (theSpeechBubble.isActive==false){
            thePlayer.SetInput(true);
			stateMachine++;
    	}
    }
	void Tutorial29(){
        // Waits until the player's ball is explosive, then turns input off before the last step.
        if (thePlayer.playerBall.isExplosive){
            stateMachine++;
            thePlayer.SetInput(false);
    	}
    }
	void Tutorial30(){
		if (theSpeechBubble.isActive==false){
			// The last step completes the objective itself without advancing stateMachine.
			CompletedMe();
		}
	}
	
	private delegate void StateFunction();
    
	
}
