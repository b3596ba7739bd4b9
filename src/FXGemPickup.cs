/*
 * Draws a two-point line from a pickup to a HUD point. After a 0.15 second delay it shows the line
 * and fires the gem or token HUD shockwave, then fades the line's alpha to zero.
 */
using UnityEngine;

public class FXGemPickup : MonoBehaviour
{
	private float delayTime;
	
	private float lerp;
	private float speed;
	
	private bool isOn;
	private LineRenderer myLineRenderer;
	
	public Color myColorGem;
	public Color myColorToken;
	private Color myColor;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	
	//shockwaves
	private FXFade gotGemShockwave;
	private FXFade gotTokenShockwave;
	
	private bool isGem;
	
	private void Awake()
	{
		myLineRenderer = GetComponent<LineRenderer>();
		myLineRenderer.SetVertexCount(2);
		myLineRenderer.enabled = false;
		
		speed = 4;
		
		myColor = myColorGem;
		
		gotGemShockwave = GameObject.Find("HudGotGemShockwave").GetComponent<FXFade>();
		gotTokenShockwave = GameObject.Find("HudGotTokenShockwave").GetComponent<FXFade>();
	}
	
	private void Update()
	{
		if(!isOn)
		{
			return;
		}		
		
		if(delayTime > 0)
		{
			delayTime -= Time.deltaTime;
			
			if(delayTime <= 0)
			{
				myLineRenderer.enabled = true;
				
				if(isGem)
				{
					gotGemShockwave.Activate();					
				}
				else
				{
					gotTokenShockwave.Activate();
				}
			}
			
			return;
		}
		
		// A speed of 4 fades alpha from 1 to 0 in a quarter second.
		lerp += Time.deltaTime * speed;
			
		myColor.a = 1 - lerp;
		
		// The colour is set on sharedMaterial, which changes the material asset itself, so every
		// renderer using that material shows the same tint.
		myLineRenderer.sharedMaterial.SetColor("_TintColor",myColor);
		
		if(lerp >= 1)
		{		
			myLineRenderer.enabled = false;
			isOn = false;
		}			
		
		
	}
	
	internal void Activate(Vector3 myStartPosition, Vector3 myEndPosition, bool isGemSpawning)
	{
		startPosition = myStartPosition;
		endPosition = myEndPosition;
		
		myLineRenderer.SetPosition(0,startPosition);
		myLineRenderer.SetPosition(1,endPosition);
		
		
		if(isGemSpawning)
		{
			myColor = myColorGem;
			isGem = true;
		}
		else
		{
			myColor = myColorToken;
			isGem = false;
		}
		
		
		myColor.a = 1;
		myLineRenderer.sharedMaterial.SetColor("_TintColor",myColor);

		lerp = 0;
		isOn = true;
		
		// Update waits this long before showing the line, and the shockwave fires at the same
		// moment.
		delayTime = 0.15f;
	}
}
