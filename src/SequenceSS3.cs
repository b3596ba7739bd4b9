/*
 * Plays a six-line scene in which the host introduces a new hazard to the player, with the dog's
 * gaze following along, and then loads the next level. SetSequence resolves the scene objects by
 * name, configures both speech bubbles and the head-look targets, and builds sequenceList from
 * step methods and inherited wait entries. Each speech step turns on one bubble for a fixed time,
 * stores it in waitForWhichSpeechBubble and moves sequencePosition on by one. Start positions the
 * skip button against the screen's right edge and then calls Activate.
 */
using UnityEngine;

public class SequenceSS3 : Sequence {
	// Locals
	
	// Scene references
	private Animation theHost;
	private Animation thePlayer;
	
	private HeadLookController hostLookController;
	private HeadLookController playerLookController;
	private Vector3 lookAudience;
	private Vector3 lookPlayer;
	/// <summary>
	/// Marker positions read once; HostIntroSpeech1 to HostIntroSpeech3 move the host's gaze
	/// between the player and the audience.
	/// </summary>
	private Vector3 lookHost;
	
	private SpeechBubbleFrontEnd hostSpeechBubble;			
	private SpeechBubbleFrontEnd playerSpeechBubble;		
	private PlayerFaceControl hostFaceControl;
	private PlayerFaceControl playerFaceControl;
	private HeadLookController dogLookController;
	
	// Called from main player class

	protected override void SetSequence() { 
		// Scene sequence
		sequenceList = new SequenceFunction[]{HostIntroSpeech, WaitForSpeech, WaitTiny, HostIntroSpeech0, WaitForSpeech, WaitShort, HostIntroSpeech1, WaitForSpeech, WaitShort, HostIntroSpeech2, WaitForSpeech, WaitShort, HostIntroSpeech3, WaitForSpeech, WaitShort, PlayerSpeech1, WaitForSpeech, WaitShort, FinishLevel};

		// Find all the camera positions used for observing different characters		
		lookAudience = GameObject.Find("LookAudience").transform.position;
		lookPlayer = GameObject.Find("LookPlayer").transform.position;
		lookHost = GameObject.Find("LookHost").transform.position;
		
		// Find host and player
		theHost = (Animation)GameObject.Find("Host").GetComponentInChildren(typeof(Animation));
		thePlayer = (Animation)GameObject.Find("Player").GetComponentInChildren(typeof(Animation));

		// Host looking at audience
		hostLookController = (HeadLookController)theHost.GetComponentInChildren(typeof(HeadLookController));
		// Reset to lookPlayer later in this method, so lookAudience is never the host's starting
		// target.
		hostLookController.target = lookAudience;
		
		// Player looking at audience
		playerLookController = (HeadLookController)thePlayer.GetComponentInChildren(typeof(HeadLookController));
		playerLookController.target = lookAudience;

		// Setup host speech bubble
		hostSpeechBubble = (SpeechBubbleFrontEnd)GameObject.Find("SpeechBubbleHost").GetComponent(typeof(SpeechBubbleFrontEnd));
		// The bubble follows the host transform at offset (0.1, 0.7, -0.2); the player's bubble
		// uses x = 0.0.
		hostSpeechBubble.Init(false, theHost.transform, new Vector3(0.1f, 0.7f, -0.2f));
		hostSpeechBubble.myFaceControl = (PlayerFaceControl)theHost.GetComponentInChildren(typeof(PlayerFaceControl));
		// The player bubble receives only a face control, not an animation node or talk and stand
		// clip names.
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

		// Serves as the depth for the screen-to-world conversion, so the screen edge is measured
		// on the same plane as the border art.
		float distToForeground = (borderPositionCentre.position - UnityEngine.Camera.main.transform.position).magnitude;

		Vector3 activeAreaWorldSpaceRight = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Camera.main.GetScreenWidth(), UnityEngine.Camera.main.GetScreenHeight(), distToForeground));
		
		// With the marker at x = 7 and the mapped edge at x = 6.2, dif is 0.8 and the button moves
		// 0.8 units left.
		float dif = borderPositionRight.position.x - activeAreaWorldSpaceRight.x;
		
		GameObject skipButton = GameObject.Find("ButtonSkip");
		skipButton.transform.position = skipButton.transform.position - new Vector3(dif, 0, 0);
		
		Activate();
	}	
	
	// Sequence functions
	
	private void HostIntroSpeech ()  {
		hostSpeechBubble.SetSpeech("Chuck, you've entered \nthe Urban Maze!");
		hostSpeechBubble.TurnOnTimed(5.0f, true);
		// Each speech step ends the same way: it records the bubble it turned on, then advances
		// sequencePosition to the WaitForSpeech entry that follows.
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}	

	private void HostIntroSpeech0 ()  {
		dogLookController.target = lookHost;
		
		hostSpeechBubble.SetSpeech("The next section contains a new\nhazard for you to contend with!");
		hostSpeechBubble.TurnOnTimed(5.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}
	
	private void HostIntroSpeech1 ()  {
		hostLookController.target = lookPlayer;
		dogLookController.target = lookAudience;
		
		hostSpeechBubble.SetSpeech("A network of 2000 kilowatt lasers, with a \nlocalised temperature close to that of \nthe convective zone of the sun!");
		hostSpeechBubble.TurnOnTimed(8.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}
	
	private void HostIntroSpeech2 ()  {
		hostLookController.target = lookPlayer;
		dogLookController.target = lookHost;
		
		hostSpeechBubble.SetSpeech("Every time one of these lasers is turned \non, it causes critical power failures \nacross the entire west coast.");
		hostSpeechBubble.TurnOnTimed(9.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}
	
	private void HostIntroSpeech3 ()  {
		hostLookController.target = lookAudience;
		dogLookController.target = lookAudience;
		
		hostSpeechBubble.SetSpeech("The lasers are so powerful, you could\nuse one to scorch your name into the \nsurface of Pluto.");
		hostSpeechBubble.TurnOnTimed(6.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}
	
	private void PlayerSpeech1 ()  {
		// Blends into Woo over 0.2 seconds, with BounceBall queued to resume after it.
		thePlayer.CrossFade("Woo", 0.2f);
		thePlayer.PlayQueued("BounceBall");
		playerSpeechBubble.SetSpeech("Woooo! Pluto!");
		playerSpeechBubble.TurnOnTimed(2.0f, true);
		waitForWhichSpeechBubble = playerSpeechBubble;
		sequencePosition++;		
	}

	// Finish level

	private void FinishLevel ()  {
		GameObject transitionWipe = GameObject.Find("TransitionWipe");
		TransitionWipe transition = (TransitionWipe)transitionWipe.GetComponentInChildren(typeof(TransitionWipe));
		// Sole step that does not increment sequencePosition; it loads Level21 through the wipe,
		// passing 1.5 as the second argument.
		transition.LoadLevel("Level21", 1.5f);
	}
}
