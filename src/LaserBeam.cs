/*
 * Drives a laser hazard built from a scrolling beam renderer, two bracket renderers, a flash
 * effect, particles, a child KillShape and a child DynamicCollision. InitCollision must run before
 * Init, because Init calls SetState, which uses the DynamicCollision that only InitCollision
 * fetches. SetState switches every part at once, with no animation or sound. TriggerLaser(true)
 * only shows the beam and starts the warm-up animation; the particles and kill volume stay off
 * until Activate runs. Every switch changes the path filtering on the beam's nodes and forces an
 * enemy path update.
 */
using UnityEngine;
                                                                          
public class LaserBeam : MonoBehaviour {
	
	public bool startsOff;
	public Material bracketMaterialOff;
	private Material bracketMaterialOn;
	private Renderer bracket1;
	private Renderer bracket2;
	internal bool isOn;
	
	private Renderer theBeam;
	private FXFade fxFlash;
	private ParticleEmitter fxParticles;
	private Vector2 uvOffsetSpeed;
	private Vector2 uvOffset;
	private DynamicCollision dynamicCollision;
	private GameControl gameControl;
	private KillShape killShape;
	public float warmUpSpeed = 1.0f;
	private AudioControl audioControl;
	
	/// <summary>
	/// In the editor, draws a translucent red box over the beam's bounds, but only for beams that
	/// start on.
	/// </summary>
	void OnDrawGizmos () {
		if (!startsOff) {
			Renderer renderer = transform.FindChild("LaserBeamBeam").renderer;
			Gizmos.color = new Color(1,0,0, 0.4f);
			Gizmos.DrawCube(renderer.bounds.center, renderer.bounds.extents *2);
		}
	}
	
	
	
	internal void Init() {
		theBeam = transform.FindChild("LaserBeamBeam").renderer;
		fxFlash = theBeam.transform.FindChild("LaserBeamFlash").GetComponent<FXFade>();
		fxParticles = theBeam.GetComponentInChildren<ParticleEmitter>();
		// The texture repeats once per unit of Y scale, and the scroll speed grows with it. For
		// example, a Y scale of 3 gives 3 repeats and a speed of 6 UV units per second.
		float yScale = transform.localScale.y;
		theBeam.material.SetTextureScale("_MainTex", new Vector2(yScale,1));
		uvOffsetSpeed = new Vector2(2, 0.0f);
		uvOffsetSpeed.x *= yScale;
		uvOffset = Vector2.zero;
		gameControl = Camera.main.GetComponent<GameControl>();
		killShape = GetComponentInChildren<KillShape>();
		killShape.deathType = 2;
		bracket1 = transform.FindChild("LaserBeamBracket1").renderer;
		bracket2 = transform.FindChild("LaserBeamBracket2").renderer;
		// The brackets' material at startup becomes the on material, so only bracketMaterialOff
		// comes from the inspector.
		bracketMaterialOn = bracket1.sharedMaterial;
		
		// The warm-up animation plays faster for larger warmUpSpeed values, and slower for values
		// below 1.
		animation["LaserBeamStart"].speed = warmUpSpeed;
		
		
		// Passes the inverse of startsOff as the "on" state, so a beam with startsOff set begins off.
		SetState(!startsOff);
		
		audioControl = gameControl.GetAudioControl();
	}
	
	// Update is called once per frame
	void Update () {
		if (isOn) {
			uvOffset += uvOffsetSpeed * Time.deltaTime;
			theBeam.material.SetTextureOffset("_MainTex", uvOffset);
			if (uvOffset.x>=1) {uvOffset.x-=1;} // loops at 1 = no set max (this is just to stop it getting REALLY big)
		}
	}
	
	internal void TriggerLaser(float timeInThisState) {
		// Flips the beam from its current state.
		TriggerLaser (!isOn, timeInThisState);
	}
	
	internal void TriggerLaser(bool on, float timeInThisState) {
		// A request for the state the beam is already in does nothing, so group triggers can
		// repeat a state without restarting the animation or sound.
		if (on == isOn) {return;}
		isOn = on;
		if (on) {
			theBeam.enabled = true;
			animation.Play("LaserBeamStart");
			bracket1.sharedMaterial = bracketMaterialOn;
			bracket2.sharedMaterial = bracketMaterialOn;
		
			dynamicCollision.SetMyNodesFilterPath(true, timeInThisState);
			gameControl.missionManager.ForceEnemyPathUpdate();
			
			audioControl.PlaySound(AudioAsset.laserWarning, 0.2f, 1f, 0);
		} 
		else {
			fxFlash.Activate();
			theBeam.enabled = false;
			fxParticles.emit = false;
			dynamicCollision.SetMyNodesFilterPath(false, timeInThisState);
			gameControl.missionManager.ForceEnemyPathUpdate();
			killShape.SetState(false);
			animation.Stop();
			bracket1.sharedMaterial = bracketMaterialOff;
			bracket2.sharedMaterial = bracketMaterialOff;
			
			audioControl.PlaySound(AudioAsset.laserOn, 0.2f, 1f, 0);
		}
	}
	
	/// <summary>
	/// Finishes a turn-on begun by TriggerLaser(true) by firing the flash, starting the particles,
	/// arming the kill volume and playing a sound. It does not check isOn.
	/// </summary>
	internal void Activate () {
		fxFlash.Activate();
		fxParticles.emit = true;
		killShape.SetState(true);
		audioControl.PlaySound(AudioAsset.laserOn, 0.2f, 1f, 0);
	}
	
	/// <summary>
	/// Unlike TriggerLaser, applies the state at once and even when it is unchanged, with no flash,
	/// animation or sound. Init and LaserBeamGroup.InitGroupState call it.
	/// </summary>
	internal void SetState(bool on) {
		dynamicCollision.SetMyNodesFilterPath(on);
		gameControl.missionManager.ForceEnemyPathUpdate();
		theBeam.renderer.enabled = on;
		fxParticles.emit = on;
		
		isOn = on;
		
		killShape.SetState(on);
		if (on) {
			bracket1.sharedMaterial = bracketMaterialOn;
			bracket2.sharedMaterial = bracketMaterialOn;
		}
		else {
			bracket1.sharedMaterial = bracketMaterialOff;
			bracket2.sharedMaterial = bracketMaterialOff;
		}
		
	}
	
	internal void InitCollision() {
		dynamicCollision = GetComponentInChildren<DynamicCollision>();
		dynamicCollision.SetMyNodes(true);
		// A trigger collider does not physically block other bodies.
		dynamicCollision.collider.isTrigger = true;
	}
	
}
