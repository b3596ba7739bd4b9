/*
 * Plays a flash-and-dissolve effect on a ragdoll. Activate poses it from a source hierarchy, turns
 * physics on and starts the child FXFade effects. Update then swaps the skinned mesh between its
 * original materials and flipMaterial, and after the last swap scrolls the first material's
 * texture until the ragdoll is hidden and frozen again. Awake must run before Activate, because it
 * caches the renderer and its original materials.
 */
using UnityEngine;

public class PlayerRagdollSkeleton : MonoBehaviour
{
	private SkinnedMeshRenderer meshRenderer;
	
	private bool isFlipping = false;
	public Material[] flipMaterial;
	private Material[] originalMaterial;
	private float flipTime;
	private float flipTimer;
	
	private int numFlips;

	private bool isActive = false;
	
	private bool flipped;

	private bool isFading = false;
	private float fadeTimer = 0;
	private float fadeSpeed;
	
	
	private FXFade[] myParticles;
	
	private void Awake()
	{
		meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		
		myParticles = GetComponentsInChildren<FXFade>();
		
		// Cached before any swap so the original materials can be put back.
		originalMaterial = meshRenderer.sharedMaterials;
		
		flipTime = 0.05f;
		// Nine swaps at 0.05 s each take about 0.45 s. The odd count leaves flipped true, so the
		// fade runs with flipMaterial showing.
		numFlips = 9;
		SetState(false);
	}
	
	internal void Activate(Transform source,Vector3 velocity)
	{
		SetState(true);
		CopyTransformsRecurse(source, transform, velocity);
		
		// Counters are reset here so every Activate runs the full flash and fade.
		numFlips = 9;
		flipped = false;
		isActive = true;
		isFlipping = true;
		
		isFading = false;
		fadeTimer = 0;
		fadeSpeed = 2f;
		
		foreach(FXFade currentParticle in myParticles)
		{ 
			currentParticle.Activate();
		}
	}
	
	private void Update()
	{
		if(!isActive){
			return;
		}
		
		if(isFlipping){		
			flipTimer-=Time.deltaTime;
			
			// Activate leaves flipTimer as it was, so on the first run, with the timer still at
			// zero, the first swap happens on the first active frame.
			if(flipTimer <= 0f){
				flipTimer = flipTime;
				
				flipped = !flipped;
				
				if(flipped){
					meshRenderer.sharedMaterials = flipMaterial;
				}else{
					meshRenderer.sharedMaterials = originalMaterial;
				}
				
				numFlips--;
				if(numFlips == 0){
					isFlipping = false;
					isFading = true;
				}
			}
		}
		
		if(isFading){
			// At fadeSpeed 2 the offset goes from 0 to 1 in 0.5 s along a diagonal, for example
			// (0.5, -0.5) after 0.25 s.
			fadeTimer+=Time.deltaTime*fadeSpeed;
			
			if(fadeTimer >=1f){
				isActive = false;
				// Ends the effect; with isActive false, Update does nothing until the next
				// Activate.
				SetState(false);

			}else{
				meshRenderer.materials[0].SetTextureOffset("_MainTex",new Vector2(fadeTimer,fadeTimer*-1));
			}
		}
	}

	private void CopyTransformsRecurse(Transform src, Transform dst, Vector3 velocity)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		
		Rigidbody rigidBody = dst.GetComponent<Rigidbody>();
		
		if(rigidBody != null){
			rigidBody.velocity = velocity;
		}
		
		foreach(Transform child in dst)
		{    
			var curSrc = src.Find(child.name);
			
			if(curSrc)
			{
				CopyTransformsRecurse(curSrc, child, velocity);
			}
		}
	}	
	
	public void SetState(bool on)
	{
		meshRenderer.enabled = on;
		
		Collider[] colliders = GetComponentsInChildren<Collider>();
		
		foreach(Collider collider in colliders){
			
			collider.enabled = on;
			
			if(on){
				collider.rigidbody.useGravity = true;
				collider.rigidbody.isKinematic = false;
			}else{
				collider.rigidbody.useGravity = false;
				collider.rigidbody.isKinematic = true;
			}
		}
	}
}
