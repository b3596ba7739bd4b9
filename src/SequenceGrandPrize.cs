/*
 * Runs the closing scripted scene of the game: the player character walks in, the host gives a
 * series of timed speech bubbles, a cash animation plays, and the scene then loads the credits
 * level. SetSequence builds sequenceList, the ordered list of step methods, and looks up the scene
 * objects by name. Each step changes look targets, animations or bubbles and then increments
 * sequencePosition to move to the next entry. PlayerWalk and PlayCash advance only once their
 * condition holds, so each stays the current step across several calls. Start moves the skip
 * button and calls Activate; the applause steps share the audioControl cached by GetAudioControl.
 */
using UnityEngine;

public class SequenceGrandPrize : Sequence
{	
	private Animation theHost;
	private Animation thePlayer;
	private Transform playerRoot;
	private Animation theHostess;
	private HeadLookController hostLookController;
	private HeadLookController playerLookController;

	private Vector3 lookAudience;
	private Vector3 lookPlayer;
	private Vector3 lookHost;
	private Vector3 lookCash;
	private SpeechBubbleFrontEnd hostSpeechBubble;
	private SpeechBubbleFrontEnd playerSpeechBubble;
	private PlayerFaceControl hostFaceControl;
	private PlayerFaceControl playerFaceControl;
	
	private CashAnim cashAnim;
	
	private float walkTimer;
	private float walkSpeed;
	private Vector3 playerStartPos;
	private Vector3 playerEndPos;

	private AudioControl audioControl;
    public SequenceGrandPrize():base(){}

	
	//---------------------------------
	// POSITION
	// Setup objects for level
	//---------------------------------	
	protected override void SetSequence()
	{
		#region SEQUENCE
		// Each speech step is followed by WaitForSpeech and then a pause step. The speech steps
		// record their bubble in waitForWhichSpeechBubble, so a new speech step must keep that
		// pattern.
		sequenceList = new SequenceFunction[]
		{
		PlayerWalk,
		HostIntroSpeech,
		WaitForSpeech,
		WaitTiny,
		
		HostIntroSpeech0,
		WaitForSpeech,
		WaitShort,
		
		HostIntroSpeech1,
		WaitForSpeech,
		WaitMedium,
		
		HostIntroSpeech2,
		WaitForSpeech,
		WaitMedium,
		
		HostIntroSpeech3,
		WaitForSpeech,
		WaitShort,
		
		PlayerLookUp,
		PlayCash,
		WaitMedium,
		PlayerJump,
		WaitLong,
		
		PlayerSpeech0,
		WaitForSpeech,
		WaitShort,
		
		HostFinalSpeech0,
		WaitForSpeech,
		WaitShort,
		
		HostFinalSpeech1,
		WaitForSpeech,
		WaitShort,
		
		HostFinalSpeech2,
		WaitForSpeech,
		WaitShort,
		
		HostFinalSpeech3,
		WaitForSpeech,
		WaitShort,
		
		HostFinalSpeech4,
		WaitForSpeech,
		WaitLong,
		
		FinishLevel
		};
		
		#endregion
		
		#region HAND
		// Look at postions //
		lookAudience	=	GameObject.Find("LookAudience").transform.position;
		// The look positions are read once here, so the marker objects must exist before
		// SetSequence runs; the look controllers below are aimed at these stored positions.
		lookPlayer		=	GameObject.Find("LookPlayer").transform.position;
		lookHost		=	GameObject.Find("LookHost").transform.position;
		lookCash		=	GameObject.Find("LookCash").transform.position;
		
		// Get relevent animate objects //
		theHost			= 	GameObject.Find("Host").GetComponentInChildren<Animation>();
		thePlayer 		= 	GameObject.Find("Player").GetComponentInChildren<Animation>();
		theHostess 		= 	GameObject.Find("Hostess").animation;
	
		// Character Control Objects
		hostLookController = theHost.GetComponentInChildren<HeadLookController>();
		hostLookController.target = lookAudience;
		
		playerLookController = thePlayer.GetComponentInChildren<HeadLookController>();
		playerLookController.target = lookAudience;
	
		// Host speech bubble
		hostSpeechBubble = GameObject.Find("SpeechBubbleHost").GetComponent<SpeechBubbleFrontEnd>();
		// The offset places the bubble relative to the host's transform. Only the host bubble gets
		// an animation node and talk and stop clips; the player bubble below gets a face control
		// only.
		hostSpeechBubble.Init( false, theHost.transform, new Vector3(0.1f, 0.73f, -0.2f) );
		hostSpeechBubble.myFaceControl = theHost.GetComponentInChildren<PlayerFaceControl>();
		hostSpeechBubble.myAnimationNode = theHost;
		hostSpeechBubble.talkAnimation = "Speak";
		hostSpeechBubble.stopTalkAnimation = "Stand";
	
	
		// Player speech bubble
		playerSpeechBubble = GameObject.Find("SpeechBubblePlayer").GetComponent<SpeechBubbleFrontEnd>();
		playerSpeechBubble.Init( false, thePlayer.transform, new Vector3(0.0f, 0.7f, -0.2f) );
		playerSpeechBubble.myFaceControl = thePlayer.GetComponentInChildren<PlayerFaceControl>();
		
		cashAnim = GameObject.Find("CashAnim").GetComponent<CashAnim>();
		#endregion

		#region THE LEVEL SEQUENCE ANMINMATION SPECIFIC
		// Moving the parent of the Animation object moves the whole player model. The position
		// placed in the scene becomes the walk's end point, and the start is 0.75 units further
		// along +z.
		playerRoot = thePlayer.transform.parent;
		playerEndPos = playerRoot.position;
		playerStartPos = playerEndPos + new Vector3(0f, 0f, 0.75f);
		walkTimer = 0f;
		// At 2/3 per second the walk timer goes from 0 to 1 in 1.5 seconds, so the 0.75-unit walk
		// moves at 0.5 units per second.
		walkSpeed = 2f/3f;
		playerRoot.position = playerStartPos;
		thePlayer.Play("walking");
		// This replaces the lookAudience target set earlier, so the host watches the player during
		// the walk.
		hostLookController.target = lookPlayer;
		
		// The return value is ignored; the call is made for its side effect of filling the
		// audioControl field that PlayMusic and the applause steps use.
		GetAudioControl();
		audioControl.PlayMusic(false);
		#endregion
	}
	
	void Start()
	{
	    Transform borderPositionCentre = GameObject.Find("BorderPositionCentre").transform;
		Transform borderPositionRight = GameObject.Find("BorderPositionRight").transform;
	    // The distance from the camera to the centre marker sets the depth for ScreenToWorldPoint.
	    // At that depth, the top-right screen corner gives the world x of the screen's right edge.
	    float distance = (borderPositionCentre.position - Camera.main.transform.position).magnitude;
		Vector3 right = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth(), Camera.main.GetScreenHeight(), distance));
		
		// xdiff is how far the right marker lies past the screen edge. For example, a marker at x
		// 5 and an edge at x 4 give 1, so the skip button is shifted 1 unit left.
		float xdiff = borderPositionRight.position.x - right.x;
		GameObject skipButton = GameObject.Find("ButtonSkip");
		skipButton.transform.position -= new Vector3(xdiff,0,0);
		Activate();
	}
	
	#region ANIMATIONS FOR SEQUENCE
	
	
	private void PlayerWalk()
	{
		// Clamp stops the timer at exactly 1f, which lets the equality test below succeed. Because
		// the step uses Time.deltaTime, it expects to be called once per frame until the walk
		// ends.
		walkTimer = Mathf.Clamp(walkTimer + Time.deltaTime * walkSpeed, 0f, 1f);
		playerRoot.position = Vector3.Lerp(playerStartPos, playerEndPos, walkTimer);
		
		if (walkTimer == 1f){
			
			// The walking clip keeps playing until this cross-fade to the standing pose; only then
			// does the sequence move on.
			thePlayer.CrossFade("standingfrontend", 0.2f);
			sequencePosition ++;
		}
	}
	

	
	private void HostIntroSpeech() 
	{
		hostSpeechBubble.SetSpeech("You've done it!");
		hostSpeechBubble.TurnOnTimed(4f, true);
		// This records the bubble on the host so that the WaitForSpeech step that follows concerns
		// this speech.
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition ++;
	}
	
	private void HostIntroSpeech0() 
	{
		playerLookController.target = lookHost;
		hostSpeechBubble.SetSpeech("That's the last section completed!");
		hostSpeechBubble.TurnOnTimed(6f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition ++;
	}
	
	
	private void HostIntroSpeech1() 
	{
		hostLookController.target = lookPlayer;
		playerLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("All through the day you've delivered\nnothing but excitement and thrills!\nYou're a true master of the maze!");
		hostSpeechBubble.TurnOnTimed(8f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition ++;
	}
	
	private void HostIntroSpeech2() 
	{
		hostLookController.target = lookPlayer;
		playerLookController.target = lookHost;
		hostSpeechBubble.SetSpeech("You delivered, so now it's our turn!");
		hostSpeechBubble.TurnOnTimed(4f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition ++;
	}
	
	private void HostIntroSpeech3() 
	{
		hostLookController.target = lookAudience;
		playerLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("Get ready Chuck it's \nCASH JACKPOT TIME!!");
		hostSpeechBubble.TurnOnTimed(4f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition ++;
		
		// audioControl is set in SetSequence, so this step relies on SetSequence having run first.
		audioControl.PlayApplause(true);
	}
	
	private void PlayerLookUp() 
	{
		theHostess.CrossFade("GestureLeft");
		playerLookController.target = lookCash;
		hostLookController.target = lookCash;
		sequencePosition ++;
	}
	
	private void PlayerJump()
	{
		playerLookController.target = lookAudience;
		thePlayer.CrossFade("standingfrontendwoo2", 0.2f);
		// The standing clip is queued, so it starts only after the cheer clip ends and the player
		// returns to the standing pose.
		thePlayer.PlayQueued("standingfrontend");
		
		sequencePosition ++;
	
	}
	
	private void PlayCash()
	{
		// Activate is called on every pass while this step is current. The step advances, and the
		// host looks back at the audience, only once isFinished is set.
		cashAnim.Activate();
		if (cashAnim.isFinished)
		{
			hostLookController.target = lookAudience;
			sequencePosition++;
		}
	}
	
	private void PlayerSpeech0() 
	{
		playerSpeechBubble.SetSpeech("Sweet!");
		playerSpeechBubble.TurnOnTimed(2f, true);
		waitForWhichSpeechBubble = playerSpeechBubble;
		sequencePosition ++;
	}

	private void HostFinalSpeech0() 
	{
		hostLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("It looks like a lot, but it's \nmostly one dollar bills.");
		hostSpeechBubble.TurnOnTimed(5f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition ++;
	}
	
	private void HostFinalSpeech1() 
	{
		hostLookController.target = lookPlayer;
		hostSpeechBubble.SetSpeech("Fantastic work Chuck, you've \nwon the grand prize!");
		hostSpeechBubble.TurnOnTimed(5f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition ++;
	}
	
	private void HostFinalSpeech2() 
	{
		hostLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("There are still a few \nbonus prizes left to win... you \ncan hang around and try and \nwin them if you want!");
		hostSpeechBubble.TurnOnTimed(9f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition ++;
	}
	
	private void HostFinalSpeech3() 
	{
		hostLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("Well, that's it for this \nedition of Man in Maze!");
		hostSpeechBubble.TurnOnTimed(5f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition ++;
	
	}
	
	private void HostFinalSpeech4() 
	{
		// The player and hostess start their waves together with the last host line and the second
		// burst of applause.
		thePlayer.CrossFade("StandingFrontEndWave");
		theHostess.CrossFade("Wave");

		hostLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("Thanks for watching, and until \nnext time this is Vitelli Sweeney \nsaying good night and good luck!");
		hostSpeechBubble.TurnOnTimed(9f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		
		audioControl.PlayApplause(true);
		sequencePosition ++;
	}
	
	
	private void FinishLevel()
	{	
		// The preference is written before the credits level is requested, so it is already saved
		// when the Credits scene loads.
		PlayerPrefs.SetInt("CreditsLoadLevelSelect", 1);
		GameObject.Find("TransitionWipe").GetComponentInChildren<TransitionWipe>().LoadLevel("Credits", 1.5f);
	}
	
	#endregion
	
	#region UTIL
	internal AudioControl GetAudioControl()
	{
		// A cached component is returned as is, so Init and InitNewLevel run only on the first
		// call.
		if (audioControl) return audioControl;
		
		GameObject audioControlObj = GameObject.Find("AudioControl");
		
		if (!audioControlObj) {
			// Unity appends "(Clone)" to instantiated names. Renaming the object lets later
			// GameObject.Find("AudioControl") calls find it instead of creating another one.
			audioControlObj = (GameObject)Instantiate(Resources.Load("AudioControl"));
			audioControlObj.name = "AudioControl";
		}
		
		audioControl = audioControlObj.GetComponent<AudioControl>();
		audioControl.Init();
		audioControl.InitNewLevel();
		
		return audioControl;
	}
	#endregion
}
