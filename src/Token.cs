/*
 * A collectible token that either counts toward a mission bitmask or, if its bit is already set,
 * appears as a cash "null token" that only bursts into coins when touched. Init stores the
 * manager, reads the bit and calls FindDependents, which must run before SetState because SetState
 * uses the child renderers. Awake raycasts downward for a Crate and, if one is found, keeps the
 * collider off until Update sees the crate destroyed. Pickup happens in OnTriggerStay; it plays
 * effects and, for a real token, sets its bit and reports to MissionManager.
 */
using UnityEngine;

public class Token : MonoBehaviour
{
 
	internal bool		isActive;						// is this token turned on?
	
	Renderer			cashObject;
	Renderer			myObject;
	Renderer			myShadow;
	MissionManager		missionManager;
	FXFade				tokenFX;
	FXFade				tokenShockwave;
	FXFade				tokenSpawn;
	internal bool		isPickedUp;
	int					myTokenNumber;
	bool				isNullToken;
	bool				isInCrate;
	bool				waitForCrate;
	Crate				myCrate;
	Color				fxColor;
	FXDistortion		distortion;
	AudioControl		audioControl;
	
	// ------------------------------------------------- 
	void Awake()
	{
		isInCrate = false;

		RaycastHit[] hits;
		// Layers 8, 9 and 15 (mask value 33536); the ray starts one unit above the token and
		// reaches 20 units down.
		int layerMask = (1 << 8) | (1 << 9) | (1 << 15);
		hits = Physics.RaycastAll(transform.position+ new Vector3(0,1,0), Vector3.down, 20.0f, layerMask);		 

		
		foreach(RaycastHit hit in hits)
		{
			Crate crate = hit.collider.GetComponent<Crate>();
			if(crate)
			{
				isInCrate = true;
				waitForCrate = true;
				// While it sits in a crate the token cannot be picked up, until the crate is gone.
				collider.enabled = false;
				myCrate = crate;
			}
		}
		
	}
	
	// ------------------------------------------------- 
	internal void FindDependents()
	{
		myObject 		= transform.FindChild("TokenObject").renderer;
		cashObject	 		= transform.FindChild("Cash").renderer;
		myShadow 		= transform.FindChild("TokenShadow").renderer;
		tokenFX				= transform.FindChild("TokenFX").GetComponent<FXFade>();
		tokenShockwave		= transform.FindChild("TokenShockwave").GetComponent<FXFade>();
		tokenSpawn 			= transform.FindChild("TokenSpawn").GetComponent<FXFade>();
		distortion			= GetComponentInChildren<FXDistortion>() as FXDistortion;
	}
	
	//----------------------------------
	internal void Spawn()
	{
		isPickedUp = false;
		SetState(true);
		if(!isNullToken)
		{
			animation.Play("TokenSpawn");
		}
		else
		{
			animation.Play("TokenSpawnNull");
		}
		
		tokenSpawn.Activate();
		tokenShockwave.Activate();
		
		audioControl.PlaySound(AudioAsset.tokenSpawn);
	}	
	
	//----------------------------------
	internal void Init(MissionManager missionManager, int myNumber, LevelObject currentLevel)
	{
		this.myTokenNumber = myNumber;
		this.missionManager = missionManager;	
		this.audioControl = missionManager.gameControl.GetAudioControl();
		FindDependents();
		
		isNullToken = true;
		// Bit myTokenNumber of the collected mask decides the look; for number 3 and mask 5, 5 & 8
		// is 0, so this is a real token.
		if((missionManager.whichTokensCollected & (1 << myTokenNumber)) == 0)
		{
			isNullToken = false;	
		}
		
		fxColor = new Color(1f, 1.003937f, 1.3076923f);

		SetState(false);
	}

	void Update()
	{
		if(!isActive)return;
		
		//this is here because i cant control the order the objects are initialized i cant find out when it becomes destroyed
		if(isInCrate && waitForCrate && myCrate.isDestroyed)
		{
			// Clearing waitForCrate makes this a one-time switch, and SetState stops forcing the
			// collider off from now on.
			waitForCrate = false;
			collider.enabled = true;
		}
		
		if(!isNullToken)
		{
			myObject.transform.Rotate(1,1,.2f);
		}
		else
		{
			cashObject.transform.Rotate(0,0,1);
			myShadow.transform.Rotate(0,1,0);
		}
		
		
	}

	
	//----------------------------------
	internal void SetState(bool on)
	{
		GameControl gameControl = Camera.main.GetComponent<GameControl>();
		// In revenge mode nothing changes, isActive included.
		if(gameControl.isRevengeMode)
		{
			return;	
		}
		
		myShadow.enabled = on;
		
		if(isNullToken)
		{
			myObject.enabled = false;
			cashObject.enabled = on;
			myShadow.transform.localScale = new Vector3(1, .9f, .7f);
		}
		else
		{
			cashObject.enabled = false;
			myObject.enabled = on;	
		}
		
		isActive = on;
		// The collider follows the on state, except while a crate still covers the token.
		if(!isInCrate)
		{
			collider.enabled = on;
		}
		else
		{
			if(waitForCrate)
			{
				collider.enabled = false;
			}
			else
			{
				collider.enabled = on;	
			}
		}

	}
	
	//----------------------------------
	void OnTriggerStay(Collider other)
	{
		if(!isActive)return;
		// OnTriggerStay fires on every physics step while overlapping; this flag limits PickedUp
		// to once per Spawn.
		if(isPickedUp) return;
		if(other.gameObject.layer != 11)return;
			PickedUp();
	}
	
	//----------------------------------
	void PickedUp()
	{
		if(isNullToken)
		{
			missionManager.SpawnCoinExplosion(transform.position);
		}
		
		SetState(false);
		isPickedUp = true;
		
		tokenFX.Activate();
		tokenShockwave.Activate();
		distortion.Activate();
		missionManager.TurnOnFXLight(fxColor, 2.0f, 1.0f, transform.position);
		
		//dont do this for the null token
		if(!isNullToken)
		{
			int tokenCollectedVar = missionManager.whichTokensCollected;
			
			// Continuing the example, mask 5 becomes 13, so the next Init treats this token as
			// already collected.
			tokenCollectedVar |= (1 << myTokenNumber);
		
			missionManager.whichTokensCollected = tokenCollectedVar;
			
			missionManager.PickedUpToken(this);
		}
		
		audioControl.PlaySound(AudioAsset.gotToken);

	}
	
	
	//----------------------------------
	internal void SetRevengeMode()
	{	
		collider.enabled = false;
		foreach(Renderer render in GetComponentsInChildren<Renderer>())
		{
			render.enabled = false;
		}
	}

 	
}
