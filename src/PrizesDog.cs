/*
 * Slides a dog down from startHeight above its placed position and can send it back up with
 * FlyAway. Each frame it polls touches, or the mouse in the editor, and raycasts against its own
 * collider; a hit starts a spin. If UpgradeReturns is 0, the dog starts hidden and does not move.
 */
using UnityEngine;


public class PrizesDog : ObjectBase
{
	// Moves the Dog from the top of the screen and takes a ride!
	public float startHeight = 2;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 fromPosition;
	private Vector3 toPosition;
	private bool isOn;
	private float lerp;
	private float speed;
	private bool isEditor;
	private bool mouseDown;
	private float isSpinning;

 	void Start()
 	{
		endPosition = transform.position;
		startPosition = endPosition;
		startPosition.y += startHeight;

		fromPosition = startPosition;
		toPosition = endPosition;
		transform.position = startPosition;

		isOn = true;
		// A third per second, so a full trip between fromPosition and toPosition takes three
		// seconds.
		speed = 0f+(1f/3f);
		
		if(PlayerPrefs.GetInt("UpgradeReturns") == 0)
		{
			SetState(false);
		}
		
		// isOn is false here when SetState hid the dog, so the sound plays only for a visible dog.
		if(isOn && PlayerPrefs.GetInt("SoundOn") == 1)
		{
			audio.Play();
		}
		
		isEditor = IsEditor();
		
 	}
	
	internal void SetButtonStatus()
	{
		// Check to see if we pressed the dog
		if(!isEditor)
			SetButtonStatusIOS();
		else
			SetButtonStatusEditor();
	}

	void Update()
	{
		SetButtonStatus();
		
		if(isSpinning > 0)
		{
			isSpinning -= Time.deltaTime;
		}
		
		if(!isOn)
		{
			return;
		}
		
		lerp = Mathf.Clamp(lerp + (Time.deltaTime * speed), 0, 1);
		transform.position = Vector3.Lerp(fromPosition, toPosition, lerp);
		
		// The clamp above pins lerp at exactly 1, so this equality test ends the trip.
		if(lerp == 1)
		{
			isOn = false;
		}
	}
	
	/// <summary>
	/// This also sets isOn, so hiding the dog stops its movement in Update.
	/// </summary>
	void SetState(bool on)
	{
		if(!on)
		{
			animation.Stop ();
		}
		else
		{
			animation.Play ();
		}
		Renderer[] rr = GetComponentsInChildren<Renderer>();
		foreach(Renderer r in rr) r.enabled = on;
		if(!on) audio.Stop();
		
		isOn = on;
	}

	internal void Activate()
	{
		SetState(true);
	}
	
	internal void FlyAway()
	{
		lerp = 0;
		isOn = true;
		// Starting from the current position lets the dog fly back up even before its descent has
		// finished.
		fromPosition = transform.position;
		toPosition = startPosition;
	}
	
	internal void PlaySpin()
	{
		// Only allow to spin again if not spinning before		
		if(isSpinning > 0) return;
		
		// spin 
		isSpinning = 0+(6f/5f);
     	animation.CrossFade ("spin", 0.3F);
		animation.PlayQueued("idle");
			
	}
	
	internal void SetButtonStatusIOS()
	{
		mouseDown = false;
		
		if(Input.touchCount > 0)
		{
			mouseDown = true;
		}

		// At most five touches are tested, and the cooldown lets only the first hit start a spin.
		int tCount = Mathf.Clamp(Input.touchCount, 0, 5);
		Touch t;	
		Ray r;
		for(int i = 0; i < tCount; i++)
		{
			t = Input.touches[i];	
			r = Camera.main.ScreenPointToRay( t.position );
			RaycastHit h;
			if(collider.Raycast(r, out h, 100))
			{
				PlaySpin();
			}
		}
	}
	
	internal void SetButtonStatusEditor()
	{
		Ray ray = new Ray();
		mouseDown = Input.GetMouseButton(0);
	    ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if(mouseDown && collider.Raycast(ray, out hit, 100))
		{
			PlaySpin();
		}		
	}	
 
}
