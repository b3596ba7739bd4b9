/*
 * Shows a group of child particle emitters, mesh renderers and line renderers for timeAlive
 * seconds. It fades their material alpha out during the last fadeTime seconds, then hides them, or
 * restarts them when repeat is set. Init records each material's starting colour so the fade can
 * scale from it and SetState can restore it. Child FXTransform and FXTransformUV components are
 * switched on and off with the group. Pause freezes the countdown, and StartFade begins fading
 * early.
 */
using UnityEngine;

public class FXFade : MonoBehaviour
{
	private ParticleEmitter[] myParticles;
	private Color[] myParticlesStrength;
	
	private MeshRenderer[] myRenders;
	private Color[] myRendersStrength;
	
	private FXTransformUV[] myTransformUVs;
	private FXTransform[] myTransforms;
	
	private LineRenderer[] myLineRenders;
	private Color[] myLineRendersStrength;
	
	//master settings
	public float timeAlive = 2;
	/// <summary>
	/// Holds the inspector lifetime so Activate can reset the countdown on every start or repeat.
	/// </summary>
	private float timeAliveStatic;
	
	public float fadeTime = 1;
	private float fadeTimeMaster;
	private float amountFaded;
	
	private float fadeStartTime;
	private bool startFade;
	
	private bool isPaused;
	private bool isOn;
	
	public bool repeat;
	public bool startsOn;
	public bool playAnimation;
	
	public string meshRenderColorName = "_TintColor";
	private void Awake()
	{
		Init();
	}
	
	internal void Init()
	{
		timeAliveStatic = timeAlive;
		myParticles = GetComponentsInChildren<ParticleEmitter>();
		myParticlesStrength = new Color[myParticles.Length];
		
		for(int i = 0; i < myParticles.Length; i++)
		{				
			// Particle materials always use _TintColor, while mesh and line materials use
			// meshRenderColorName.
			myParticlesStrength[i] = myParticles[i].renderer.material.GetColor("_TintColor");	
			myParticles[i].emit = false;
			myParticles[i].renderer.enabled = false;
		}
		
		myRenders = GetComponentsInChildren<MeshRenderer>();
		myRendersStrength = new Color[myRenders.Length];
		
		
		for(int i = 0; i < myRenders.Length; i++)
		{				
			myRendersStrength[i] = myRenders[i].material.GetColor(meshRenderColorName);	
			myRenders[i].enabled = false;
		}
		
		myLineRenders = GetComponentsInChildren<LineRenderer>();
		myLineRendersStrength = new Color[myLineRenders.Length];
		
		for(int i = 0; i < myLineRenders.Length; i++)
		{				
			myLineRendersStrength[i] = myLineRenders[i].material.GetColor(meshRenderColorName);	
			myLineRenders[i].enabled = false;
		}
		
		myTransforms = GetComponentsInChildren<FXTransform>();
		myTransformUVs = GetComponentsInChildren<FXTransformUV>();
		
		isOn = startsOn;
		
		if(isOn)
		{
			Activate();
		}
	}
	
	internal void Activate()
	{		
		timeAlive = timeAliveStatic;
		// This works out to fadeTime, so fading starts once the remaining time falls to fadeTime.
		fadeStartTime = timeAlive - (timeAlive - fadeTime);	
		// amountFaded counts down from fadeTime and sets the alpha scale.
		amountFaded = fadeTime;		
		startFade = false;		
		SetState(true);
		
		if(playAnimation)
		{
			animation.Play();
		}
	}
	
	private void Update()
	{
		if(isPaused)
		{
			return;
		}
		
		if(!isOn)
		{
			return;
		}

		timeAlive -= Time.deltaTime;
		
		if(timeAlive <= 0)
		{	
			if(!repeat)
			{
				SetState(false);	
			}
			else
			{
				Activate();	
			}
		}
		else
		{	
			if(timeAlive <= fadeStartTime || startFade)
			{
				amountFaded -= Time.deltaTime;
				
				// For example, with timeAlive 2 and fadeTime 1, fading starts after 1 second.
				// Alpha then scales from about 1 down to 0 as timeAlive reaches 0.
				float fadeLerp = amountFaded / fadeTime;
				
				Color tempColor;
				for(int i = 0; i < myParticles.Length; i++)
				{
					tempColor = myParticlesStrength[i];
					tempColor.a = tempColor.a * fadeLerp;
					myParticles[i].renderer.material.SetColor("_TintColor",tempColor);
				}	
				
				for(int i = 0; i < myRenders.Length; i++)
				{
					tempColor = myRendersStrength[i];
					tempColor.a = tempColor.a * fadeLerp;
					myRenders[i].material.SetColor(meshRenderColorName,tempColor);
				}	
				
				for(int i = 0; i < myLineRenders.Length; i++)
				{
					tempColor = myLineRendersStrength[i];
					tempColor.a = tempColor.a * fadeLerp;
					myLineRenders[i].material.SetColor(meshRenderColorName,tempColor);
				}	
			}
		}		
	}
	
	internal void StartFade()
	{
		startFade = true;	
	}
	
	internal void Pause()
	{
		isPaused = true;	
	}
	
	internal void UnPause()
	{
		isPaused = false;	
	}
	
	/// <summary>
	/// Resets every material to its stored colour, so a later Activate starts fully opaque even
	/// after a partial fade.
	/// </summary>
	internal void SetState(bool on)
	{
		isOn = on;

		for(int i = 0; i < myParticles.Length; i++)
		{			
			myParticles[i].emit = on;			
			
			myParticles[i].renderer.enabled = on;
			
			myParticles[i].renderer.material.SetColor("_TintColor",myParticlesStrength[i]);
		}	


		for(int i = 0; i < myRenders.Length; i++)
		{			
			myRenders[i].enabled = on;
			myRenders[i].material.SetColor(meshRenderColorName,myRendersStrength[i]);
		}	
		
		
		for(int i = 0; i < myTransforms.Length; i++)
		{			
			myTransforms[i].SetState(on);
		}
		
		for(int i = 0; i < myTransformUVs.Length; i++)
		{			
			myTransformUVs[i].SetState(on);
		}
		
		for(int i = 0; i < myLineRenders.Length; i++)
		{			
			myLineRenders[i].enabled = on;
			myLineRenders[i].material.SetColor(meshRenderColorName,myLineRendersStrength[i]);
		}	
	}
	
	internal bool GetIsOn()
	{
		return isOn;	
	}
}
