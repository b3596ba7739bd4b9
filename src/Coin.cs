/*
 * Runs a coin from spawn to collection or expiry. Spawn either throws the coin with a velocity and
 * a random tilt, or in auto-pickup mode holds it kinematic and collects it after a delay.
 * Collection, either by touching layer 19 or 14 or by the auto timer, runs PickedUp. Update then
 * slides the visible child toward endPosition over a quarter second and reports to MissionManager.
 * An uncollected coin flashes near the end of a randomised lifetime and then hides itself. Init
 * must supply the MissionManager before a slide completes.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
	internal bool isActive;
	Transform coinObject;
	
	Renderer myObject;
	
	MissionManager missionManager;
	
	FXFade coinFX;
	FXFade coinShockwave;
	
	internal bool isPickedUp;
	float speed;
	
	Renderer myShadow;
	LineRenderer coinLine;
	FXFade coinLineFX;
	
	bool isLerpingToHud;
	float lerpToHudTime;
	float lerpToHudSpeed;
	
	Vector3 startPosition;
	internal Vector3 endPosition;
	
	float aliveTimer;
	float aliveTimerSpeed;
	
	bool isFlashing;
	bool isFlashingFast;
	
	bool autoPickup;
	float timeBeforeAutoPickup;
	
	AudioControl audioControl;
	
	void Awake ()
	{
		// FindDependents must come before SetState, which uses the renderers it caches.
		FindDependents();
		
		SetState( false );	
		speed = 1.0f;
		
		lerpToHudSpeed = 4.0f;
		aliveTimer = 0.0f;
		aliveTimerSpeed = 0.05f;
		
		isFlashing = false;
		
		audioControl = Camera.main.GetComponent<GameControl>().GetAudioControl();
	}
	
	
	internal void FindDependents ()
	{
		myObject = transform.FindChild("CoinObject").renderer;
		coinObject = transform.FindChild("CoinObject");
		coinFX = transform.FindChild("CoinFX").GetComponent<FXFade>();
		coinShockwave = transform.FindChild("CoinShockwave").GetComponent<FXFade>();
		myShadow = transform.FindChild("CoinShadow").renderer;
		
		coinLine = transform.FindChild("CoinLine").GetComponent<LineRenderer>();
		coinLineFX = coinLine.GetComponent<FXFade>();
	}
	
	internal void Spawn ( Vector3 direction) {
		Spawn (direction, false, 0.0f);
	}
	
	internal void Spawn ( Vector3 direction, bool isAutoPickup, float theTimeBeforePickup)
	{
		autoPickup = isAutoPickup;
		timeBeforeAutoPickup = theTimeBeforePickup;
		
		SetState(true);
		coinShockwave.Activate();
		
		if(!isAutoPickup) {
			animation.Play("CoinSpawn");
			rigidbody.isKinematic = false;
			
			rigidbody.velocity = direction*speed;
			
			// The integer range gives 0 to 89, so the starting tilt is at most 133.5 degrees on x
			// and y.
			float randomIndex = Random.Range(0,90);
			
			coinObject.Rotate(1.5f*randomIndex, 1.5f*randomIndex, 0.3f*randomIndex);
		} else {
			rigidbody.isKinematic = true;	
		}
		
		
		isLerpingToHud = false;
		lerpToHudTime = 0.0f;
		
		isPickedUp = false;
		
		// Clears any offset the child kept from an earlier slide toward endPosition.
		coinObject.transform.localPosition = Vector3.zero;
		
		aliveTimer = 0.0f;
		isFlashing = false;
		isFlashingFast = false;
		
		// The lifetime is 15 to 25 seconds. With a random offset of 0 the speed is 0.05 per
		// second, so flashing starts at 16 s, fast flashing at 18 s, and the coin hides at 20 s.
		aliveTimerSpeed = 1.0f/ (20.0f + Random.Range(-5.0f, 5.0f));
	}
	
	internal void Init ( MissionManager missionManager)
	{
		this.missionManager = missionManager;
	}
	
	void Update ()
	{	
		if(!isActive) {
			return;
		}
		
		coinObject.Rotate(1.5f, 1.5f, 0.3f);
		
		if(autoPickup) {
			timeBeforeAutoPickup -= Time.deltaTime;
			if(timeBeforeAutoPickup <= 0.0f) {
				autoPickup = false;
				PickedUp();
			}
			// Auto-pickup coins return before the alive timer runs, so they never expire. Once
			// PickedUp has run, autoPickup is false and the next frame takes the slide branch.
			return;
		}
		
		if(isLerpingToHud) {
			// At speed 4, lerpToHudTime reaches 1 after 0.25 s. The line's far end follows the
			// coin as it moves.
			lerpToHudTime += Time.deltaTime*lerpToHudSpeed;
			
			if(lerpToHudTime >= 1.0f) {
				missionManager.PickedUpCoin();
				isLerpingToHud = false;
				SetState( false );
				return;
			}
			
			coinObject.transform.position = Vector3.Lerp(startPosition, endPosition, lerpToHudTime);
			coinLine.SetPosition(1, coinObject.transform.position);
		}
		// The lifetime also keeps advancing during the slide; whichever timer reaches 1 first
		// hides the coin.
		aliveTimer += Time.deltaTime*aliveTimerSpeed;
		
		if(aliveTimer >=1.0f) {
			SetState( false );
			return;
		}
		
		if(!isFlashing && !isFlashingFast && aliveTimer > 0.8f) {
			animation.Play("CoinRespawn");
			isFlashing = true;
		}
		
		if(!isFlashingFast && aliveTimer > 0.9f) {
			animation.Play("CoinRespawnFast");
			isFlashingFast = true;
		}
	}
	
	internal void SetState ( bool on )
	{
		myObject.enabled = on;
		myShadow.enabled = on;
		isActive = on;
		
		// Disabling the collider stops trigger and collision callbacks while the coin is hidden.
		collider.enabled = on;
	}
	void OnTriggerEnter ( Collider other )
	{	
		if(!isActive) {
			return;	
		}
		
		if(isPickedUp) {
			return;
		}
		
		if(other.gameObject.layer==19 || other.gameObject.layer == 14) {
			PickedUp();
		} 
	}
	
	void OnCollisionStay ( Collision collision )
	{
		if(!isActive) {
			return;	
		}
		
		if(isPickedUp) {
			return;
		}
		
		if(autoPickup) {
			return;
		}
		
		// A nearly stopped coin (squared speed under 0.5) that is touching something gets pushed
		// along the first contact normal at 0.15 units per second.
		if(collision.contacts.Length>0) {
			float ballSpeed = rigidbody.velocity.sqrMagnitude;
			if(ballSpeed<0.5f) {
				Vector3 direction = collision.contacts[0].normal;
				direction *= 0.15f;
				
				rigidbody.velocity = direction;
			}
		}
	}
		
	void PickedUp ()
	{
		isPickedUp = true;
		coinFX.Activate();
		coinShockwave.Activate();
		
		isLerpingToHud = true;
		
		// This is the start point of the slide; both ends of the line effect begin here.
		startPosition = coinObject.transform.position;
		
		coinLineFX.Activate();
		coinLine.SetPosition(0, startPosition);
		coinLine.SetPosition(1, coinObject.transform.position);
		
		audioControl.PlaySound(AudioAsset.gotCoin, 0.3f, 1.0f, -1);
	}
}
