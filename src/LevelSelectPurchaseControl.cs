using UnityEngine;

/// <summary>
/// Modal IMGUI panel that offers to unlock all levels. HasPurchased, PurchaseCancelled and
/// PurchaseError end the spinner.
/// </summary>
public class LevelSelectPurchaseControl : ObjectBase
{
	internal bool menuOn;
	
	public GUISkin OurSkin;
	
	private bool isPurchasing;
	
	private string titleString;
	
	public Texture2D[] loadingCircle;
	private int loadingCirclePos;
	private float loadingCircleTime;

	public Texture2D unlockLevelIcon;
	public Texture2D unlockLevelIconSold;
	public Texture2D titleTexture;

	internal PricesControl pricesControl;
	
	// Spacing
	public float BoxesMargin_Y = 30.0f;
	
	private LevelSelectControl levelSelectControl;
	private bool isEditor;
	
	// Used for adjusting the positions of things depending on the ratio of the devide
	// THis must be the same as the ratio in other menu?
	private Matrix4x4 tMatrix;
	
	public GUIStyle priceStyle;
	public GUIStyle infoStyle;
	public GUIStyle infoStyleCenter;
	
	private bool showError;
	
	private string infoString;
	
	// Track whether we have made a purchase this session of the app
	// (not any lifetime tracking, just this run)
	private bool sessionMadePurchase;
	
	
	
	void Awake()
	{
		
		levelSelectControl = Camera.main.GetComponent<LevelSelectControl>();
		isEditor = IsEditor();
		
		// The GUI is laid out on a 1600x900 canvas. On a 1600x1200 screen, picAspect is 1.333 and
		// tScale is 1.333. The canvas then scales to 2133x1200 and shifts left by 266.7 so it
		// stays centred.
		float baseAspect = 16.0f / 9.0f;
		float picAspect = (float) Screen.width / (float) Screen.height;
		float tScale = baseAspect / picAspect;
		
		// Position the gui in the center - stops planned off there isf aspect is differnt
		float excessWidth = (Screen.width * tScale) - Screen.width;
		
		if (excessWidth != 0)
		{
			excessWidth /= 2;
		}
		
		Vector3 tTrans = new Vector3(-excessWidth, 0, 0);
		Quaternion tRot = Quaternion.Euler(0, 0, 0);
		Vector3 tSize = new Vector3(Screen.width / 1600f * tScale, Screen.width / 1600f * tScale, 1);
		tMatrix = Matrix4x4.TRS(tTrans, tRot, tSize);
		
	}
	
	internal void TurnOn(bool on)
	{
		TurnOn(on, LevelPurchaseType.level);
	}
	
	internal void TurnOn(bool on, LevelPurchaseType purchaseType)
	{
		// Every open or close resets the purchase and error state.
		menuOn = on;
		isPurchasing = false;
		showError = false;
		
		if (on == true)
		{
			sessionMadePurchase = false;
		}
		
		// When the menu closes, track whether they made a purchase this session or not
		if (on == false)
		{
			// Each close logs one analytics event recording whether the buy button was pressed
			// since the panel opened.
			System.Collections.Generic.Dictionary<string, string> tParams = new System.Collections.Generic.Dictionary<string, string>();
			
			if (sessionMadePurchase)
			{
				tParams.Add ("Made Purchase", "True");
			}
			else
			{
				tParams.Add ("Made Purchase", "False");
			}
			
			FlurryBinding.logEventWithParameters("Opened Level Unlock Window", tParams, false);
		}
		
		infoString = "This level is locked. Unlock it by playing through the game.";
		
		if (purchaseType == LevelPurchaseType.frenzy)
		{
			infoString = "Frenzy mode is locked. Unlock it by winning prizes.";
		}
		
		if (purchaseType == LevelPurchaseType.bonus)
		{
			infoString = "Check the info panel for how to unlock this bonus level.";
		}	

	}
	
	
	void OnGUI()
	{
		if (menuOn == false)
			return;
		
		DrawButtons();
	}
	
	
	void DrawButtons()
	{
		// This overrides the inspector value every frame.
		BoxesMargin_Y = 45;

		GUI.matrix = tMatrix;		
		GUI.skin = OurSkin;
		
		float purchaseBoxWidth = 740f;
		float purchaseBoxHeight = 820;
		// Centred on the canvas: (1600-740)/2 = 430 across and (900-820)/2 = 40 down.
		float purchaseBoxX = (1600 - purchaseBoxWidth) / 2;
		float purchaseBoxY = (900 - purchaseBoxHeight) / 2;
		
		float iconSize = 180f;
		float iconY = 210f;
		
		float backButtonWidth = 280;
		float backbuttonHeight = 100;
		
		float iconX = 800 - iconSize / 2;
		
		//Background on
		if(showError == true)
		{
			
			
			
			GUI.Box(new Rect(purchaseBoxX, purchaseBoxY + 150.0f, purchaseBoxWidth, 400.0f), string.Empty);	
			
			// Back button
			if(GUI.Button(new Rect(800 - backButtonWidth/2, iconY + 230, backButtonWidth, backbuttonHeight), "DONE"))
			{
				levelSelectControl.PlayButtonSound();
				levelSelectControl.PromptToUnlock(null);
				TurnOn(false);
			 	levelSelectControl.disableWorldMove=true;
			}
			
			GUI.Label(new Rect(550f, 240f, 500f, 500f), "Sorry - there was a problem connecting to the store.\n\nPlease try again later.", infoStyleCenter);
			
			return;
		}
		
		GUI.Box(new Rect(purchaseBoxX, purchaseBoxY, purchaseBoxWidth, purchaseBoxHeight), string.Empty);	
		GUI.Box(new Rect(500.0f, 170.0f, 595.0f, 530.0f), string.Empty, "window");
	
		// Draw the  title texture
		GUI.DrawTexture(new Rect(800 - titleTexture.width / 2, 85, titleTexture.width, titleTexture.height), titleTexture, ScaleMode.ScaleToFit);
		
		// Only draw the buttons if we are not purchasing
		// - otherwise draw the loading screen
		if (isPurchasing == false)
		{
			float textLeftEdge = iconX;
			
			// info string
			GUI.Label(new Rect(550.0f, 200f, 500f, 500f), infoString, infoStyle);
			
			GUI.Label(new Rect(550.0f, 310f, 500f, 500f), "...Or you can unlock ALL levels now!", infoStyle);
			
			
			// A click counts only when the mouse-up happens in the same event.
			if (GUI.Button(new Rect(textLeftEdge, iconY + 245, iconSize, iconSize), unlockLevelIcon) && Input.GetMouseButtonUp(0))
			{
				
				// Make the purchase
				if (isEditor == false)
				{
					isPurchasing = true;
					sessionMadePurchase = true;
					StoreKitBinding.purchaseProduct(PricesControl.unlockLevels, 1);
				}
				else
				{	
					TurnOn(false);
					levelSelectControl.PurchasedUnlock();
					levelSelectControl.PlayButtonSound();
					levelSelectControl.PromptToUnlock(null);
				}
				levelSelectControl.disableWorldMove=true;
				levelSelectControl.PlayButtonSound();
			}
		
			// Back button
			if(GUI.Button(new Rect(800 - backButtonWidth/2, iconY + 245 + 245 + 15, backButtonWidth, backbuttonHeight), "DONE"))
			{
				TurnOn(false);
				levelSelectControl.PlayButtonSound();
				levelSelectControl.PromptToUnlock(null);
				levelSelectControl.disableWorldMove=true;
			}
			

		}
		else // if a purchase is happening
		{
			// Loading slash screen

			// calculate position
			loadingCircleTime -= Time.deltaTime;
			if(loadingCircleTime <= 0.0f){
				// The frame advances every 0.2 s and wraps to 0. loadingCircle must not be empty.
				loadingCircleTime = 0.2f;
				loadingCirclePos ++ ;
					
				if(loadingCirclePos == loadingCircle.Length)
					loadingCirclePos = 0;
			}
	
				
			GUI.DrawTexture(new Rect(800.0f - 64.0f, 370.0f, 128.0f, 128.0f), loadingCircle[loadingCirclePos], ScaleMode.ScaleToFit);				
		}
		
	}
	

	
	// Called when we've paid
	internal void HasPurchased()
	{
		// just turn this menu off and let the player have at it
		isPurchasing = false;
		TurnOn(false);
	}
	
	internal void HasPurchasedUnlock()
	{
		// Needs a LevelList component on the main camera.
		Camera.main.GetComponent<LevelList>().PurchasedUnlockLevels();
		
		// just turn this menu off and let the player have at it
		isPurchasing = false;
		TurnOn(false);
		// As the editor's buy: the map reloads with every level open and takes taps again.
		levelSelectControl.PurchasedUnlock();
		levelSelectControl.PromptToUnlock(null);
	}
	
	
	internal void PurchaseCancelled()
	{
		Debug.Log("PURCHASE CANCELLED - levelselectpurchasecontrol");
		isPurchasing = false;
	}
	
	internal void PurchaseError()
	{
		Debug.Log("PURCHASE ERROR - levelselectpurchasecontrol");
		showError = true;
		isPurchasing = false;
	}
}
