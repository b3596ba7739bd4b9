/*
 * Plays the closing scene after every prize is won. The player walks in, and the host gives a
 * series of timed speech bubbles while both characters' head targets switch between the audience,
 * the player and the host. The scene then loads the credits. SetSequence, run from the base Awake,
 * finds the scene objects by name, places the player at the walk start and starts the music. Start
 * then lines up the skip button and activates the sequence.
 */
using UnityEngine;

public class SequenceAllPrizes : Sequence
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
	
	private SpeechBubbleFrontEnd hostSpeechBubble;
	private SpeechBubbleFrontEnd playerSpeechBubble;
	
	private PlayerFaceControl hostFaceControl;
	private PlayerFaceControl playerFaceControl;
	
	private float walkTimer;
	private float walkSpeed;
	
	private Vector3 playerStartPos;
	private Vector3 playerEndPos;
		
	private AudioControl audioControl;
	
	protected override void SetSequence()
	{
		// Each speech step is followed by WaitForSpeech, which polls the bubble that step stored,
		// and then by a fixed pause. The final WaitShort and WaitLong give a 2.5 s pause before
		// FinishLevel.
		sequenceList = new SequenceFunction[]{
			PlayerWalk,
			HostIntroSpeech,WaitForSpeech,WaitTiny,
			HostIntroSpeech0,WaitForSpeech,WaitShort,
			HostIntroSpeech1,WaitForSpeech,WaitMedium,			
			HostIntroSpeech2,WaitForSpeech,WaitMedium,
			HostIntroSpeech3,WaitForSpeech,WaitShort,
			HostIntroSpeech4,WaitForSpeech,WaitShort,
			HostIntroSpeech5,WaitForSpeech,WaitShort,
			HostIntroSpeech6,WaitForSpeech,WaitShort,WaitLong,
			FinishLevel,
		};
		
		lookAudience = GameObject.Find("LookAudience").transform.position;
		lookPlayer = GameObject.Find("LookPlayer").transform.position;
		lookHost = GameObject.Find("LookHost").transform.position;
		
		theHost = GameObject.Find("Host").GetComponentInChildren<Animation>();
		thePlayer = GameObject.Find("Player").GetComponentInChildren<Animation>();
		theHostess = GameObject.Find("Hostess").animation;
		
		hostLookController = theHost.GetComponentInChildren<HeadLookController>();
		// This first host target is replaced with lookPlayer further down, so the host watches the
		// player walk in.
		hostLookController.target = lookAudience;

		playerLookController = thePlayer.GetComponentInChildren<HeadLookController>();
		playerLookController.target = lookAudience;		
		
		hostSpeechBubble = GameObject.Find("SpeechBubbleHost").GetComponent<SpeechBubbleFrontEnd>();
		hostSpeechBubble.Init(false,theHost.transform,new Vector3(0.1f,0.7f,-0.2f));
		
		hostSpeechBubble.myFaceControl = theHost.GetComponentInChildren<PlayerFaceControl>();
		
		hostSpeechBubble.myAnimationNode = theHost;
		hostSpeechBubble.talkAnimation = "Speak";
		hostSpeechBubble.stopTalkAnimation = "Stand";
		
		playerSpeechBubble = GameObject.Find("SpeechBubblePlayer").GetComponent<SpeechBubbleFrontEnd>();
		playerSpeechBubble.Init(false,thePlayer.transform,new Vector3(0.0f,0.7f,-0.2f));
		
		playerSpeechBubble.myFaceControl = thePlayer.GetComponentInChildren<PlayerFaceControl>();
		
		// Get player walk positions
		
		playerRoot = thePlayer.transform.parent;
		// The player's root is moved, not the animated child. Its position in the scene is the end
		// of the walk, and the start lies 0.75 units further along +z.
		playerEndPos = playerRoot.position;
		
		playerStartPos = playerEndPos+new Vector3(0f,0f,0.75f);
		
		walkTimer = 0f;
		// The walk lasts 1.5 s, because walkTimer grows by deltaTime divided by 1.5.
		walkSpeed = 1f/1.5f;
		
		// Set walk positions
		
		playerRoot.position = playerStartPos;
		thePlayer.Play("walking");
		
		hostLookController.target = lookPlayer;
		
		// Fetched here so that audioControl exists before HostIntroSpeech5 plays the applause.
		GetAudioControl();
		audioControl.PlayMusic(false);		
	}
	
	private void Start()
	{
		Transform borderPositionCentre = GameObject.Find("BorderPositionCentre").transform;
		Transform borderPosition = GameObject.Find("BorderPositionRight").transform;
		
		// Distance from the camera to the centre marker; the screen corner is turned into a world
		// point at this depth.
		float dist = (borderPositionCentre.position-Camera.main.transform.position).magnitude;
		
		Vector3 screenBorderPositionV3 = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth(),Camera.main.GetScreenHeight(),dist));
		
		// How far the right border marker lies beyond the screen's right edge. For example, a
		// marker at x 5 and an edge at x 4.2 move the button 0.8 to the left.
		float offSetX = borderPosition.position.x-screenBorderPositionV3.x;
				
		GameObject skipButton = GameObject.Find("ButtonSkip");
		skipButton.transform.position -= new Vector3(offSetX,0f,0f);		
		
		// SetSequence has already run during Awake, so every reference the steps use is set.
		Activate();
	}
	
	private void PlayerWalk()
	{
		// The clamp lets walkTimer hit exactly 1 so the equality check below ends the walk; the
		// player is halfway after 0.75 s.
		walkTimer = Mathf.Clamp(walkTimer+Time.deltaTime*walkSpeed,0,1f);
		playerRoot.position = Vector3.Lerp(playerStartPos,playerEndPos,walkTimer);
		
		if(walkTimer==1f){
			thePlayer.CrossFade("standingfrontend",0.2f);
			sequencePosition++;
		}
	}

	private void HostIntroSpeech()
	{		
		hostSpeechBubble.SetSpeech("Chuck! Every prize?!");
		hostSpeechBubble.TurnOnTimed(3.0f,true);
		// Stored for the WaitForSpeech step that follows.
		waitForWhichSpeechBubble = hostSpeechBubble;
		
		sequencePosition++;
	}
	
	private void HostIntroSpeech0()
	{
		playerLookController.target = lookHost;
		hostSpeechBubble.SetSpeech("All the bonus levels too?!");
		hostSpeechBubble.TurnOnTimed(3.0f,true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		
		sequencePosition++;
	}
	
	private void HostIntroSpeech1()
	{
		hostLookController.target = lookPlayer;
		playerLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("Extraordinary!");
		hostSpeechBubble.TurnOnTimed(2.0f,true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		
		sequencePosition++;
	}
	
	private void HostIntroSpeech2()
	{
		hostLookController.target = lookPlayer;
		playerLookController.target = lookHost;
		hostSpeechBubble.SetSpeech("Chuck, you came here today a man.\nA man who would go in a maze!");
		hostSpeechBubble.TurnOnTimed(6.0f,true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		
		sequencePosition++;
	}	
	
	private void HostIntroSpeech3()
	{
		hostLookController.target = lookAudience;
		playerLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("And now, you leave us also as \na man. But a man with a modest\n"+
		"collection of reasonably priced\nconsumer items.");
		hostSpeechBubble.TurnOnTimed(10.0f,true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		
		sequencePosition++;
	}
	
	private void HostIntroSpeech4()
	{
		hostLookController.target = lookAudience;
		playerLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("You are a hero to us all!");
		hostSpeechBubble.TurnOnTimed(10.0f,true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		
		sequencePosition++;
	}
	
	private void HostIntroSpeech5()
	{
		hostLookController.target = lookPlayer;
		playerLookController.target = lookHost;
		hostSpeechBubble.SetSpeech("Thanks for playing Chuck, you've \nbeen a fantastic competitor.");
		hostSpeechBubble.TurnOnTimed(10.0f,true);
		waitForWhichSpeechBubble = hostSpeechBubble;		
		// Uses the AudioControl cached during SetSequence.
		audioControl.PlayApplause(true);
		
		sequencePosition++;
	}

	private void HostIntroSpeech6()
	{
		thePlayer.CrossFade("StandingFrontEndWave");
		theHostess.CrossFade("Wave");
		hostLookController.target = lookAudience;
		playerLookController.target = lookAudience;
		hostSpeechBubble.SetSpeech("See you all next time!");
		hostSpeechBubble.TurnOnTimed(10.0f,true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		
		sequencePosition++;
	}	

	/// <summary>
	/// As the last step, this never advances sequencePosition, so Update calls it again on every
	/// frame while the sequence stays active.
	/// </summary>
	private void FinishLevel()
	{
		// Sets the CreditsLoadStart preference to 1, then asks the TransitionWipe to load Credits
		// with a 1.5 s argument.
		PlayerPrefs.SetInt("CreditsLoadStart",1);
		GameObject.Find("TransitionWipe").GetComponentInChildren<TransitionWipe>().LoadLevel("Credits",1.5f);
	}

	internal AudioControl GetAudioControl()
	{
		// After a successful first call, the cached component is returned and Init is not
		// repeated.
		if(audioControl)
		{
			return audioControl;
		}

		GameObject theAudioControl;
		
		theAudioControl = GameObject.Find("AudioControl");
		
		if(!theAudioControl){
			// With no AudioControl in the scene, one is built from the Resources prefab and
			// renamed without the (Clone) suffix, so later lookups by name find it.
			theAudioControl = (GameObject)Instantiate(Resources.Load("AudioControl"));	
			theAudioControl.name = "AudioControl";	
		}
		
		audioControl = theAudioControl.GetComponent<AudioControl>();
		audioControl.Init();
		audioControl.InitNewLevel();
		
		return audioControl;
	}	
}
