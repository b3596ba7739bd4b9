/*
 * On Activate, sets every child material to a dark flash colour and blends it back to the base
 * grey over one second.
 */
using UnityEngine;

public class FXLightningStrike : MonoBehaviour
{
	private bool isOn;
	
	private Renderer[] myRenders;
	
	private Color baseColor;
	private Color flashColor;
	
	private float lerp;
	private float speed;
	
	private void Awake()
	{		
		lerp = 0;
		
		speed = 1;
		
		baseColor = new Color(0.588f,0.588f,0.588f,1);
		flashColor = new Color(0.1f,0.1f,0.1f,1);
		
		myRenders = GetComponentsInChildren<Renderer>();
		
		for(int i = 0; i < myRenders.Length; i++)
		{
			// These are shared materials, so every other renderer that uses them changes too.
			for(int j = 0; j < myRenders[i].sharedMaterials.Length; j++)
			{			
				myRenders[i].sharedMaterials[j].SetColor("_Color",baseColor);
			}
		}
		
	}
	
	private void Update()
	{
		if(!isOn)
		{
			return;
		}
		
		lerp += Time.deltaTime*speed;
		if(lerp >= 1)
		{
			lerp = 1;
			isOn=false;
		}
		
		for(int i = 0; i < myRenders.Length; i++)
		{
			for(int j = 0; j < myRenders[i].sharedMaterials.Length; j++)
			{			
				// lerp runs from 0 to 1 at speed 1, taking the colour from flashColor back to
				// baseColor.
				myRenders[i].sharedMaterials[j].SetColor("_Color",Color.Lerp(flashColor,baseColor,lerp));
			}
		}

	}
	
	internal void Activate()
	{
		isOn = true;
		lerp = 0;
	}
}
