/*
 * Animates a dog that fetches the player's ball in three phases run by Update. In toBall it moves
 * from finishPosition to a free spot beside the ball. In atBall it waits and calls ReturnToPlayer
 * partway through. In returnHome it flies to an edge point from BallReturnControl.SetDogPosition
 * and then hides. Activate resets the flags and lerps and starts toBall. A looping chopper sound
 * plays on the way home and fades out after the dog hides. Init must be called first, because it
 * resolves every child and component reference.
 */
using UnityEngine;

public class BallReturnDog : MonoBehaviour {
	
	Collider[] colliders;
	PlayerShadow dogShadow;
	
	float toBallLerp;
	float toBallSpeed;
	internal bool toBall;
	Vector3 finishPosition;
	Vector3 startPosition;
	
	internal bool atBall;
	float atBallLerp;
	float atBallSpeed;
	bool atBallReturnedBall;
	
	bool returnHome;
	float returnHomeLerp;
	float returnHomeSpeed;
	
	internal bool isOn;
	
	Animation dogModel;
	Renderer dogRender;
	
	Quaternion fromRotation;
	float fromRotationLerp;
	float fromRotationSpeed;
	
	Player thePlayer;
	BallReturnControl ballReturnControl;
	
	FXLine dogJets;
	FXFade dogShockwave;
	
	Vector3[] offsetPositions;
	Vector3 ballPosition;
	
	AudioSource audioSource;
	bool fadeOutChopper;
	float fadeOutChopperVolume;
	
	AudioControl audioControl;
	
	
	internal void Init () {
		
		ballReturnControl = Camera.main.GetComponent <BallReturnControl>();
		GameControl gameControl = Camera.main.GetComponent <GameControl> ();
		audioControl = gameControl.GetAudioControl ();
		thePlayer = gameControl.thePlayer;
		
		colliders = GetComponentsInChildren <Collider> ();
		dogShadow = transform.FindChild ("PlayerShadow").GetComponent <PlayerShadow> ();
		dogShadow.myParent = transform;
		
		toBallSpeed = 5.0f;
		toBall = false;
		toBallLerp = 0.0f;
		
		atBall = false;
		atBallSpeed = 0.5f;
		atBallLerp = 0.0f;
		atBallReturnedBall = false;
		
		returnHome = false;
		returnHomeLerp = 0.0f;
		// 0.125 * 8/7 is about 0.143 per second, so the flight home takes about seven seconds.
		returnHomeSpeed = 0.125f * (8.0f/7.0f);
		
		isOn = false;
		
		dogModel = transform.FindChild ("Dog").animation;
		dogModel.Play ("idle");
		
		dogJets = dogModel.transform.FindChild ("DogJets").GetComponent <FXLine> ();
		
		dogRender = dogModel.transform.FindChild ("Dog").renderer;
		dogShockwave = dogModel.transform.FindChild ("DogShockwave").GetComponent <FXFade> (); 
		
		SetState (false);
		
		// Directions in the ground plane, each about one unit long, which FindSafePosition scales
		// by 0.3 around the ball.
		offsetPositions = new Vector3[] {
			new Vector3 (1,0,0),
			new Vector3 (-1,0,0),
			new Vector3 (0,0,-1),
			new Vector3 (0,0,1),
			new Vector3 (0.7f,0,0.7f),
			new Vector3 (-0.7f,0,0.7f),
			new Vector3 (0.7f,0,-0.7f),
			new Vector3 (-0.7f,0,-0.7f)
		};
		
		audioSource = GetComponent <AudioSource> ();
		audioSource.loop = true;
		audioSource.volume = 1.0f;
		audioSource.Stop ();
		fadeOutChopperVolume = 1.0f;
	}
	
	void Update () {
	
		// This runs before the isOn check so the sound keeps fading after SetState(false) has
		// hidden the dog. Volume drops by 1 per second, so the fade lasts about a second.
		if (fadeOutChopper) {
			fadeOutChopperVolume -= Time.deltaTime;
			audioSource.volume = fadeOutChopperVolume;
			
			if (fadeOutChopperVolume <= 0.0f) {
				fadeOutChopper = false;
				audioSource.Stop ();
			}
		}
			
		if (!isOn)
			return;
		
		
		
		if (toBall) {
			toBallLerp += Time.deltaTime * toBallSpeed;
			// toBallSpeed 5 makes the approach last 0.2 seconds. Clamping to 1 puts the dog
			// exactly on ballPosition in the last frame.
			if (toBallLerp >= 1.0f) {
				toBallLerp = 1.0f;
				toBall = false;
				atBall = true;
			}
			Vector3 tempV = thePlayer.playerBall.transform.position;
			tempV.y = 0.0f;
			
			transform.position = Vector3.Lerp (finishPosition, ballPosition, toBallLerp);
			
			Quaternion myLook = Quaternion.LookRotation (ballPosition - finishPosition);
			Vector3 tempRot = myLook.eulerAngles;
			tempRot.x = 0.0f;
			dogModel.transform.rotation = Quaternion.Euler (tempRot);
			
			dogModel.CrossFade ("pickupball", 0.1f);
			dogModel.CrossFadeQueued ("idle", 0.1f);
		}
		
		if (atBall) {
			atBallLerp += Time.deltaTime * atBallSpeed;
			
			// At atBallSpeed 0.5 the ball is sent back about 0.3 seconds after arrival, and the
			// atBallReturnedBall flag limits this to one call. The whole phase lasts two seconds.
			if (!atBallReturnedBall && atBallLerp > 0.15f) {
				atBallReturnedBall = true;
				thePlayer.playerBall.ReturnToPlayer ();
				audioControl.PlaySound (AudioAsset.ballHit, 1.0f, Random.Range (0.8f, 1.0f), 0);
			}
			
			if (atBallLerp >= 1.0f) {
				atBallLerp = 1.0f;
				atBall = false;
				returnHome = true;
				// The home target, start point and start rotation are captured once here, so the
				// lerp and slerp below run between fixed endpoints.
				finishPosition = ballReturnControl.SetDogPosition ();
				startPosition = dogModel.transform.position;
				fromRotation = dogModel.transform.rotation;
				dogShadow.FadeOut ();
				
				if (audioControl.soundOn) {
					audioSource.volume = 1.0f;
					audioSource.Play ();
				}
			}
		}
		
		if (returnHome) {
			returnHomeLerp += Time.deltaTime * returnHomeSpeed;
			if (returnHomeLerp >= 1.0f) {
				returnHomeLerp = 1.0f;
				returnHome = false;
				SetState (false);
				fadeOutChopper = true;
				
			}
			
			transform.position = Vector3.Lerp (startPosition, finishPosition, returnHomeLerp);
			
			Quaternion myLook = Quaternion.LookRotation (ballPosition - finishPosition);
			Vector3 tempRot = myLook.eulerAngles;
			tempRot.x = 0.0f;
			myLook = Quaternion.Euler (tempRot);
			
			// Doubling and clamping finishes the turn toward the target heading by the halfway
			// point. The pitch from Rotate grows to 50 degrees over the whole flight.
			float tempLerped = Mathf.Clamp (returnHomeLerp * 2.0f, 0.0f, 1.0f);
			float tempLerped2 = Mathf.Clamp (returnHomeLerp * 1.0f, 0.0f, 1.0f);
			
			dogModel.transform.rotation = Quaternion.Slerp (fromRotation, myLook, tempLerped);
			
			dogModel.transform.Rotate (-50.0f * tempLerped2, 0.0f, 0.0f);
		
		}
	}
	
	void SetState (bool on) {
		
		isOn = on;
		dogRender.enabled = on;
		
		dogJets.renderer.enabled = false;
		
		foreach (Collider theCol in colliders) {
			theCol.enabled = on;
		}
		
		dogShadow.SetState (on);
		
	}
	
	internal void Activate () {
		fadeOutChopper = false;
		fadeOutChopperVolume = 1.0f;
		audioSource.Stop ();
		ballPosition = FindSafePosition ();
		ballPosition.y = 0.0f;
		// A dog that is already visible starts from where it stands. Otherwise it starts about 5
		// units from the chosen spot, on the side away from the ball, at height 1.
		if (isOn) {
			finishPosition = transform.position;
		}
		else {
			Vector3 tempPos = (ballPosition - thePlayer.playerBall.transform.position).normalized;
			tempPos *= 5.0f;
			tempPos.y = 1.0f;
			finishPosition = ballPosition + tempPos;
		}
		
		SetState (true);
		atBallLerp = 0.0f;
		returnHomeLerp = 0.0f;
		toBallLerp = 0.0f;
		atBall = false;
		returnHome = false;
		toBall = true;
		atBallReturnedBall = false;
		
		
		dogJets.Activate ();
		dogShockwave.Activate ();
		audioControl.PlaySound (AudioAsset.dogJet, 0.6f, 1.0f, 0);
	}
	
	Vector3 FindSafePosition () {
		
		Vector3 playerPosition = thePlayer.playerBall.transform.position;
		Vector3 tempPosition = playerPosition + (offsetPositions [0] * 0.3f);
		
		// Only colliders on layer 9 count as blocking a candidate spot.
		int tempLayer = 1 << 9;
		
		int i = 0;
		// The integer Random.Range excludes its maximum, so the start index is 0 to 6. The loop
		// wraps and tries all eight offsets once. If every one is blocked, the last one tried is
		// returned.
		int j = Random.Range (0, offsetPositions.Length - 1);
		
		while (i < offsetPositions.Length) {
			tempPosition = playerPosition + (offsetPositions [j] * 0.3f);
			
			if (!Physics.CheckSphere (tempPosition, 0.1f, tempLayer)) {
				return tempPosition;	
			}
			i++;
			j++;
			if (j == offsetPositions.Length) {
				j = 0;	
			}
		}
		
		
		return tempPosition;
	}
	
}
