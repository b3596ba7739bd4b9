/*
 * Drives the thrown ball. Init builds its effect objects and loads its materials, Activate
 * launches it, FixedUpdate rolls it and runs its timers and effects, and ReturnToPlayer flies it
 * back until Player.GotBall is called. The ball has three looks: normal green, explosive red that
 * flashes and calls DestroyMe on the first layer-15 collider it hits, and freeze blue that calls
 * FreezeMe on it and spends one freeze. SetExplosive(true) turns freeze off and SetFreeze does
 * nothing while explosive, so the two modes never hold together. A warning line from the ball to
 * the player can be shown with a one second minimum.
 */
using UnityEngine;

public class PlayerBall : MonoBehaviour {
	internal bool isOn;
	/// <summary>
	/// Seconds left before a launched ball can be caught; set to 0.5 on launch and zeroed by any
	/// hit on layers 9, 15 or 22.
	/// </summary>
	private float pickupCounter;
	private PlayerShadow myShadow;
	private float mySpeed;
	private PlayerShadow myGlow;
	private FXFade myPositionFinder;
	private BallFrostShadow myFreezeShadow;
	
	private float flashTime;
	private float flashSpeed;
	
	private Material ballUnlitMaterial;
	private Material ballRedMaterial;
	private Material ballGreenMaterial;
	private Material ballBlueMaterial;
	
	internal bool isExplosive;
	internal bool isFreeze;
	internal int numFreeze;
	private FXTrigger frostExplode;
	private FXLine myLineFX;
	private Material playerBallStreakRed;
	private Material playerBallStreakGreen;
	private Material playerBallStreakBlue;
	
	private LineRenderer myWarningRenderer;
	
	private Player thePlayer;
	private GuiControl guiControl;

	/// <summary>
	/// Return flight state: progress runs from 0 to 1, advanced by deltaTime times speed, so with
	/// speed 2 the trip takes half a second.
	/// </summary>
	private bool isReturning;
	private float isReturningLerp;
	private float isReturningSpeed;
	private Vector3 isReturningStart;
	
	private bool killedLineFX;

	private AudioControl audioControl;
	
	/// <summary>
	/// warningOn is the requested state, warningOn0 says whether the warning visuals are shown now,
	/// and warningMinTimer keeps them up for at least one second after a show request.
	/// </summary>
	private bool warningOn;
	private bool warningOn0;
	private float warningMinTimer;
	
	internal void Init (Player whichPlayer){
		thePlayer = whichPlayer;
		guiControl = Camera.main.GetComponent<GuiControl>();
		GameObject newMarker = Instantiate(Resources.Load("PlayerShadow"), transform.position, Quaternion.Euler(0,0,0)) as GameObject;
		myShadow = newMarker.GetComponent<PlayerShadow>();
		myShadow.myParent = transform;
		myShadow.transform.localScale = new Vector3(0.6f, 0.6f, 0.72f);
		myShadow.shadowPosition = new Vector3(0.04f, 0.05f, 0.025f);
		myShadow.lockRotation = true;
		myShadow.SetState(false);
		GameObject newMarker2 = Instantiate(Resources.Load("PlayerBallGlow"), transform.position, Quaternion.Euler(-90,0,0)) as GameObject;
		myGlow = newMarker2.GetComponent<PlayerShadow>();
		myGlow.myParent = transform;
		myGlow.lockRotation = true;
		myGlow.shadowPosition = Vector3.zero;
		myGlow.renderer.enabled = false;
		GameObject newMarker3 = Instantiate(Resources.Load("PlayerBallPositionFinder"), transform.position, Quaternion.Euler(-90,0,0)) as GameObject;
		PlayerShadow myPositionPlayerShadow = newMarker3.GetComponent<PlayerShadow>();
		myPositionPlayerShadow.myParent = transform;
		myPositionPlayerShadow.lockRotation = true;
		myPositionPlayerShadow.shadowPosition = Vector3.zero;
		myPositionFinder = myPositionPlayerShadow.GetComponent<FXFade>();
		GameObject newMarker4 = Instantiate(Resources.Load("PlayerBallFreezeShadow"), transform.position, Quaternion.Euler(0,0,0)) as GameObject;
		myFreezeShadow = newMarker4.GetComponent<BallFrostShadow>();
		myFreezeShadow.myParent = transform;
		myFreezeShadow.SetState(false);
		
		mySpeed = 5;
		
		ballUnlitMaterial = Resources.Load("Materials/PlayerBallUnlit") as Material;
		ballGreenMaterial = Resources.Load("Materials/PlayerBallGreen") as Material;
		ballBlueMaterial = Resources.Load("Materials/PlayerBallBlue") as Material;
		// The red material is whatever the renderer holds before the green material is assigned
		// further down, so that order matters.
		ballRedMaterial = this.renderer.sharedMaterial;
		flashSpeed = 0.1f;
		myLineFX = GetComponentInChildren<FXLine>();
		playerBallStreakRed = Resources.Load("Materials/PlayerBallStreakRed") as Material;
		playerBallStreakGreen = Resources.Load("Materials/PlayerBallStreakGreen") as Material;
		playerBallStreakBlue = Resources.Load("Materials/PlayerBallStreakBlue") as Material;
		myLineFX.renderer.sharedMaterial = playerBallStreakGreen;
		myWarningRenderer = transform.FindChild("PlayerBallExitRenderer").GetComponentInChildren<LineRenderer>();
		myWarningRenderer.enabled = false;
		isReturning = false;
		isReturningLerp = 0;
		isReturningSpeed = 2;
		isReturningStart = Vector3.zero;
		// PlayerPrefs.GetInt returns 0 when the key is missing, so a player with no saved value
		// starts with no freezes.
		numFreeze = PlayerPrefs.GetInt("NumFreezes");
		GameObject newMarker5 = Instantiate(Resources.Load("FrostExplode")) as GameObject;
		frostExplode = newMarker5.GetComponent<FXTrigger>();
		audioControl = Camera.main.GetComponent<GameControl>().GetAudioControl();
		isExplosive = false;
		renderer.sharedMaterial = ballGreenMaterial;
		myGlow.renderer.enabled = false;
		myShadow.SetState(true);
		myLineFX.renderer.sharedMaterial = playerBallStreakGreen;
		warningOn0 = false;
		warningOn = false;
	}
	internal void Deactivate () {
		this.renderer.enabled = false;
		this.rigidbody.isKinematic = true;
		this.collider.enabled = false;
		isOn = false;
		myShadow.SetState(false);
		myGlow.renderer.enabled = false;
		myLineFX.KillMe(0.2f);
		if (isExplosive){
			guiControl.SetBallIcon(PlayerBallState.Explosive, true);
		}
		else {
			guiControl.SetBallIcon(PlayerBallState.On, true);
		}
		if (isFreeze){
			myFreezeShadow.SetState(false);
		}
	}
	internal void Activate (Vector3 myDirection) {
		this.renderer.enabled = true;
		this.collider.enabled = true;
		this.rigidbody.isKinematic = false;
		isOn = true;
		pickupCounter = 0.5f;
		// Normalizing makes the launch speed always mySpeed (5), whatever the length of
		// myDirection; a zero vector gives no velocity.
		myDirection.Normalize();
		this.rigidbody.velocity = myDirection * mySpeed;
		myShadow.SetState(true);
		myLineFX.Activate();
		killedLineFX = false;
		// In freeze mode the frost shadow replaces the normal shadow.
		if (isFreeze){
			myFreezeShadow.SetState(true);
			myShadow.SetState(false);
		}
	}
	void FixedUpdate () {
		if (isReturning){
			// The end point is read on each step, so the ball follows a moving player; at progress
			// 1 GotBall is called once, because isReturning is cleared.
			isReturningLerp += Time.deltaTime * isReturningSpeed;
			if (isReturningLerp >= 1){
				isReturningLerp = 1;
				isReturning = false;
				thePlayer.GotBall();
			}
			Vector3 playerPosition = thePlayer.transform.position;
			playerPosition.y = 0.15f;
			transform.position = Vector3.Lerp (isReturningStart, playerPosition, isReturningLerp);
		}
		else {
			// The warning keeps updating while the ball is held or out, but not during a return.
			UpdateWarning();
			if (!isOn){
				return;
			}
			// Rolls the ball about the horizontal axis perpendicular to its velocity, by the
			// squared speed capped at 0.2. A speed of 0.3 gives 0.09, and anything above about
			// 0.45 gives 0.2.
			Vector3 aroundAxis = new Vector3(rigidbody.velocity.normalized.z, 0, -rigidbody.velocity.normalized.x);
			float rotationSpeed = rigidbody.velocity.sqrMagnitude;
			if (rotationSpeed > 0.2f){
				rotationSpeed = 0.2f;
			}
			transform.RotateAroundLocal (aroundAxis, rotationSpeed);
			if (pickupCounter > 0){
				pickupCounter -= Time.deltaTime;
			}
			
			//Freeze Trail
			if (isFreeze){
				myFreezeShadow.UpdateFX(rigidbody.velocity, rotationSpeed);
			}
			
			if (isExplosive){
				// Every flashSpeed (0.1 s) the glow toggles, using the unlit material while the
				// glow shows and red otherwise; the shadow toggles as well.
				flashTime -= Time.deltaTime;
				if (flashTime <= 0){
					flashTime = flashSpeed;
					myGlow.renderer.enabled = !myGlow.renderer.enabled;
					myShadow.SetState (!myShadow.renderer.enabled);
					if (myGlow.renderer.enabled){
						renderer.sharedMaterial = ballUnlitMaterial;
					}
					else {
						renderer.sharedMaterial = ballRedMaterial;
					}
				}
			}
			// The streak is ended once, when speed drops below 2 (squared speed under 4); Activate
			// rearms it.
			if (!killedLineFX){
				if (rigidbody.velocity.sqrMagnitude < 4){
					myLineFX.KillMe(1f);
					killedLineFX = true;
				}
			}
		}
	}
	internal bool CanBePickedUp () {
		// A returning ball can always be caught, a ball in flight only after its pickup delay has
		// run out, and an inactive one never.
		if (isReturning){
			return true;
		}
		if (!isOn){
			return false;
		}
		if (pickupCounter <= 0){
			return true;
		}
		return false;
	}
	void OnCollisionEnter (Collision collision) {
		if (!isOn){
			return;
		}
		// On a layer-15 hit, UsedFreeze runs first and clears freeze mode before FreezeMe is
		// called; the layer-15 branch below then plays the hit sound.
		if (isFreeze){
			if (collision.collider.gameObject.layer == 15){
				UsedFreeze ();
				collision.collider.GetComponent<Enemy>().FreezeMe();
			}
		}
		if (collision.collider.gameObject.layer == 9 || collision.collider.gameObject.layer == 22){
			pickupCounter = 0;
			// Volume is half the squared impact force, clamped to 0..1: an impulse sum of length 1
			// gives 0.5, and length 2 or more gives full volume. Pitch is random between 0.7 and
			// 1.
			float volume = collision.impactForceSum.sqrMagnitude * 0.5f;
			volume = Mathf.Clamp (volume, 0, 1);
			audioControl.PlaySound (AudioAsset.ballHit, volume, Random.Range (0.7f, 1f), 0);
		}
		if (collision.collider.gameObject.layer == 15){
			pickupCounter = 0;
			// An explosive ball destroys the enemy at the first contact point and then goes back
			// to normal mode.
			if (isExplosive){
				collision.collider.GetComponent<Enemy>().DestroyMe(true,  collision.contacts[0].point);
				SetExplosive (false);
			}
			else {
				float volume = collision.impactForceSum.sqrMagnitude * 0.5f;
				volume = Mathf.Clamp (volume, 0, 1);
				audioControl.PlaySound (AudioAsset.hitNotKilled, volume, Random.Range (0.7f, 1f), 0);
			}
		}
	}
	/// <summary>
	/// Turning explosive on clears freeze first, because SetFreeze refuses to change anything once
	/// isExplosive is set.
	/// </summary>
	internal void SetExplosive (bool isExplosive) {
		if (isExplosive){
			SetFreeze (false);
			this.isExplosive = true;
			renderer.sharedMaterial = ballRedMaterial;
			myLineFX.renderer.sharedMaterial = playerBallStreakRed;
			guiControl.SetBallIcon(PlayerBallState.Explosive, true);
			thePlayer.ballThrowLineControl.SetExplosiveState (true);
			thePlayer.shootVolumeControl.SetExplosive();
		}
		else {
			this.isExplosive = false;
			renderer.sharedMaterial = ballGreenMaterial;
			myGlow.renderer.enabled = false;
			myShadow.SetState(true);
			myLineFX.renderer.sharedMaterial = playerBallStreakGreen;
			guiControl.SetBallIcon(PlayerBallState.On, true);
			thePlayer.ballThrowLineControl.SetExplosiveState (false);
			thePlayer.shootVolumeControl.SetNormal();
		}
	}
	internal void SetFreeze (bool on) {
		// The call is ignored while explosive or when already in the requested state, and freeze
		// cannot be switched on while the ball is in flight.
		if (isExplosive){
			return;
		}
		if (on == isFreeze){
			return;
		}
		if (isOn && on){
			return;
		}
		if (on){
			isFreeze = true;
			this.renderer.sharedMaterial = ballBlueMaterial;
			myLineFX.renderer.sharedMaterial = playerBallStreakBlue;
			thePlayer.ballThrowLineControl.SetFrostState (true);
			thePlayer.shootVolumeControl.SetFrost();
		}
		else {
			isFreeze = false;
			this.renderer.sharedMaterial = ballGreenMaterial;
			myGlow.renderer.enabled = false;
			// The normal shadow is restored only if the ball is out; while held it stays hidden.
			if (isOn){
				myShadow.SetState(true);
			}
			myLineFX.renderer.sharedMaterial = playerBallStreakGreen;
			guiControl.SetFreezeButtonIndicator();
			myFreezeShadow.SetState(false);
			thePlayer.ballThrowLineControl.SetFrostState (false);
			thePlayer.shootVolumeControl.SetNormal();
		}
	}
	/// <summary>
	/// Does nothing unless freeze is on. Otherwise it plays the frost burst at the ball, spends one
	/// freeze, leaves freeze mode and shows the new count.
	/// </summary>
	internal void UsedFreeze () {
		if (!isFreeze){
			return;
		}
		frostExplode.transform.position = transform.position;
		frostExplode.Activate();
		numFreeze --;
		SetFreeze(false);
		guiControl.SetFreeze(numFreeze);
		guiControl.SetFreeze(numFreeze);
	}
	internal void ShowMe () {
		// Activates the position finder only when it is not already running, so repeated calls do
		// not restart it.
		if (!myPositionFinder.GetIsOn()){
			myPositionFinder.Activate();
		}
	}
	internal void ShowMeWarning (bool on) {
		if (on){
			// A show request restarts the one second minimum; a hide request only clears
			// warningOn.
			warningMinTimer = 1f;
		}
		warningOn = on;
	}
	/// <summary>
	/// Switches the visuals on when a request or the minimum timer starts, and keeps the line's
	/// ends on the ball and the player while shown. They are switched off only when there is no
	/// request and the timer has run out. Example: showing and then hiding 0.2 s later keeps the
	/// line for about 0.8 s more.
	/// </summary>
	private void UpdateWarning () {
		if (warningMinTimer > 0f){
			warningMinTimer -= Time.deltaTime;
		}
		if (warningMinTimer > 0 && !warningOn0){
			WarningOn();
			warningOn0 = true;
		}
		if (warningOn && !warningOn0){
			WarningOn();
			warningOn0 = true;
		}
		if (warningOn0){
			WarningUpdate();
		}
		if (!warningOn && warningOn0 && warningMinTimer <= 0f){
			WarningOff();
			warningOn0 = false;
		}
	}
	private void WarningOn () {
		myPositionFinder.repeat = true;
		myWarningRenderer.SetPosition(0, transform.position);
		myWarningRenderer.SetPosition(1, thePlayer.transform.position);
		myWarningRenderer.enabled = true;
		myPositionFinder.Activate();
	}
	private void WarningOff () {
		myPositionFinder.repeat = false;
		myWarningRenderer.enabled = false;
		myPositionFinder.StartFade();
	}
	private void WarningUpdate () {
		myWarningRenderer.SetPosition(0, transform.position);
		myWarningRenderer.SetPosition(1, thePlayer.transform.position);
	}
	internal void ReturnToPlayer () {
		// Clearing isOn stops rolling, the timers and collision handling; the current position
		// becomes the lerp origin.
		isReturning = true;
		isOn = false;
		isReturningLerp = 0;
		isReturningStart = transform.position;
	}
}
