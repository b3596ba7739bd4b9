/*
 * Runs a five-line exchange in which the host and player talk up the next section, with the dog
 * looking between the host and the audience, and then loads the next level. SetSequence gathers
 * the scene objects by name, prepares the two speech bubbles and head-look targets, and fills
 * sequenceList with step methods separated by inherited wait entries. Each speech step shows a
 * bubble for a fixed number of seconds, records it and advances sequencePosition by one. Start
 * shifts the skip button to match the screen width and then calls Activate.
 */
using UnityEngine;

public class SequenceSS4 : Sequence {
	// Locals
	
	// Scene references
	private Animation theHost;
	private Animation thePlayer;
	
	private HeadLookController hostLookController;
	private HeadLookController playerLookController;
	private Vector3 lookAudience;
	private Vector3 lookPlayer;
	/// <summary>
	/// Captured once in SetSequence; the dog's target alternates between lookHost and lookAudience
	/// across the steps.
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
		sequenceList = new SequenceFunction[]{HostIntroSpeech, WaitForSpeech, WaitTiny, HostIntroSpeech0, WaitForSpeech, WaitShort, PlayerSpeech0, WaitForSpeech, WaitShort, HostIntroSpeech1, WaitForSpeech, WaitShort, HostIntroSpeech2, WaitForSpeech, WaitShort, PlayerSpeech1, WaitForSpeech, WaitShort, FinishLevel};

		// Find all the camera positions used for observing different characters		
		lookAudience = GameObject.Find("LookAudience").transform.position;
		lookPlayer = GameObject.Find("LookPlayer").transform.position;
		lookHost = GameObject.Find("LookHost").transform.position;
		
		// Find host and player
		theHost = (Animation)GameObject.Find("Host").GetComponentInChildren(typeof(Animation));
		thePlayer = (Animation)GameObject.Find("Player").GetComponentInChildren(typeof(Animation));

		// Host looking at audience
		hostLookController = (HeadLookController)theHost.GetComponentInChildren(typeof(HeadLookController));
		// Superseded by lookPlayer below, so the host starts out looking at the player.
		hostLookController.target = lookAudience;
		
		// Player looking at audience
		playerLookController = (HeadLookController)thePlayer.GetComponentInChildren(typeof(HeadLookController));
		playerLookController.target = lookAudience;

		// Setup host speech bubble
		hostSpeechBubble = (SpeechBubbleFrontEnd)GameObject.Find("SpeechBubbleHost").GetComponent(typeof(SpeechBubbleFrontEnd));
		// Offset (0.1, 0.7, -0.2) from the host transform; the player bubble uses (0.0, 0.7,
		// -0.2).
		hostSpeechBubble.Init(false, theHost.transform, new Vector3(0.1f, 0.7f, -0.2f));
		hostSpeechBubble.myFaceControl = (PlayerFaceControl)theHost.GetComponentInChildren(typeof(PlayerFaceControl));
		// Only the host bubble is given the animation node and the Speak and Stand clip names.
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

		// Distance to the centre marker, used as the depth at which the screen corner is projected
		// into the world.
		float distToForeground = (borderPositionCentre.position - UnityEngine.Camera.main.transform.position).magnitude;

		Vector3 activeAreaWorldSpaceRight = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Camera.main.GetScreenWidth(), UnityEngine.Camera.main.GetScreenHeight(), distToForeground));
		
		// With the marker at x = 5.5 and the edge at x = 5, dif is 0.5 and the button moves 0.5
		// units left.
		float dif = borderPositionRight.position.x - activeAreaWorldSpaceRight.x;
		
		GameObject skipButton = GameObject.Find("ButtonSkip");
		skipButton.transform.position = skipButton.transform.position - new Vector3(dif, 0, 0);
		
		Activate();
	}		
	
	// Sequence functions
	
	private void HostIntroSpeech ()  {
		hostSpeechBubble.SetSpeech("Ok Chuck, you're on the home stretch!");
		hostSpeechBubble.TurnOnTimed(5.0f, true);
		// The bubble is recorded before sequencePosition is incremented by one; the next entry is
		// always WaitForSpeech.
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}	

	private void HostIntroSpeech0 ()  {
		dogLookController.target = lookHost;
		
		hostSpeechBubble.SetSpeech("You've made it to the tech maze! Not\nmany players make it this far!");
		hostSpeechBubble.TurnOnTimed(5.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}

	private void PlayerSpeech0 ()  {
		playerSpeechBubble.SetSpeech("I'm having a blast!");
		playerSpeechBubble.TurnOnTimed(2.0f, true);
		waitForWhichSpeechBubble = playerSpeechBubble;
		sequencePosition++;			
	}
 
	private void HostIntroSpeech1 ()  {
		hostLookController.target = lookPlayer;
		dogLookController.target = lookAudience;
		
		hostSpeechBubble.SetSpeech("Well don't speak too soon, because this next \nsection contains one of the Maze's mostly \ndeadly denizens, the Plasma Attack Bot.");
		hostSpeechBubble.TurnOnTimed(8.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}
	
	private void HostIntroSpeech2 ()  {
		hostLookController.target = lookPlayer;
		dogLookController.target = lookHost;
		
		hostSpeechBubble.SetSpeech("You'll learn to hate them with a passion that\nmay twist you into a bitter sociopath!");
		hostSpeechBubble.TurnOnTimed(7.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;		
	}
	
	private void PlayerSpeech1 ()  {
		dogLookController.target = lookAudience;
		
		// Woo cross-fades in over 0.2 seconds, with BounceBall queued to follow.
		thePlayer.CrossFade("Woo", 0.2f);
		thePlayer.PlayQueued("BounceBall");
		playerSpeechBubble.SetSpeech("Bring it!");
		playerSpeechBubble.TurnOnTimed(2.0f, true);
		waitForWhichSpeechBubble = playerSpeechBubble;
		sequencePosition++;		
	}

	// Finish level

	private void FinishLevel ()  {
		GameObject transitionWipe = GameObject.Find("TransitionWipe");
		TransitionWipe transition = (TransitionWipe)transitionWipe.GetComponentInChildren(typeof(TransitionWipe));
		// Does not advance sequencePosition; it loads Level31 through the wipe, passing 1.5 as the
		// second argument.
		transition.LoadLevel("Level31", 1.5f);
	}
}
