/*
 * Scripts the bonus-round tutorial. The host explains the wheel in timed speech bubbles while the
 * coin menu, the token menu and the Done button are revealed one by one. It ends with the player
 * holding the wheel and the host looking at it. SetSequence, run from the base Awake, finds the
 * player, host, menus and button by name. Nothing in this class activates the sequence, so it runs
 * only once it is activated from outside.
 */
using UnityEngine;

public class SequenceBonusTutorial : Sequence 
{
	private Animation thePlayer;
	private Animation theHost;
	
	private Vector3 hostLookAudience;
	private Vector3 hostLookWheel;
	
	private HeadLookController hostLookController;
	
	private SpeechBubbleFrontEnd hostSpeechBubble;
	
	private Animation tokenMenu;
	private Animation coinMenu;
	
	private ButtonBonusDone buttonBonusDone;
		
	protected override void SetSequence()
	{
		// Only HostIntro sets waitForWhichSpeechBubble, so every later WaitForSpeech polls that
		// same host bubble.
		sequenceList = new SequenceFunction[]{
			BeginSequence,WaitShort,
			HostIntro,WaitForSpeech,WaitShort,
			HostExplanation1,WaitForSpeech,WaitTiny,			
			HostExplanation2,WaitForSpeech,WaitTiny,
			HostExplanation3,WaitForSpeech,WaitTiny,
			HostExplanation4,WaitForSpeech,WaitTiny,
			HostExplanation4_5,WaitForSpeech,WaitTiny,
			HostExplanation5,WaitForSpeech,WaitTiny			
			};
		
		thePlayer = GameObject.Find("PlayerStart").GetComponentInChildren<Animation>();
		
		hostLookAudience = GameObject.Find("HostLookAudience").transform.position;
		hostLookWheel = GameObject.Find("HostLookWheel").transform.position;
		
		theHost = GameObject.Find("HostStart").GetComponentInChildren<Animation>();
		hostLookController = theHost.GetComponentInChildren<HeadLookController>();
		
		hostLookController.target = hostLookAudience;
		
		hostSpeechBubble = GameObject.Find("SpeechBubbleHost").GetComponent<SpeechBubbleFrontEnd>();
		
		tokenMenu = GameObject.Find("MenuTokens").animation;
		coinMenu = GameObject.Find("MenuCoins").animation;
		
		buttonBonusDone = GameObject.Find("ButtonBonusDone").GetComponent<ButtonBonusDone>();
	}
	
	private void BeginSequence()
	{
		// Both menus start at zero scale; HostExplanation1 and HostExplanation3 later play their
		// animations.
		tokenMenu.transform.localScale = Vector3.zero;
		coinMenu.transform.localScale = Vector3.zero;
		
		thePlayer.Play("Dance2");
		
		// The Done button stays off until HostExplanation4 turns it back on and flashes it.
		buttonBonusDone.Deactivate();
		
		sequencePosition ++;
	}
	
	private void HostIntro()
	{
		hostSpeechBubble.SetSpeech("It's time to play \nthe bonus round!");
		hostSpeechBubble.TurnOnTimed(5.0f,true);
		waitForWhichSpeechBubble = hostSpeechBubble;
		
		sequencePosition ++;
	}
	
	private void HostExplanation1()
	{
		hostSpeechBubble.SetSpeech("Swipe down to spin the wheel \nand win bonus coins!");
		hostSpeechBubble.TurnOnTimed(7.0f,true);
		coinMenu.Play();
		
		sequencePosition ++;
	}	
	
	private void HostExplanation2()
	{
		hostSpeechBubble.SetSpeech("But be careful you don't land \non the burglar, who'll steal \ncoins away from you!");
		hostSpeechBubble.TurnOnTimed(7.0f,true);
		
		sequencePosition ++;
	}
	
	private void HostExplanation3()
	{
		hostSpeechBubble.SetSpeech("Each token you collect in \nthe maze gives you a spin \nof the wheel!");
		hostSpeechBubble.TurnOnTimed(7.0f,true);
		tokenMenu.Play();
		
		sequencePosition ++;
	}
	
	private void HostExplanation4()
	{
		hostSpeechBubble.SetSpeech("You can hit 'Done' any time \nand play the Bonus \nWheel later.");
		hostSpeechBubble.TurnOnTimed(7.0f,true);
		buttonBonusDone.Activate();
		buttonBonusDone.FlashMe();
		
		sequencePosition ++;
	}
	
	private void HostExplanation4_5()
	{
		hostSpeechBubble.SetSpeech("Once you've reached \nSection 3, you'll be able to \nbuy powerups with your coins.");
		hostSpeechBubble.TurnOnTimed(7.0f,true);
		
		sequencePosition ++;
	}	

	private void HostExplanation5()
	{
		hostSpeechBubble.SetSpeech("Ok, now that we all know the \nrules - let's spin!");
		hostSpeechBubble.TurnOnTimed(5.0f,true);
		
		// After this step only WaitForSpeech and WaitTiny remain, and then the sequence finishes.
		sequencePosition ++;
		
		thePlayer.CrossFade("HoldWheel",0.4f);
		hostLookController.target = hostLookWheel;
	}	
}
