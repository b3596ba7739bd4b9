/*
 * Slides a menu along z from a hidden spot to a visible one and back, after an optional delay. Its
 * child renderers and colliders are shown when the menu turns on and hidden once it has fully slid
 * out. When the slide-in finishes, it plays a closing animation.
 */
using UnityEngine;

public class MenuBase : MonoBehaviour
{
	private float lerpTime;
	
	private bool turnOn;
	private bool turnOff;
	private float lerpSpeed;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	
	private float activatedPauseTime;
	
	// Weve used this over the old ugly one to lerp and
	// set active/unactive
	private Animation animationNode;
	
	void Awake()
	{
		// The menu starts hidden and non-clickable until TurnOn is called.
		SetState(false);
	
		
		lerpSpeed = 4.0f;
		lerpTime = 0;
		
		endPosition = new Vector3(0, 6 , -0.3f);
		startPosition = new Vector3(0, 6 , 5.5f);
		
		transform.position = startPosition;
		
		turnOn = false;
		turnOff = false;
		
		// Only the first Animation found among the children gets the stop clip.
		animationNode = GetComponentInChildren<Animation>();
	}
	
	void Update()
	{
		if (turnOn == true || turnOff == true)
		{
		   if (activatedPauseTime > 0.0f)
		   {
		   	  activatedPauseTime -= Time.deltaTime;
		   	  return;
		   }
		}
			
		if (turnOn == true)
		{
			// At lerpSpeed 4, each slide lasts 0.25 s after any pause.
			lerpTime = Mathf.Clamp(lerpTime += Time.deltaTime * lerpSpeed, 0.0f, 1.0f);
			
			transform.position = Vector3.Lerp(startPosition, endPosition, lerpTime);
			
			if (lerpTime >= 1.0f)
			{
				// Makes the letters gently lerp into focus - very cool
				animationNode.Play("MenuAnim_Stop");
				
				turnOn = false;
			}
		}
		
		if (turnOff == true)
		{
			lerpTime = Mathf.Clamp(lerpTime += Time.deltaTime * lerpSpeed, 0.0f, 1.0f);	
			
			
			// The path always starts from endPosition, so turning off mid-slide-in makes the menu
			// jump there first.
			transform.position = Vector3.Lerp(endPosition, startPosition, lerpTime);
			
			if (lerpTime >= 1.0f)
			{
				turnOff = false;
				// Renderers and colliders go off only after the menu has fully slid out.
				SetState(false);
			}
		}
	}
	
	internal void TurnOn(float pauseBeforeBegin)
	{
		SetState(true);
		
		activatedPauseTime = pauseBeforeBegin;
		
		turnOn = true;
		turnOff = false;
		
		
		lerpTime = 0.0f;
	}
	
	internal void TurnOff(float pauseBeforeBegin)
	{
		activatedPauseTime = pauseBeforeBegin;
		
		turnOn = false;
		turnOff = true;
		
		lerpTime = 0.0f;
	}
	
	public void SetState(bool on)
	{
		// GetComponentsInChildren includes this object's own components but skips inactive child
		// objects.
		Renderer[] childrenRenderers = GetComponentsInChildren<Renderer>();
		
		foreach (Renderer instance in childrenRenderers)
		{
			instance.enabled = on;
		}
		
		Collider[] childrenColliders = GetComponentsInChildren<Collider>();
		
		foreach (Collider instance in childrenColliders)
		{
			instance.enabled = on;
		}
	}
	
	
}
