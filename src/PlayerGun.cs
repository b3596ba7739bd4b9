/*
 * Drives a player gun that reuses an EnemyBullets beam. ShootOn starts the looping audio; after a
 * 0.1 s delay, and only while ammo remains, Update enables the flash, beam and particles. Update
 * then advances the beam and drains ammo until ShootOff. Ammo is numClips clips, read from the
 * UpgradeClips preference, each a countdown timer; GotBulletPickup refills it.
 */
using UnityEngine;

public class PlayerGun : ObjectBase
{

	internal EnemyBullets enemyBullets;
	Renderer enemyGunFlash;
	ParticleEmitter bulletParticles;
	bool isOn;
	bool isActive;
	float delayTime;
	int numClips;
	int currentClip;
	float currentClipTimer;
	float currentClipSpeed;
	float currentClipTotalTime = 35f;
	internal bool hasBullets;
	GuiControl guiControl;

	AudioSource myAudio;

	AudioControl audioControl;

	internal void Init (Renderer gunFlash)
	{
		enemyBullets = GetComponentInChildren <EnemyBullets> ();
		enemyBullets.Init ();
		enemyBullets.scaleFactor = 0.666667f;
		enemyGunFlash = gunFlash;
		delayTime = 0.1f;
		bulletParticles = transform.FindChild ("EnemyBulletFlash").GetComponent <ParticleEmitter> ();
		bulletParticles.emit = false;
		bulletParticles.renderer.enabled = false;
		numClips = PlayerPrefs.GetInt ("UpgradeClips");
		hasBullets = true;
		currentClipTimer = currentClipTotalTime;
		// The timer runs down at a quarter of its total per second, so 35 at 8.75 per second
		// empties a clip in 4 seconds of firing.
		currentClipSpeed = currentClipTotalTime / 4f;
		currentClip = numClips;
		guiControl = Camera.main.GetComponent <GuiControl> ();

		myAudio = GetComponent <AudioSource> ();
		audioControl = Camera.main.GetComponent <GameControl> ().GetAudioControl ();

	}

	void Update ()
	{
		if (!isOn) {
			return;
		}
		if (!isActive) {
			delayTime -= Time.deltaTime;
			if (delayTime <= 0 && hasBullets) {
				//turn on the trigger
				isActive = true;
				enemyGunFlash.enabled = true;
				enemyBullets.SetState (true);
				bulletParticles.emit = true;
				bulletParticles.renderer.enabled = true;
			}
		} else {
			if (!hasBullets) {
				return;
			}
			enemyBullets.UpdateMe (transform.position);
			currentClipTimer -= Time.deltaTime * currentClipSpeed;
			// The GUI gets the current clip number and the remaining timer rounded to a whole
			// number.
			guiControl.SetBullets (currentClip, Mathf.RoundToInt (currentClipTimer));
			if (currentClipTimer <= 0) {
				currentClip--;
				// Emptying the last clip stops the gun through ShootOff; firing resumes only after
				// GotBulletPickup sets hasBullets again.
				if (currentClip <= 0) {
					hasBullets = false;
					ShootOff ();
				} else {
					currentClipTimer = currentClipTotalTime;
				}
			}
		}

	}

	internal void SetState (bool on)
	{
		renderer.enabled = on;
		enemyGunFlash.enabled = false;
		enemyBullets.SetState (false);
		bulletParticles.emit = false;
		bulletParticles.renderer.enabled = false;
	}


	internal void ShootOn ()
	{
		if (isOn) {
			return;
		}
		isOn = true;
		isActive = false;
		delayTime = 0.1f;
		myAudio.Play ();
	}

	internal void ShootOff ()
	{
		if (!isOn) {
			return;
		}
		enemyGunFlash.enabled = false;
		enemyBullets.SetState (false);
		bulletParticles.emit = false;
		bulletParticles.renderer.enabled = false;
		isOn = false;
		isActive = false;
		myAudio.Stop ();

		// The closing shot sound plays on about half of the stops, chosen at random.
		if (Random.Range (0, 2) == 0)	
			audioControl.PlaySound (AudioAsset.bullet, 1f, Random.Range (0.8f, 1f), 1);
	}

	internal void GotBulletPickup ()
	{
		currentClip = numClips;
		currentClipTimer = currentClipTotalTime;
		hasBullets = true;
		// Refreshes one GUI entry per clip, up to three entries.
		guiControl.SetBullets (1, currentClipTimer);
		if (numClips > 1) {
			guiControl.SetBullets (2, currentClipTimer);
		}
		if (numClips > 2) {
			guiControl.SetBullets (3, currentClipTimer);
		}
	}
}
