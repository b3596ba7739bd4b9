/*
 * Runs a scripted scene as a list of step methods. Subclasses fill sequenceList in SetSequence
 * during Awake. After Activate, Update calls the current step every frame until that step advances
 * sequencePosition itself. The Wait steps advance and set timer, which pauses the list, and the
 * sequence finishes once the position reaches the list's length.
 */
using UnityEngine;

public class Sequence : ObjectBase
{
	protected delegate void SequenceFunction();
	
	internal bool isActive;
	internal bool isFinished;
	
	private bool isEditor;

	protected SequenceFunction[] sequenceList;
	
	protected int sequencePosition;
	
	protected float timer;
	
	/// <summary>
	/// mouseDown0 holds the previous frame's mouseDown, so a step can tell a fresh press from a
	/// held one.
	/// </summary>
	protected bool mouseDown;
	protected bool mouseDown0;

	protected SpeechBubbleFrontEnd waitForWhichSpeechBubble;
	
	private void OnDrawGizmos()
	{	
		Gizmos.DrawIcon(transform.position,"Sequence.png");
	}
	
	private void Awake()
	{
		isEditor = IsEditor();	
		SetSequence();
	}
	
	protected virtual void SetSequence()
	{
		sequenceList = new SequenceFunction[0];
	}
	
	internal void Activate()
	{
		print(gameObject.name);
		isActive = true;
	}
	
	private void Update()
	{
		if(!isActive){
			return;
		}
		
		if(sequencePosition == sequenceList.Length){
			isFinished = true;
			isActive = false;
			return;
		}
		
		if(timer>0){
			timer-=Time.deltaTime;
			return;
		}
		
		SetMouseStatus();
		
		// A step that does not increment sequencePosition is called again next frame; polling
		// steps wait this way.
		sequenceList[sequencePosition]();
		
		mouseDown0 = mouseDown;
	}
	
	private void SetMouseStatus()
	{
		mouseDown = false;
		
		if(isEditor){
			mouseDown = Input.GetMouseButton(0);
			
		}else{
			if(Input.touches.Length>0){			
				mouseDown = true;
			}
		}
	}
	
	protected void WaitForSpeech()
	{
		// An earlier step must set waitForWhichSpeechBubble before this runs.
		if(!waitForWhichSpeechBubble.isActive){
			sequencePosition++;
		}
	}
	
	protected void WaitTiny()
	{
		timer = 0.2f;
		sequencePosition++;
	}

	protected void WaitShort()
	{
		timer = 0.5f;
		sequencePosition++;
	}
	
	protected void WaitMedium()
	{
		timer = 1f;
		sequencePosition++;
	}
	
	protected void WaitLong()
	{
		timer = 2f;
		sequencePosition++;
	}	
}
