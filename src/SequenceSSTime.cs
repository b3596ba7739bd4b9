/*
 * Plays a short scripted scene in which the host speaks twice about par-times, the player answers,
 * and the level select scene is loaded. SetSequence lists ten steps in run order and finds every
 * actor, look target and speech bubble by its scene name. Each speech step shows a bubble, stores
 * it in waitForWhichSpeechBubble and advances sequencePosition by one. Start places the skip
 * button, makes sure an AudioControl exists, starts the music and then calls Activate.
 */
using UnityEngine;

public class SequenceSSTime : Sequence {
	
	private Animation theHost;
	
	private Animation thePlayer;
	
	private HeadLookController hostLookController;
	
	private HeadLookController playerLookController;
	
	private Vector3 lookAudience;
	
	private Vector3 lookPlayer;
	
	private Vector3 lookHost;
	
	private SpeechBubbleFrontEnd hostSpeechBubble;
	
	private SpeechBubbleFrontEnd playerSpeechBubble;
	
	private PlayerFaceControl hostFaceControl;
	
	private PlayerFaceControl playerFaceControl;
	
	private HeadLookController dogLookController;
	
	private AudioControl audioControl;
	
	protected override void SetSequence() {
		
		// Entries run in this order; the declared length must equal the entry count, ten here.
		sequenceList = new SequenceFunction[10] { 
			new SequenceFunction ( HostIntroSpeech ),
			new SequenceFunction ( WaitForSpeech ),	
			new SequenceFunction ( WaitTiny ),
			new SequenceFunction ( HostIntroSpeech0 ),
			new SequenceFunction ( WaitForSpeech ),
			new SequenceFunction ( WaitShort ),
			new SequenceFunction ( PlayerSpeech0 ),
			new SequenceFunction ( WaitForSpeech ),
			new SequenceFunction ( WaitShort ),
			new SequenceFunction ( FinishLevel ),
			
		};
		
		// Each named object must exist in the scene; a missing one makes Find return null and the
		// next member access throw.
		lookAudience = GameObject.Find("LookAudience").transform.position;
		lookPlayer = GameObject.Find("LookPlayer").transform.position;
		lookHost = GameObject.Find("LookHost").transform.position;
				
		theHost = GameObject.Find("Host").GetComponentInChildren<Animation>();
		
		thePlayer = GameObject.Find("Player").GetComponentInChildren<Animation>();
		
		hostLookController = theHost.GetComponentInChildren<HeadLookController>();
		hostLookController.target = lookAudience;
		
		playerLookController = thePlayer.GetComponentInChildren<HeadLookController>();
		playerLookController.target = lookAudience;
		
		hostSpeechBubble = GameObject.Find("SpeechBubbleHost").GetComponent<SpeechBubbleFrontEnd>();
		hostSpeechBubble.Init(false, theHost.transform, new Vector3(0.1f, 0.7f, -0.2f) );
		hostSpeechBubble.myFaceControl = theHost.GetComponentInChildren<PlayerFaceControl>();
		hostSpeechBubble.myAnimationNode = theHost;
		hostSpeechBubble.talkAnimation = "Speak";
		hostSpeechBubble.stopTalkAnimation = "Stand";
		
		playerSpeechBubble = GameObject.Find("SpeechBubblePlayer").GetComponent<SpeechBubbleFrontEnd>();
		playerSpeechBubble.Init(false, thePlayer.transform, new Vector3(0.0f, 0.7f, -0.2f) );
		playerSpeechBubble.myFaceControl = thePlayer.GetComponentInChildren<PlayerFaceControl>();
		
		thePlayer.Play("standingfrontend");

		// Replaces the audience target set above, so the host starts out facing the player.
		hostLookController.target = lookPlayer;
				
		dogLookController = GameObject.Find("DogSS").GetComponentInChildren<HeadLookController>();
		dogLookController.target = lookAudience;

	}
	
	private void Start() {
		
		Transform centreScreenPos = GameObject.Find("BorderPositionCentre").transform;
		Transform farRightScreenPos = GameObject.Find("BorderPositionRight").transform;
		float distToForeground = (centreScreenPos.position - Camera.main.transform.position).magnitude;
		// World position of the screen's top-right corner, at the depth of BorderPositionCentre.
		Vector3 rightScreenPos = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth(), Camera.main.GetScreenHeight(), distToForeground));
		// How far BorderPositionRight lies right of that corner: e.g. 10.0 and 8.5 give 1.5, so
		// the skip button moves 1.5 units left.
		float skipMoveX = farRightScreenPos.position.x - rightScreenPos.x ;
		GameObject skipObj = GameObject.Find("ButtonSkip");
		skipObj.transform.position -= new Vector3(skipMoveX, 0, 0);
				
		GameObject audioControlObj = GameObject.Find("AudioControl");
		// Reuses an AudioControl carried over from an earlier scene if one exists; otherwise loads
		// one from Resources and renames it, so later Find("AudioControl") calls match instead of
		// the "(Clone)" name.
		if(!audioControlObj) {
			audioControlObj = (GameObject)Instantiate( Resources.Load("AudioControl") );
			audioControlObj.name = "AudioControl";
		}
		audioControl = audioControlObj.GetComponent<AudioControl>();
		audioControl.Init();
				
		audioControl.PlayMusic(false, false);
		
		// Called last, once the skip button and audio are ready.
		Activate();
	}
	
	//FUNCTION DEFINITIONS
	
	private void HostIntroSpeech() {
		hostSpeechBubble.SetSpeech("Chuck, you've just completed\nyour first par-time!");
		hostSpeechBubble.TurnOnTimed(5.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;
	}
	
	private void HostIntroSpeech0() {
		// Turns the dog toward the host for the advice line.
		dogLookController.target = lookHost;
		hostSpeechBubble.SetSpeech("A word of advice: Par-Times get tough!\nRemember to use your gadgets to\nhelp you get past the bots.");
		hostSpeechBubble.TurnOnTimed(5.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;
	}
	
	private void PlayerSpeech0() {
		dogLookController.target = lookAudience;
		// Cross-fades into the cheer over 0.2 seconds; the queued clip returns the player to
		// standing once it ends.
		thePlayer.CrossFade("standingfrontendwoo2", 0.2f);
		thePlayer.PlayQueued("standingfrontend");
	
		
		playerSpeechBubble.SetSpeech("I feel the need!");
		playerSpeechBubble.TurnOnTimed(2.0f, true);
		waitForWhichSpeechBubble = playerSpeechBubble;
		sequencePosition++;
	}
	
	/// <summary>
	/// Same pattern as the other host lines, with a six-second bubble and both look targets set
	/// first.
	/// </summary>
	private void HostIntroSpeech1() {
		hostLookController.target = lookPlayer;
		dogLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("That's the way!" );
		hostSpeechBubble.TurnOnTimed(6.0f, true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;
	}
	
	
	private void FinishLevel () {
		GameObject tWipe = GameObject.Find("TransitionWipe");
		// The scene change goes through the scene's TransitionWipe, which must be present.
		tWipe.GetComponentInChildren<TransitionWipe>().LoadLevel("LevelSelect", 1.5f);
	}
	
	
	
}
