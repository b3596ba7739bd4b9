/*
 * A full-screen wipe on its own camera, driven by two clips on a child Animation. TurnOn plays
 * TransitionWipeOn; LoadLevel also remembers a scene name, which FinishedWipeOn loads.
 * FinishedWipeOff hides the renderers and the camera. Neither Finished method is called from this
 * class.
 */
using UnityEngine;

public class TransitionWipe : MonoBehaviour
{
	Renderer[]		myRenders;
	

	public float				beginDelay;
	
	bool			isLoadingLevel;
	string 			levelName;
	internal bool			isOn;
	Animation		myAnimation;
	Camera			myCamera;
	bool			delay;

	
	//----------------------------------
	void Awake()
	{
		myRenders = GetComponentsInChildren<Renderer>();
		myAnimation = GetComponentInChildren<Animation>();
		// The parent must carry a Camera, which is switched on and off together with the
		// renderers.
		myCamera = transform.parent.camera;
	}

	//----------------------------------
	void Start()
	{
		// With a delay the screen stays covered for beginDelay seconds before wiping off.
		if(beginDelay == 0)
		{
			TurnOff();
		}
		else
		{
			TurnOnRenders();
			delay = true;
		}
	}
	
	//----------------------------------
	void Update()
	{
		if(!delay)return;
		beginDelay -= Time.deltaTime;
		if(beginDelay <= 0 )
		{
			TurnOff();
			delay = false;
		}
	}
	
	//----------------------------------
	internal void TurnOff()
	{
		TurnOnRenders();
		myAnimation.Play("TransitionWipeOff");
	}
	
	//----------------------------------
	internal void TurnOn()
	{
		TurnOn(1);
	}
	
	//----------------------------------
	internal void TurnOn(float speed)
	{
		TurnOnRenders();
		// Speed scales playback, so 2 plays the wipe in half its normal time.
		myAnimation["TransitionWipeOn"].speed = speed;
		myAnimation.Play("TransitionWipeOn");
	}
	
	//----------------------------------
	internal void LoadLevel(string whichLevel)
	{
		LoadLevel(whichLevel, 1);
	}
	
	//----------------------------------
	internal void LoadLevel(string whichLevel, float speed)
	{
		isLoadingLevel 	= true;
		levelName 		= whichLevel;	
		isOn			=true;
		TurnOn(speed);
	}
	
	//----------------------------------
	public void FinishedWipeOn()
	{
		// Without a prior LoadLevel the wipe just stays on screen after TurnOn.
		if(isLoadingLevel)
		{
			Application.LoadLevel(levelName);
		}
	}
	
	//----------------------------------
	public void FinishedWipeOff()
	{
		isOn = false;
		TurnOffRenders();
	}
	// -----------------------------------------------------
	void TurnOffRenders()
	{
		foreach(Renderer render in myRenders)
		{
			render.enabled = false;	
		}
		myCamera.enabled = false;	
	}
	
	// -----------------------------------------------------
	void TurnOnRenders()
	{
		foreach(Renderer render in myRenders)
		{
			render.enabled = true;	
		}
		myCamera.enabled = true;	
		isOn = true;
	}
}
