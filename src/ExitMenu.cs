/*
 * Drives the end-of-level results panel. Once Activate has set the level and mission references,
 * Update runs a step sequence: it slides the panel down into place, counts the time taken up to
 * its final value, then spawns token HUD pieces one at a time while raising the collected count.
 * Stars and particle and shockwave effects mark a met par time or a full token set. In revenge
 * mode only the slide-in runs, and the time and token readouts are hidden.
 */
using UnityEngine;

public class ExitMenu : MonoBehaviour
{
	private bool isActive;	
	
	//game
	private MissionManager missionManager;
	private LevelObject currentLevel;
	private AudioControl audioControl;

	private FXTriggerVisible timeStar;
	private FXTriggerVisible tokenStar;
	private FXTrigger gotStarFX;
	private FXFade gotItemShockwave;
	
	//display
	private Vector3 finalPosition;
	private Vector3 startPosition;
	private float displayMenuLerp;
	private float displayMenuSpeed;
	
	//sequence
	private int sequencePosition;
	
	//spawn balls
	private float spawnItemLerp;
	private float spawnItemSpeed;
	
	//spawn time
	private int spawnHudItemArrayPos;
	private bool spawnTime;
	private float spawnTimerCounter;
	private float spawnTimerSpeed;
	private int totalTime;
	private TextMesh textTimeTaken;
	private TextMesh textBestTime;
	private Vector3 timeSpawnPositionEnd;
	/// <summary>
	/// Set in Activate when the stored best time already met par, so the count-up step does not
	/// replay the star effect.
	/// </summary>
	private bool hasTimeStar;
	
	//spawn token
	private bool spawnTokens;
	/// <summary>
	/// Three HUD tokens reused in rotation, since tokens are spawned one at a time.
	/// </summary>
	private FXLerpPosition[] tokenHuds;
	private int numTokensToSpawn;
	private int numTokensSpawned;
	private int currentTotalTokens;
	private TextMesh textTokensCollected;
	private int numTokensSaved;
	private Vector3 tokenSpawnPosition;
	private Vector3 tokenSpawnPositionEnd;
	
	private Renderer frenzyText;
	private FXTriggerVisible frenzyStar;
	private bool isRevengeMode;
	
	/// <summary>
	/// Shows or hides every child renderer and turns child buttons and nav buttons on or off. It
	/// then always hides both stars and the star effects, so they appear only when the sequence
	/// turns them on. The frenzy items are forced off outside revenge mode.
	/// </summary>
	internal void SetState(bool on)
	{
		Renderer[] myRenderers = GetComponentsInChildren<Renderer>();
		ButtonBase[] myButtons = GetComponentsInChildren<ButtonBase>(); 
		ButtonNavObject[] myNavButtons = GetComponentsInChildren<ButtonNavObject>();

		foreach(Renderer myRenderer in myRenderers)
		{
			myRenderer.enabled = on;
		}
		
		foreach(ButtonBase button in myButtons)
		{
			if(on)
			{
				button.Activate();
			}
			else
			{
				button.Deactivate();
			}
		}

		foreach(ButtonNavObject navButton in myNavButtons)
		{
			navButton.SetActiveState(on);
		}

		tokenStar.SetState(false);
		timeStar.SetState(false);
		gotStarFX.SetState(false);	
		gotItemShockwave.SetState(false);	

		GameControl myGameControl = Camera.main.GetComponent<GameControl>();	
		
		if(!myGameControl.isRevengeMode)
		{
			frenzyStar.SetState(false);	
			frenzyText.enabled = false;	
		}	
	}

	private void Awake()
	{
		timeSpawnPositionEnd = transform.FindChild("Clock").position;
		tokenSpawnPosition = transform.parent.FindChild("TokenSpawnPosition").position;
		tokenSpawnPositionEnd = transform.FindChild("Token").position;
		
		displayMenuLerp = 0f;
		displayMenuSpeed = 4f;
		
		finalPosition = transform.position;
		startPosition = transform.position;
		// The panel starts 1.1 units above its placed position, and Update lerps it back down.
		startPosition.y += 1.1f;
		transform.position = startPosition;
		
		timeStar = transform.FindChild("StarOn2").GetComponent<FXTriggerVisible>();
		tokenStar = transform.FindChild("StarOn3").GetComponent<FXTriggerVisible>();
		gotStarFX = transform.FindChild("GotStarParticles").GetComponent<FXTrigger>();
		gotItemShockwave = transform.FindChild("GotItemShockwave").GetComponent<FXFade>();
		
		spawnItemLerp = 0f;
		spawnItemSpeed = 5f;
		
		spawnHudItemArrayPos = 0;
		
		textTimeTaken = transform.FindChild("TextTimeTaken").GetComponent<TextMesh>();
		textBestTime = transform.FindChild("TextBestTime").GetComponent<TextMesh>();
		textTimeTaken.text = "00:00";
		textBestTime.text = "00:00";
		
		spawnTimerCounter = 0f;
		spawnTimerSpeed = 5f;
		
        // Each token is spawned at the token spawn point, turned 90 degrees on Y. Its own
        // FXLerpPosition moves it when it is reused.
        tokenHuds = new FXLerpPosition[3];
        for (int count = 0; count < tokenHuds.Length; count++)
        {
            GameObject tokenHud = Instantiate(
					Resources.Load("TokenHud"),
					tokenSpawnPosition,
					Quaternion.Euler(0,90,0)) as GameObject;
			
			tokenHuds[count] = tokenHud.GetComponent<FXLerpPosition>();
		}
		
		textTokensCollected = transform.FindChild("TextTokensCollected").GetComponent<TextMesh>();
		textTokensCollected.text = "0";
		
		spawnTokens = false;
		
		frenzyText = transform.FindChild("FrenzyText").renderer;
		frenzyStar = transform.FindChild("FrenzyStar").GetComponent<FXTriggerVisible>();
		frenzyText.enabled = false;
		frenzyStar.SetState(false);
	}
	
	internal void Init()
	{

	}

	internal void Activate(LevelObject theCurrentLevel)
	{
	    
		currentLevel = theCurrentLevel;		
		
		missionManager = Camera.main.GetComponent<GameControl>().missionManager;
		
		audioControl = missionManager.gameControl.GetAudioControl();
				
		totalTime = missionManager.timeTaken;
		// Times are capped at 3600 seconds and the cap is written back to the mission manager as
		// well. This keeps the count-up and the best-time logic on the same value, and the clock
		// reads at most 60:00.
		if(totalTime > 3600)
		{
			missionManager.timeTaken = 3600;
			totalTime = 3600;
		}
		
		transform.FindChild("TextParTime").GetComponent<TextMesh>().text = CreateTimeStringFromFloat(missionManager.timePar);
		transform.FindChild("TextTokenCount").GetComponent<TextMesh>().text = "/" + missionManager.numTokensInLevel;
		
		sequencePosition = 0;
		
		isActive = true;
		
		//check time star
		int bestTime = currentLevel.bestTime;
		int timePar = missionManager.timePar;
		
		// A best time of -1 means there is no stored best. When a stored best already meets par,
		// the star shows from the start.
		if(bestTime != -1)
		{
			if(bestTime <= timePar)
			{			
				timeStar.SetState(true);
				hasTimeStar = true;
			}
		}
		
		//Decide to spawn tokens in game
		currentTotalTokens = currentLevel.tokensCollected;			
		textTokensCollected.text = currentTotalTokens.ToString();			
		// New tokens from this run are spawned later in Update. With none, the token star shows at
		// once if the stored count equals the level's total.
		if(missionManager.numTokensCollected > 0)
		{
			spawnTokens = true;
			numTokensToSpawn = missionManager.numTokensCollected;
			numTokensSpawned = 0;
		}
		else
		{
			if(currentLevel.tokensCollected == currentLevel.numTokens)					
			{
				tokenStar.SetState(true);
			}	
		}
		
		isRevengeMode = Camera.main.GetComponent<GameControl>().isRevengeMode;		
		
		if(!isRevengeMode)
		{
			frenzyStar.SetState(false);	
			frenzyText.enabled = false;	
		}
		else
		{
			gotStarFX.SetState(false);	
			gotItemShockwave.SetState(false);	
			
			textBestTime.renderer.enabled = false;
			textTimeTaken.renderer.enabled = false;
			
			transform.FindChild("WhiteLine").renderer.enabled = false;	
			transform.FindChild("WhiteLine2").renderer.enabled = false;	
			
			transform.FindChild("Token").renderer.enabled = false;	
			
			Renderer clock = transform.FindChild("Clock").renderer;
			clock.enabled = false;
			clock.transform.FindChild("ClockHand").renderer.enabled = false;
			

			transform.FindChild("BestTimeText").renderer.enabled = false;	
			transform.FindChild("ParTimeText").renderer.enabled = false;	
			
			textTokensCollected.renderer.enabled = false;	
			transform.FindChild("TextTokenCount").renderer.enabled = false;	
			
			transform.FindChild("TextParTime").renderer.enabled = false;	

			timeStar.SetState(false);	
			tokenStar.SetState(false);	
			transform.FindChild("StarOff2").renderer.enabled = false;	
			transform.FindChild("StarOff3").renderer.enabled = false;	
		}
		
		audioControl.PlaySound(AudioAsset.exitMenu);
	}
	
	private void Update()
	{
		if(!isActive)
		{
			return;
		}

		if(sequencePosition == 0 ) //Show menu
		{
			// A speed of 4 makes the slide take a quarter second.
			displayMenuLerp += Time.deltaTime * displayMenuSpeed;
			if(displayMenuLerp >= 1)
			{
				displayMenuLerp = 1;
				sequencePosition ++;				
				
				if(!isRevengeMode)
				{
					//cue starting effects
					gotItemShockwave.transform.position = timeSpawnPositionEnd;
					gotItemShockwave.Activate();
				}
			}
			
			transform.position = Vector3.Lerp(startPosition, finalPosition, displayMenuLerp);
		
		}	
		
		// Revenge mode stops after the slide, so the time and token steps never run.
		if(isRevengeMode)
		{
			return;	
		}
		
		if(sequencePosition == 1)//spawn time
		{
			// A speed of 5 counts from 0 to totalTime in 0.2 seconds. Clamping to 1 makes the
			// exact equality check below reachable.
			spawnTimerCounter = Mathf.Clamp(spawnTimerCounter+Time.deltaTime * spawnTimerSpeed , 0, 1);
			float currentTime = Mathf.Lerp(0, totalTime, spawnTimerCounter);
				
			textTimeTaken.text = CreateTimeStringFromFloat(currentTime);
			
			//when spawning is finished
			if( spawnTimerCounter == 1)
			{
				gotItemShockwave.SetState(false);	
				
				sequencePosition ++;
				
				
				//text update
				int thisTime = missionManager.timeTaken;
				int bestTime = currentLevel.bestTime;
				
				// With no stored best, this run counts as the best, and the value shown is the
				// smaller of the two.
				if(bestTime == -1)
				{
					bestTime = thisTime;	
				}
				
				if(thisTime < bestTime)
				{
					textBestTime.text = CreateTimeStringFromFloat(thisTime);
				}
				else
				{
					textBestTime.text = CreateTimeStringFromFloat(bestTime);
				}
				
				textTimeTaken.text = CreateTimeStringFromFloat(missionManager.timeTaken);

				//check time star
				if(missionManager.timeTaken <= missionManager.timePar && !hasTimeStar)
				{
					timeStar.SetState(true);
					
					//star particles
					gotStarFX.transform.position = timeStar.transform.position;
					gotStarFX.Activate();
					audioControl.PlaySound(AudioAsset.gotStar);
				}
			}
		}	
		

		if(sequencePosition == 2)//tokens collected
		{
		
			if(spawnTokens)
			{
				// One token spawns every 1/spawnItemSpeed seconds, which is 0.2 seconds at speed
				// 5.
				if(numTokensSpawned < numTokensToSpawn)
				{
					spawnItemLerp += Time.deltaTime * spawnItemSpeed;
					if(spawnItemLerp >= 1)
					{	
				
						spawnItemLerp = 0;
						numTokensSpawned = numTokensSpawned + 1;	
						
						// The index advances before it is used and wraps at 3. The first token
						// therefore uses hud 1; four tokens use 1, 2, 0, 1.
						spawnHudItemArrayPos = spawnHudItemArrayPos + 1;
						if(spawnHudItemArrayPos == 3)
						{
							spawnHudItemArrayPos = 0;
						}
												
						currentTotalTokens = currentTotalTokens + 1;
						textTokensCollected.text = currentTotalTokens.ToString();

						tokenHuds[spawnHudItemArrayPos].Activate(tokenSpawnPosition, tokenSpawnPositionEnd, spawnItemSpeed);
						
						//cue starting effects
						gotItemShockwave.transform.position = tokenSpawnPositionEnd;						
						gotItemShockwave.Activate();
						
						// A quiet pickup sound plays for each token except the one that completes
						// the set. That token instead gets the louder sound and the star when
						// spawning ends.
						if(currentTotalTokens != currentLevel.numTokens)
						{							
							audioControl.PlaySound(AudioAsset.gotStar,0.2f,0.7f,0);
						}
					}
				}
				else//done with token spawning
				{					
					sequencePosition ++;
					spawnItemLerp = 0;
					
					gotItemShockwave.SetState(false);	
					
					if(currentTotalTokens == currentLevel.numTokens)					
					{
						audioControl.PlaySound(AudioAsset.gotStar,0.5f,1,0);
						tokenStar.SetState(true);
						
						//star particles
						gotStarFX.transform.position = tokenStar.transform.position;
						gotStarFX.Activate();
					}		
				}
			}
			else
			{
				sequencePosition ++;	
				gotItemShockwave.SetState(false);	
			}
		}	
	}
	
	/// <summary>
	/// Truncates to whole minutes and seconds and zero-pads each to two digits. For example, 125.7
	/// gives 2 minutes and 5 seconds, so "02:05".
	/// </summary>
	private string CreateTimeStringFromFloat(float theTime)
	{
		string myString = string.Empty;
		int minutes = (int)(theTime / 60f);
		int seconds = (int)(theTime - minutes * 60);
		
		if(minutes < 10)
		{
			myString += "0";
		}
		myString += minutes + ":";
		
		if(seconds < 10)
		{
			myString += "0";
		}
		myString += seconds;
		
		return myString;
	}
}
