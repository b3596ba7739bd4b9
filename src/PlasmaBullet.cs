/*
 * Drives a single plasma projectile that Init wires up once and Activate then fires from a
 * position along a direction, moving it each frame while on. A trigger hit on the player, on layer
 * 9 objects or on a crate plays the hit effect and sound and switches the bullet off, so it can be
 * activated again.
 */
using UnityEngine;

public class PlasmaBullet : MonoBehaviour
{
	internal bool isOn = false;
	
	Vector3 myDirection;
	internal float mySpeed;
	
	ParticleRenderer tailFx;
	ParticleEmitter tailEmitter;
	FXTrigger fxHit;
	AudioControl audioControl;
	EnemyType enemyType;
	
	internal void Init (EnemyType enemyType)
	{
		this.enemyType = enemyType;
		myDirection = new Vector3(0,0,1);
		mySpeed = 1.8f;
		
		tailFx = transform.FindChild("PlasmaBulletParticles").GetComponent<ParticleRenderer>();
		tailEmitter = tailFx.GetComponent<ParticleEmitter>();
		
		fxHit = GetComponentInChildren<FXTrigger>();
		
		GameControl gameControl = Camera.main.GetComponent<GameControl>();
		audioControl = gameControl.GetAudioControl();
	}
	
	void Update ()
	{
		if (!isOn)
		{
			return;	
		}

		// Speed is in units per second, scaled by frame time.
		transform.position += myDirection * (mySpeed*Time.deltaTime);
	}
	
	
	internal bool Activate (Vector3 direction, Vector3 position)
	{
		return Activate(direction, position, true);	
	}
		
	internal bool Activate (Vector3 direction, Vector3 position, bool playSound)
	{
		// A bullet already in flight refuses a new shot and reports false, so callers can try
		// another.
		if (isOn)
		{
			return false;	
		}
		
		SetState(true);

		transform.position = position;
		myDirection = direction;
		
		if (playSound)
		{
			audioControl.PlaySound(AudioAsset.plasmaShot, 0.5f, 1, 0);
		}
		
		return true;
	}
	
	
	/// <summary>
	/// Needs Init first, since it touches the cached particle and emitter references.
	/// </summary>
	internal void SetState (bool on)
	{
		isOn = on;
		renderer.enabled = on;
		tailFx.enabled = on;
		collider.enabled = on;
		tailEmitter.emit = on;
	}
	
	
	void OnTriggerEnter (Collider collider)
	{
		if (!isOn)
		{
			return;	
		}
		
		
		if (collider.gameObject.layer == 11 && isOn) //hit player
		{
			Player player = collider.GetComponent<Player>();
			player.KillMe(transform.position, 2, enemyType);
			HitObject();
		}
		
		if (collider.gameObject.layer == 9)
		{
			HitObject();
		}
		
		if (collider.gameObject.CompareTag("c")) //hit the crate
		{
			Crate crate = collider.gameObject.GetComponent<Crate>();
			crate.HitMe(false);
			HitObject();
		}
		
	}
	
	void HitObject ()
	{
		fxHit.Activate();
		audioControl.PlaySound(AudioAsset.plasmaHit, 0.5f, Random.Range(0.8f, 1f), 0);
		SetState(false);
	}
}
