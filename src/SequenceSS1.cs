/*
 * Plays a scripted exchange between a host and a player character, with a dog's head following the
 * talk, and then loads the next level. SetSequence finds the scene objects by name, sets up two
 * speech bubbles and the head-look targets, and fills sequenceList with step methods interleaved
 * with the inherited WaitForSpeech, WaitTiny and WaitShort entries. Each speech step shows one
 * bubble for a set number of seconds and moves sequencePosition forward by one. FinishLevel, the
 * last entry, starts a wipe transition instead. Start moves the skip button to fit the screen
 * width before calling Activate.
 */
using UnityEngine;

public class SequenceSS1 : Sequence {
	// Locals
	
	// Scene references
	private Animation theHost;
	private Animation thePlayer;
	
	private HeadLookController hostLookController;
	private HeadLookController playerLookController;
	
	/// <summary>
	/// World positions of three named markers, read once in SetSequence; the steps switch the host
	/// and dog head-look targets between them.
	/// </summary>
	private Vector3 lookAudience;
	private Vector3 lookPlayer;
	private Vector3 lookHost;
	
	private SpeechBubbleFrontEnd hostSpeechBubble;			
	private SpeechBubbleFrontEnd playerSpeechBubble;		
	private PlayerFaceControl hostFaceControl;
	private PlayerFaceControl playerFaceControl;
	private HeadLookController dogLookController;

	// Called from main player class

	protected override void SetSequence() { 
		// Scene sequence
		sequenceList = new SequenceFunction[]{HostIntroSpeech, WaitForSpeech, WaitTiny, HostIntroSpeech0, WaitForSpeech, WaitShort, PlayerSpeech0, WaitForSpeech, WaitShort, HostIntroSpeech1, WaitForSpeech, WaitShort, HostIntroSpeech2, WaitForSpeech, WaitShort, HostIntroSpeech3, WaitForSpeech, WaitShort, PlayerSpeech1, WaitForSpeech, WaitShort, FinishLevel};

		// Find all the camera positions used for observing different characters		
		lookAudience = GameObject.Find("LookAudience").transform.position;
		lookPlayer = GameObject.Find("LookPlayer").transform.position;
		lookHost = GameObject.Find("LookHost").transform.position;
		
		// Find host and player
		theHost = (Animation)GameObject.Find("Host").GetComponentInChildren(typeof(Animation));
		thePlayer = (Animation)GameObject.Find("Player").GetComponentInChildren(typeof(Animation));

		// Host looking at audience
		hostLookController = (HeadLookController)theHost.GetComponentInChildren(typeof(HeadLookController));
		// Replaced by lookPlayer near the end of SetSequence, so the host begins the scene facing
		// the player.
		hostLookController.target = lookAudience;
		
		// Player looking at audience
		playerLookController = (HeadLookController)thePlayer.GetComponentInChildren(typeof(HeadLookController));
		playerLookController.target = lookAudience;

		// Setup host speech bubble
		hostSpeechBubble = (SpeechBubbleFrontEnd)GameObject.Find("SpeechBubbleHost").GetComponent(typeof(SpeechBubbleFrontEnd));
		// Ties the bubble to the host transform at an offset; the host's offset is 0.1 further
		// along x than the player's (0.0, 0.7, -0.2).
		hostSpeechBubble.Init(false, theHost.transform, new Vector3(0.1f, 0.7f, -0.2f));
		hostSpeechBubble.myFaceControl = (PlayerFaceControl)theHost.GetComponentInChildren(typeof(PlayerFaceControl));
		// Only the host bubble gets an animation node and the Speak and Stand clip names; the
		// player bubble receives just a face control.
		hostSpeechBubble.myAnimationNode = theHost;
		hostSpeechBubble.talkAnimation = "Speak";
		hostSpeechBubble.stopTalkAnimation = "Stand";

		// Setup player speech bubble
		playerSpeechBubble = (SpeechBubbleFrontEnd)GameObject.Find("SpeechBubblePlayer").GetComponent(typeof(SpeechBubbleFrontEnd));
		playerSpeechBubble.Init(false, thePlayer.transform, new Vector3(0.0f, 0.7f, -0.2f));
		playerSpeechBubble.myFaceControl = (PlayerFaceControl)thePlayer.GetComponentInChildren(typeof(PlayerFaceControl));

		// Start player bouncing
		thePlayer.Play("BounceBall");	
		
		// Look at host		
		hostLookController.target = lookPlayer;

		// Find dog look controller
		dogLookController = (HeadLookController)GameObject.Find("DogSS").GetComponentInChildren(typeof(HeadLookController));
		dogLookController.target = lookAudience;			
	}
	
	void Start() {		
		// Get skip button working with wide screen images
		Transform borderPositionCentre = GameObject.Find("BorderPositionCentre").transform;
		Transform borderPositionRight = GameObject.Find("BorderPositionRight").transform;

		// Depth from the main camera to the centre border marker, used as the z of the
		// screen-to-world conversion so the screen corner lands on the border's plane.
		float distToForeground = (borderPositionCentre.position - UnityEngine.Camera.main.transform.position).magnitude;

		Vector3 activeAreaWorldSpaceRight = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Camera.main.GetScreenWidth(), UnityEngine.Camera.main.GetScreenHeight(), distToForeground));
		
		// Gap between the right border marker and the screen's right edge on that plane; with the
		// marker at x = 6 and the edge at x = 5, dif is 1 and the button moves 1 unit left.
		float dif = borderPositionRight.position.x - activeAreaWorldSpaceRight.x;
		
		GameObject skipButton = GameObject.Find("ButtonSkip");
		skipButton.transform.position = skipButton.transform.position - new Vector3(dif, 0, 0);
		
		Activate();
	}	
	
	// Sequence functions
	
	private void HostIntroSpeech ()  {
		hostSpeechBubble.SetSpeech("I'm down in the Maze with Chuck\nwho is about to enter section 5.");
		hostSpeechBubble.TurnOnTimed(5.0f, true);
		// Every speech step records the bubble it just turned on, then increments sequencePosition
		// by one; the next entry in sequenceList is always WaitForSpeech.
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}	

	private void HostIntroSpeech0 ()  {
		dogLookController.target = lookHost;
		
		hostSpeechBubble.SetSpeech("Chuck, things only get more\ndifficult from here on in,\nhow are you feeling?!");
		hostSpeechBubble.TurnOnTimed(5.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}

	private void PlayerSpeech0 ()  {
		playerSpeechBubble.SetSpeech("I feel great!!");
		playerSpeechBubble.TurnOnTimed(2.0f, true);
		waitForWhichSpeechBubble = playerSpeechBubble;
		sequencePosition++;			
	}

	private void HostIntroSpeech1 ()  {
		hostLookController.target = lookPlayer;
		dogLookController.target = lookAudience;
		
		hostSpeechBubble.SetSpeech("Section 5, of course, \nis where you face the \ndreaded SeekerBots.");
		hostSpeechBubble.TurnOnTimed(6.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}
	
	private void HostIntroSpeech2 ()  {
		hostLookController.target = lookPlayer;
		dogLookController.target = lookHost;
		
		hostSpeechBubble.SetSpeech("Seekerbots are equipped with\na forward facing electric razor\nthat will run 20,000 volts \nthrough your body on contact!");
		hostSpeechBubble.TurnOnTimed(9.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}

	private void HostIntroSpeech3 ()  {
		hostLookController.target = lookAudience;
		dogLookController.target = lookAudience;
		
		hostSpeechBubble.SetSpeech("But don't worry about that - \nI think the prize for this section \nis a DVD player!");
		hostSpeechBubble.TurnOnTimed(6.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}
	
	private void PlayerSpeech1 ()  {
		// Woo blends in over 0.2 seconds and BounceBall is queued after it, so the player goes
		// back to bouncing once the cheer ends.
		thePlayer.CrossFade("Woo", 0.2f);
		thePlayer.PlayQueued("BounceBall");
		playerSpeechBubble.SetSpeech("Woooo!! DVD");
		playerSpeechBubble.TurnOnTimed(2.0f, true);
		waitForWhichSpeechBubble = playerSpeechBubble;
		sequencePosition++;		
	}

	// Finish level

	private void FinishLevel ()  {
		GameObject transitionWipe = GameObject.Find("TransitionWipe");
		TransitionWipe transition = (TransitionWipe)transitionWipe.GetComponentInChildren(typeof(TransitionWipe));
		// Unlike the speech steps, FinishLevel leaves sequencePosition unchanged; it asks the wipe
		// to load Level4, passing 1.5 as the second argument.
		transition.LoadLevel("Level4", 1.5f);
	}
}
