/*
 * Drops a pile of cash once it is triggered. At start it clones the CashBlock child 50 times, each
 * with a small random position and rotation offset. After Activate, Update lets the clones fall
 * under physics one at a time and plays the component's animation after 0.6 s. The drop runs once,
 * since isFinished blocks any restart.
 */
using UnityEngine;

public class CashAnim : MonoBehaviour
{
	/// <summary>
	/// Update lets at most one block fall per frame. At 60 fps (about 0.017 s a frame) this timer
	/// runs out every frame, so the 50 blocks fall over about 0.83 s.
	/// </summary>
	private const float releaseTime=0.01f;
	
	internal bool isOn;
	internal bool isFinished;
	
	private Rigidbody[] cashObjects;
	
	private float releaseTimer;
	
	private int currentCashBlock;
	
	private float timeBeforeAnimation = 0.6f;
	
	private void Start()
	{
		releaseTimer = releaseTime;
		
		// Must match the 50 in Update's completion check, or the index runs past the array or
		// stops short of it.
		int numberOfCashObjects = 50;
		
		GameObject  cashBlock = transform.FindChild("CashBlock").gameObject;
		
		cashObjects = new Rigidbody[numberOfCashObjects];
		
		for(int loop=0; loop<numberOfCashObjects; loop++){	
			// The CashBlock template stays where it is; only its clones end up in cashObjects and
			// fall.
			GameObject newCashBlock = Instantiate(cashBlock,cashBlock.transform.position,cashBlock.transform.rotation) as GameObject;	
			cashObjects[loop] = newCashBlock.rigidbody;
			
			cashObjects[loop].transform.position+=new Vector3(Random.Range(-0.2f,0.2f),Random.Range(-0.2f,0.2f),Random.Range(-0.2f,0.2f));
			
			cashObjects[loop].transform.Rotate(new Vector3(Random.Range(-90f,90f),Random.Range(-90f,90f),Random.Range(-90f,90f)));
		}
	}
	
	private void Update()
	{
		if(!isOn){
			return;
		}
		
		if(isFinished){
			return;
		}
		
		// This countdown runs alongside the falling blocks, which start at once. The animation
		// starts on the frame the countdown first reaches zero or below.
		if(timeBeforeAnimation>0){
			timeBeforeAnimation-=Time.deltaTime;
			if(timeBeforeAnimation<=0){
				animation.Play();				
			}
		}
		
		releaseTimer-=Time.deltaTime;
		
		if(releaseTimer<=0f){
			releaseTimer = releaseTime;
			
			cashObjects[currentCashBlock].isKinematic = false;
			cashObjects[currentCashBlock].useGravity = true;
			
			cashObjects[currentCashBlock].WakeUp();
			cashObjects[currentCashBlock].velocity = new Vector3(Random.Range(-0.2f,0.2f),0.0f,Random.Range(-0.2f,0.2f));
			cashObjects[currentCashBlock].angularVelocity = new Vector3(Random.Range(-10.0f,10.0f),0.0f,Random.Range(-10.0f,10.0f));
			
			currentCashBlock++;
			
			if(currentCashBlock == 50){
				isFinished = true;
			}
		}
	}
	
	internal void Activate()
	{
		if(isOn){
			return;
		}
		
		if(isFinished){
			return;
		}
		
		isOn = true;
		// Update starts dropping blocks from this index.
		currentCashBlock = 0;
	}
}
