/*
 * Runs a shorter host-and-player exchange of five speech steps, with the dog glancing between the
 * host and the audience, and then loads the next level. SetSequence finds everything by name, sets
 * up the bubbles and look targets, and orders the steps in sequenceList, with inherited wait
 * entries between them. Here the player starts on the standingfrontend clip rather than bouncing.
 * Each speech step shows a timed bubble, records it and advances sequencePosition. Start aligns
 * the skip button to the screen edge and then calls Activate.
 */
using UnityEngine;

public class SequenceSS2 : Sequence {
	// Locals
	
	// Scene references	
	private Animation theHost;
	private Animation thePlayer;
	
	private HeadLookController hostLookController;
	private HeadLookController playerLookController;
	private HeadLookController dogLookController;
	
	private Vector3 lookAudience;
	private Vector3 lookPlayer;
	/// <summary>
	/// Marker positions captured once in SetSequence; later steps only copy them into the look
	/// controllers' targets.
	/// </summary>
	private Vector3 lookHost;	

	private SpeechBubbleFrontEnd hostSpeechBubble;			
	private SpeechBubbleFrontEnd playerSpeechBubble;		
	private PlayerFaceControl hostFaceControl;
	private PlayerFaceControl playerFaceControl;
	
	// Called from main player class

	protected override void SetSequence() { 
		// Scene sequence
		sequenceList = new SequenceFunction[]{HostIntroSpeech, WaitForSpeech, WaitTiny, HostIntroSpeech0, WaitForSpeech, WaitShort, HostIntroSpeech1, WaitForSpeech, WaitShort, HostIntroSpeech2, WaitForSpeech, WaitShort, PlayerSpeech1, WaitForSpeech, WaitShort, FinishLevel};

		// Find all the camera positions used for observing different characters		
		lookAudience = GameObject.Find("LookAudience").transform.position;
		lookPlayer = GameObject.Find("LookPlayer").transform.position;
		lookHost = GameObject.Find("LookHost").transform.position;
		
		// Find host and player
		theHost = (Animation)GameObject.Find("Host").GetComponentInChildren(typeof(Animation));
		thePlayer = (Animation)GameObject.Find("Player").GetComponentInChildren(typeof(Animation));

		// Host looking at audience
		hostLookController = (HeadLookController)theHost.GetComponentInChildren(typeof(HeadLookController));
		// Overwritten with lookPlayer further down in SetSequence, so the host's first target in
		// the scene is the player.
		hostLookController.target = lookAudience;
		
		// Player looking at audience
		playerLookController = (HeadLookController)thePlayer.GetComponentInChildren(typeof(HeadLookController));
		playerLookController.target = lookAudience;

		// Setup host speech bubble
		hostSpeechBubble = (SpeechBubbleFrontEnd)GameObject.Find("SpeechBubbleHost").GetComponent(typeof(SpeechBubbleFrontEnd));
		// The host bubble sits at offset (0.1, 0.7, -0.2) from the host transform, while the
		// player's sits at (0.0, 0.7, -0.2).
		hostSpeechBubble.Init(false, theHost.transform, new Vector3(0.1f, 0.7f, -0.2f));
		hostSpeechBubble.myFaceControl = (PlayerFaceControl)theHost.GetComponentInChildren(typeof(PlayerFaceControl));
		// The host bubble alone is given the animation node and the Speak and Stand clip names.
		hostSpeechBubble.myAnimationNode = theHost;
		hostSpeechBubble.talkAnimation = "Speak";
		hostSpeechBubble.stopTalkAnimation = "Stand";

		// Setup player speech bubble
		playerSpeechBubble = (SpeechBubbleFrontEnd)GameObject.Find("SpeechBubblePlayer").GetComponent(typeof(SpeechBubbleFrontEnd));
		playerSpeechBubble.Init(false, thePlayer.transform, new Vector3(0.0f, 0.7f, -0.2f));
		playerSpeechBubble.myFaceControl = (PlayerFaceControl)thePlayer.GetComponentInChildren(typeof(PlayerFaceControl));

		// Start player
		thePlayer.Play("standingfrontend");
		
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

		// This distance becomes the depth for ScreenToWorldPoint, so the top-right screen corner
		// is mapped onto the plane of the border markers.
		float distToForeground = (borderPositionCentre.position - UnityEngine.Camera.main.transform.position).magnitude;

		Vector3 activeAreaWorldSpaceRight = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Camera.main.GetScreenWidth(), UnityEngine.Camera.main.GetScreenHeight(), distToForeground));
		
		// For a marker at x = 4.5 and a screen edge at x = 4, dif is 0.5 and the button shifts 0.5
		// units left; a negative dif shifts it right.
		float dif = borderPositionRight.position.x - activeAreaWorldSpaceRight.x;
		
		GameObject skipButton = GameObject.Find("ButtonSkip");
		skipButton.transform.position = skipButton.transform.position - new Vector3(dif, 0, 0);
		
		Activate();
	}	
	
	// Sequence functions

	private void HostIntroSpeech ()  {
		hostSpeechBubble.SetSpeech("Back again with Chuck, who \nis about to enter the second\nmedieval stage of the maze!");
		hostSpeechBubble.TurnOnTimed(6.0f, true);
		// The bubble is stored before sequencePosition is incremented by one, and the
		// WaitForSpeech entry follows in sequenceList.
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}	

	private void HostIntroSpeech0 ()  {
		dogLookController.target = lookHost;
		
		hostSpeechBubble.SetSpeech("Chuck, in the next section \nyou'll not only face down\nfour ferocious SeekerBots...");
		hostSpeechBubble.TurnOnTimed(6.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}
	
	private void HostIntroSpeech1 ()  {
		hostLookController.target = lookPlayer;
		dogLookController.target = lookAudience;
		
		hostSpeechBubble.SetSpeech("...but you'll also need to contend with an \nelectrified floor that will shatter every\nmolecule in your body on contact!");
		hostSpeechBubble.TurnOnTimed(7.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}

	private void HostIntroSpeech2 ()  {
		hostLookController.target = lookPlayer;
		dogLookController.target = lookHost;
		
		hostSpeechBubble.SetSpeech("What do you think of that, Chuck?");
		hostSpeechBubble.TurnOnTimed(4.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}

	
	private void PlayerSpeech1 ()  {
		hostLookController.target = lookAudience;
		dogLookController.target = lookAudience;
		
		// The woo clip cross-fades in over 0.2 seconds and standingfrontend is queued to resume
		// once it finishes.
		thePlayer.CrossFade("standingfrontendwoo2", 0.2f);
		thePlayer.PlayQueued("standingfrontend");
		playerSpeechBubble.SetSpeech("I'd like to dedicate this next \nsection to my mum!");
		playerSpeechBubble.TurnOnTimed(5.0f, true);
		waitForWhichSpeechBubble = playerSpeechBubble;
		sequencePosition++;		
	}

	// Finish level

	private void FinishLevel ()  {
		GameObject transitionWipe = GameObject.Find("TransitionWipe");
		TransitionWipe transition = (TransitionWipe)transitionWipe.GetComponentInChildren(typeof(TransitionWipe));
		// The last entry calls LoadLevel with only the level name, with no second argument, and
		// leaves sequencePosition unchanged.
		transition.LoadLevel("Level10");
	}
}
