/*
 * Once Activate is called, the plate swaps between materialOn and materialArrowOn every flipSpeed
 * (0.4) seconds. Before that it keeps materialOff.
 */
using UnityEngine;

public class ExitPlate : MonoBehaviour
{
	public Material materialOff;
	public Material materialOn;
	public Material materialArrowOn;

	private bool isActive;
	private float flipSpeed = 0.4f;
	private float materialTimer;

	private Renderer thePlate;
	private bool materialOne;
	
	private void Awake()
	{
		thePlate = transform.FindChild("ExitPlate").renderer;
		materialTimer = flipSpeed;
		
		thePlate.sharedMaterial = materialOff;
	}
	
	private void Update()
	{
		if(!isActive)
		{
			return;	
		}	
		
		materialTimer -= Time.deltaTime;
		
		if(materialTimer <= 0)
		{
			materialTimer = flipSpeed;
			// Activate sets materialOne to true, so the first flip shows materialArrowOn.
			materialOne = !materialOne;
			
			if(materialOne)
			{
				thePlate.sharedMaterial = materialOn;
			}
			else
			{
				thePlate.sharedMaterial = materialArrowOn;
			}
		}
	}
	
	internal void Activate()
	{
		isActive = true;
		materialOne = true;
	}
}
