/*
 * Drives one prize slot. Init must run before any other call: it caches the slot's rest position,
 * the first child (which is the part drawn, turned and moved), and a material name chosen by
 * index. SetHasPrize and TurnOff set that child face down (180 on x) or face up, and SpinMeOn
 * animates it face up. WasTouched starts a press that Update eases back, and the click sound can
 * play again only after the press has fully returned.
 */
using UnityEngine;

public class PrizesPreview : MonoBehaviour
{
	internal bool isUnlocked;

	internal int myIndex;
	
	 Vector3 startPosition;
	 Vector3 clickedPosition;
	 float clickTimer;
	 float clickSpeed;
	
	internal Vector3 glowPosition;
	
	private GameObject myRenderObject;
	
	private bool spinOn;
	
	private Vector3 spinStart;

	private Vector3 spinEnd;

	private float spinLerp;

	private float spinSpeed;

	private bool canPlaySound;

	string materialName;
	
	PrizesControl prizesControl;

    internal void Init(int indexNumber)
    {
		myIndex = indexNumber;
		
        startPosition = transform.position;
		clickedPosition = startPosition;
		clickedPosition.z = clickedPosition.z + 0.05f;
		// A timer of 1 means at rest, so Update leaves the child alone until WasTouched sets it to
		// 0; with clickSpeed 5 the press returns in 0.2 seconds.
		clickTimer = 1f;
		clickSpeed = 5;
		
		myRenderObject = transform.GetChild(0).gameObject;
		
		glowPosition = transform.position - new Vector3(0, 0, 0.07f);
		
		spinLerp = 0;
		spinSpeed = 2f;
		spinOn = false;
		
		spinEnd = Vector3.zero;
		spinStart = new Vector3(180, 0, 0);

		canPlaySound = true;
   
		prizesControl = Camera.main.GetComponent<PrizesControl>();
		
		// Reads a 60-entry table by myIndex, so Init throws an index exception unless the index is
		// 0 to 59.
		materialName = GetMaterialName();
		
    }
	
	internal void SetHasPrize(bool yes)
	{
		isUnlocked = yes;
		if(!yes)
		{
			myRenderObject.transform.localRotation = Quaternion.Euler(180, 0, 0);
		}
		else
		{
			myRenderObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
	}
	
	/// <summary>
	/// Unlike SetHasPrize this leaves the rotation as it is, so a following SpinMeOn turns a
	/// face-down child up.
	/// </summary>
	internal void SetUnlocked()
	{
		isUnlocked = true;
	}

    internal void WasTouched()
    {
		clickTimer = 0;

		if(canPlaySound)
		{
            prizesControl.audioControl.PlaySound(AudioAsset.buttonClick);

			canPlaySound = false;
			
		}
	}
	
	internal Material PrizeMaterial()
	{
		// Resources.Load returns null when no asset sits at this path, and the cast yields null
		// for an asset that is not a material.
		return Resources.Load("Prizes/" + materialName) as Material;
	}
	
	private void Update()
	{
		// check to see if we should be spinning
		if(spinOn)
		{
			// spinSpeed 2 takes the x angle from 180 to 0 in half a second; halfway through it is
			// 90.
			spinLerp = Mathf.Clamp(spinLerp+(Time.deltaTime*spinSpeed), 0 , 1);
			myRenderObject.transform.localRotation = Quaternion.Euler(Vector3.Lerp(spinStart, spinEnd, spinLerp));
			
			if(spinLerp == 1)
			spinOn = false;
		}
		
		if(clickTimer == 1)
		{
			canPlaySound = true;
			
			return;
		}	
		
		clickTimer = Mathf.Clamp((clickTimer + (Time.deltaTime * clickSpeed)), 0, 1f);
		
		myRenderObject.transform.position = Vector3.Lerp(clickedPosition, startPosition, clickTimer);
	}
	
	internal void TurnOff()
	{
		myRenderObject.transform.localRotation = Quaternion.Euler(180, 0, 0);
	}
	
	internal void SpinMeOn()
	{
		if(!isUnlocked)
		return;
		
		spinOn = true;
		spinLerp = 0;
	}
	
	private string GetMaterialName()
	{
		string[] prizeIcons = new string[]{"1-Knives", "2-Mug", "3-Puffins", "4-Boardgame", "5-CuckooClock", "6-DVDPlayer", "7-PogoStick",
								"8-PersianRug", "9-DigitalFrame", "10-Muffins", "11-ebook", "12-vase", "13-scooter", "14-chocolates", "15-snorkle",
								"16-portableGame", "17-popcornMaker", "18-mp3player", "19-wallet", "20-officechair", "21-telescope", "22-potplant",
								"23-trampoline", "24-stereo", "25-computer", "26-penset", "27-handbag", "28-SlotCars", "29-TennisR", "30-sunglasses",
								"31-Cheese", "32-cookware", "33-bedset", "34-camping", "35-toys", "36-camera", "37-toaster", "38-bike", "39-filing", "40-food",
								"41-golf", "42-massage", "43-outdoor", "44-skincare", "45-tickets", "46-dishwasher", "47-Fridge", "48-tv",
								"49-pool", "50-washer", "51-LawnMower", "52-caravan", "53-PoolTable", "54-JetSki", "55-DiningTable", "56-SofaSet",
								"57-Holiday", "58-speedboat", "59-Car", "60-Cash"};
						
		return prizeIcons[myIndex];
	}
}
