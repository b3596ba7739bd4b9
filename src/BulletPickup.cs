/*
 * A single respawning ammo pickup. After Init it stays hidden for spawnTime seconds, then jumps to
 * a randomly chosen BulletPickupLocation and spins while shown. When a layer-11 collider overlaps
 * it, it gives the player a bullet pickup, plays its effects, sound and light flash, and starts
 * the countdown again. Init must run before Update, because Update and SetState use the child
 * transforms that Init looks up.
 */
using UnityEngine;

public class BulletPickup : MonoBehaviour
{
	Transform theBullets;
	Transform theShadow;
	
	bool isOn;
	
	BulletPickupLocation[] bulletLocations;
	
	float spawnTimer;
	float spawnTime=2.0f;
	
	FXTrigger pickedUpFX;
	
	Player thePlayer;
	
	AudioControl audioControl;
	
	MissionManager missionManager;
	
	Color flashColor;
	
	bool hasSpawned;
	
	FXFade shockwaveIndicator;
	
	internal void Init ( Player player )
	{
		theBullets = transform.FindChild("BulletPickupBullets");
		theShadow = transform.FindChild("BulletsPickupGlow");
		// Locations are collected once, here, so only those in the scene at Init can be chosen.
		bulletLocations = (BulletPickupLocation[]) FindObjectsOfType(typeof(BulletPickupLocation));
		
		if(bulletLocations.Length==0) {
			print("Warning: No Bullet Locations in Level");	
		}
		
		SetState(false);
		spawnTimer = spawnTime;
		thePlayer = player;
		
		GameObject fx = Instantiate(Resources.Load("BulletPickupFX")) as GameObject;
		pickedUpFX = fx.GetComponent<FXTrigger>();
		
		GameControl gameControl = Camera.main.GetComponent<GameControl>();
		audioControl = gameControl.GetAudioControl();
		missionManager = gameControl.missionManager;
		
		flashColor = new Color(1.0f, 0.96862745098039f, 0.45098039215686f);
		
		shockwaveIndicator = transform.FindChild("ShockwaveIndicator").GetComponent<FXFade>();
	}
	
	void Update ()
	{
		// While hidden, the countdown runs and the spin is skipped. With spawnTime at 2, the
		// pickup reappears once about 2 seconds of frame time have passed.
		if(!isOn) {
			spawnTimer -= Time.deltaTime;
			
			if(spawnTimer<=0.0f) {
				SpawnIn();
			}
			return;
		}
		
		theBullets.Rotate(45.0f*Time.deltaTime, -45.0f*Time.deltaTime, 90.0f*Time.deltaTime);
		theShadow.Rotate(0.0f, 0.0f, 90.0f*Time.deltaTime);
	}
	
	void OnTriggerStay ( Collider other )
	{
		// Trigger-stay fires on every physics step of an overlap, so this flag limits collection
		// to once per spawn; PickedUp clears it straight away.
		if(!isOn) {
			return;	
		}
		
		if(other.gameObject.layer==11) {
			PickedUp();	
		}
	}
	
	void SetState ( bool on )
	{
		theBullets.renderer.enabled = on;
		theShadow.renderer.enabled = on;
		isOn = on;	
	}
	
	void SpawnIn ()
	{
		int index = Random.Range(0,bulletLocations.Length);
		transform.position = bulletLocations[index].transform.position;
		
		animation.Play("BulletPickupSpawn");
		SetState(true);
		
		pickedUpFX.transform.position = transform.position + new Vector3(0.0f, 0.1f, 0.0f);
		
		// The first spawn plays no light flash; every later respawn does.
		if(hasSpawned) {
			missionManager.TurnOnFXLight(flashColor, 1.0f, 0.75f, transform.position);
		}
		pickedUpFX.Activate();
		hasSpawned = true;
	}
	
	void PickedUp ()
	{
		// Only the flag is cleared, not SetState, so the renderers stay enabled while the
		// picked-up animation plays.
		isOn = false;
		spawnTimer = spawnTime;
		thePlayer.GotBulletPickup();
		
		animation.Play("BulletPickupPickedUp");
		
		pickedUpFX.transform.position = transform.position + new Vector3(0.0f, 0.1f, 0.0f);
		pickedUpFX.Activate();
		
		audioControl.PlaySound(AudioAsset.reload);
		
		missionManager.TurnOnFXLight(flashColor, 1.0f, 0.75f, transform.position);
	}
	
	internal void TurnOff ()
	{
		SetState(false);
	}
	internal void Indicate ()
	{
		shockwaveIndicator.Activate();
	}
}
