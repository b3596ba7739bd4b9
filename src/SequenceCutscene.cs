/*
 * Cutscene with an empty step list, so once activated it finishes on its first active frame. Its
 * setup only points the host's head at the lookAudience marker.
 */
using UnityEngine;

public class SequenceCutscene : Sequence 
{
	private Animation theHost;
	
	private HeadLookController hostLookController;
	private HeadLookController playerLookController;
	
	private Vector3 lookAudience;	
	
	protected override void SetSequence()
	{
		sequenceList = new SequenceFunction[]{
			
			};
		
		lookAudience = GameObject.Find("lookAudience").transform.position;
		
		theHost = GameObject.Find("Host").GetComponentInChildren<Animation>();
		hostLookController = theHost.GetComponentInChildren<HeadLookController>();
		hostLookController.target = lookAudience;
	}
}
