using UnityEngine;

/// <summary>
/// Prize gallery scene controller: builds a 6x10 grid of prize cubes, moves the selection by touch,
/// mouse or controller, and has the host speak about the selected prize after a short delay.
/// </summary>
public class PrizesControl : ObjectBase
{
	/// <summary>
	/// Seconds to wait after a selection settles before the host speaks and the share button is
	/// refreshed.
	/// </summary>
	const float delayBeforeDisplayInfoTime = 0.4f;

	// Touch Handling Vars
	private bool mouseDown = false;
	private Vector3 mousePosition;
	private bool isEditor;
	
	// Main Reference Data
	internal PrizesPreview[] prizeCubes;
	private LevelList levelList;
	private PrizeCubeMain prizeCubeMain;
	internal Material[] prizeCubeMainMaterials;
	/// <summary>
	/// currentPrize is the prize being shown; currentPrize0 is the requested one.
	/// UpdatePlayerSelection copies currentPrize0 into currentPrize once they differ, so input
	/// handlers only write currentPrize0.
	/// </summary>
	internal int currentPrize= 0;
	internal int currentPrize0 = 0;
	private CurrentAction currentAction = CurrentAction.PlayerSelection;
	/// <summary>
	/// boardSizeX * boardSizeY must equal the number of PrizeBlock objects, the length of
	/// prizesUnlocked and the number of host lines (60).
	/// </summary>
	const int boardSizeX = 6;		// number of cubes in the X direction
	const int boardSizeY = 10;		// number of cubes in the Z direction
	
	// Host Data
	private Transform prizesGlow;
	private Vector3 hostLookAudiencePrizes;
	private Vector3 hostLookPrizes;
	private Animation theHost;
	private HeadLookController hostLookController;	//player's head look control
	private SpeechBubbleFrontEnd hostSpeechBubble;
	private string[] hostPrizeInfo;
	private bool displayedTextInfo =true;
	private float delayBeforeDisplayInfo = 0;		// the amount of time to wait before displaying text info when choosing a new prize
	
	// Player Data
	private Animation thePlayer;
	
	// Camera Data
	private BonusPrizesCamera bonusPrizesCamera;

	// Other Elements
	private SequenceNewPrize sequenceNewPrize;
	private ButtonPrizesDone buttonPrizesDone;
	private TransitionWipe fadePlane;
	private bool isActive;
	internal AudioControl audioControl;
	private ButtonFaceBookPrizes buttonFaceBook;
	internal bool mouseUpFlag = false;
	private float controllerPreviewTimer = 0;
	private Renderer[] viewPrizes;

	
	void Awake()
	{
        Init();
		
        // Reuses an existing Achievements object so that returning to this scene does not create a
        // second one.
        GameObject achievements = GameObject.Find("Achievements");
		if(!achievements)
		{
			achievements = Instantiate(Resources.Load("Achievements")) as GameObject;
			achievements.name = "Achievements";
            
			print("Created Achievement Object");
		}
	}

    internal void Init()
    {
        isEditor = IsEditor();

        levelList = GetComponent<LevelList>();
        // Save data has to be loaded before the prize data and the new-prize check that read it.
        levelList.InitSaveData();

        levelList.InitPrizeData();
        levelList.CheckNewPrizes(); // player may have unlocked some new ones!
		
		audioControl = GetAudioControl();

		viewPrizes = GameObject.Find("ViewPrizes").GetComponentsInChildren<Renderer>();
		// The view-prizes hint stays hidden until Activate or UpdateNewPrize finds more than one
		// prize unlocked.
		foreach(Renderer r in viewPrizes) r.enabled = false;
		
		fadePlane = GetComponentInChildren<TransitionWipe>();
		prizeCubeMain = GameObject.Find("PrizeCubeMain").GetComponent<PrizeCubeMain>();		// the main thumbnail
		
		// Prize Cubes
		prizeCubes = new PrizesPreview[boardSizeX * boardSizeY];
		// Builds "PrizeBlock_" plus the index, with a leading zero only for indices below 10. For
		// example, 3 gives "PrizeBlock_03" and 42 gives "PrizeBlock_42". The test uses boardSizeY
		// because that value happens to be 10.
		string whichCube = string.Empty;
		for(int i = 0; i < (boardSizeX * boardSizeY); i++)
		{
			// Loop through each cube and get its data
			whichCube = "PrizeBlock_";
			if(i < boardSizeY) whichCube += "0";
			whichCube += i;
			
			// Throws if any named cube is missing from the scene.
			prizeCubes[i] = GameObject.Find(whichCube).GetComponent<PrizesPreview>();
			prizeCubes[i].Init(i);	// it's index
			prizeCubes[i].SetHasPrize(levelList.prizesUnlocked[i]);	
		}
		
		// Select first tile
		currentPrize = PlayerPrefs.GetInt("PrizesLastValidPrize");
		currentPrize0 = currentPrize;
		// sharedMaterials returns a copy, so the array is edited and then assigned back. Slot 1
		// holds the prize picture.
		prizeCubeMainMaterials = prizeCubeMain.renderer.sharedMaterials;
		prizeCubeMainMaterials[1] = prizeCubes[currentPrize].PrizeMaterial();
		prizeCubeMain.renderer.sharedMaterials = prizeCubeMainMaterials;	
		
		// The Host
		prizesGlow = GameObject.Find("PrizeGlow").transform;		// the glow that appears under the selected prize
		prizesGlow.position = prizeCubes[currentPrize].glowPosition;
		hostLookAudiencePrizes = GameObject.Find("HostLookAudiencePrizes").transform.position;		// the host's look to audience position
		hostLookPrizes = GameObject.Find("HostLookPrizes").transform.position;	// the host's look at the tokens
		theHost = GameObject.Find("HostPrizes").GetComponentInChildren<Animation>();	
		hostLookController = theHost.GetComponentInChildren<HeadLookController>();	//player's head look control
		hostLookController.target = hostLookAudiencePrizes;
		hostSpeechBubble = GameObject.Find("SpeechBubbleHostPrizes").GetComponent<SpeechBubbleFrontEnd>();	// the speech bubble
		hostSpeechBubble.Init(false, theHost.transform, new Vector3(-0.2f,0.7f,-0.2f));
		hostSpeechBubble.myFaceControl = GameObject.Find("HostPrizes").GetComponentInChildren<PlayerFaceControl>();   
		hostSpeechBubble.myAnimationNode = theHost;
		hostSpeechBubble.talkAnimation = "Speak";
		hostSpeechBubble.stopTalkAnimation = "Stand";
		
		// This must run before any SetSpeech call that indexes hostPrizeInfo.
		SetHostPrizeInfoSpeech();	// set up text for the host
		
		displayedTextInfo = true;
		
		// Player's Character
		thePlayer = GameObject.Find("PlayerPrizes").GetComponentInChildren<Animation>(); 	// the player
		
		buttonPrizesDone = GameObject.Find("ButtonPrizesDone").GetComponent<ButtonPrizesDone>();		// back button
		buttonPrizesDone.Init();
		buttonPrizesDone.Deactivate();
		
		sequenceNewPrize = GameObject.Find("SequenceNewPrize").GetComponent<SequenceNewPrize>();		// the new prize sequence
		
		// Other vars
		isActive = false;
		
		// PlaceUI
		Transform cameraBorderPosition = GameObject.Find("BorderPositionCentre").transform;
		Transform buttonBorderPosition = GameObject.Find("BorderPositionRight").transform;
		
		float myMag = (cameraBorderPosition.position - Camera.main.transform.position).magnitude;
		// Finds the world position of the screen's top-right corner at the border's depth. This
		// keeps the buttons at the screen edge across aspect ratios.
		Vector3 mainCameraPreviewBorderPosition = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth(), Camera.main.GetScreenHeight(), myMag));
		Vector3 newPos = new Vector3(buttonBorderPosition.position.x - mainCameraPreviewBorderPosition.x, 0,0);
		
		// The done button and the Facebook button are shifted by the same x offset in opposite
		// directions.
		buttonPrizesDone.transform.position -= newPos;
		
		// Camera stuff
		bonusPrizesCamera = GetComponent<BonusPrizesCamera>();
		bonusPrizesCamera.Init();
		bonusPrizesCamera.Activate(BonusPrizesCamera.BonusCameraMovement.PrizesBegin);
		
		// Button FaceBook
		buttonFaceBook = GameObject.Find("ButtonFaceBook").GetComponent<ButtonFaceBookPrizes>();
		buttonFaceBook.transform.position += newPos;
		buttonFaceBook.Init();
		buttonFaceBook.prizesControl = this;
		
		// Screen Shot Code
		gameObject.AddComponent<TakeScreenShot>();
		
		// Activate decides between the new-prize sequence and normal selection, so every reference
		// above has to be set first.
		Activate();
    }
	
	/// <summary>
	/// Only switches cubes to unlocked; it never re-locks a cube.
	/// </summary>
	internal void RefreshPrizeCubeLockState()
	{
		// Look through the prizUnlocked array and refresh the material for that cube
		for(int i = 0; i < (boardSizeX * boardSizeY); i++)
		{
			if(levelList.prizesUnlocked[i])
			{
				prizeCubes[i].SetUnlocked();
			}
		}
	}
	
	private bool CheckFaceBookPost(int whichPrize)
	{
		// Check to see if we posted this prize to facebook before
		if(isEditor)
		{
			// if we are in editor mode, skip the facebook check
			return true;
		}
		if(PlayerPrefs.GetInt("PrizeWallPost" + whichPrize) == 1)
		{
			// We've already posted, so let's not let them post again
			return true;
		}
		return false;
	}	

	internal void Activate()
	{
		// Called from new prize sequence
		isActive = true;
		// When several prizes are new, all but the last are registered straight away. Only the
		// last one plays the new-prize sequence.
		if(levelList.newPrizeList.Count != 0)
		{	
            if(levelList.newPrizeList.Count > 1)
            {
                // several prizes were found. Let's skip the new prize sequence.

                for (int i = 0; i < (levelList.newPrizeList.Count-1); i++)
                {
                    levelList.RegisterPrizeAwarded((int)levelList.newPrizeList[i]);
                }
            }
            
            
			// There is a new prize to show off, sequence it
			currentAction = CurrentAction.NewPrize;
			sequenceNewPrize.Activate();			
		}
		else
		{
			// No new prize, ready for Player Selection
			CheckFacebookButton();
			currentAction = CurrentAction.PlayerSelection;
			
			buttonPrizesDone.Activate();
			// The view-prizes hint only appears when there is more than one prize to browse.
			if(levelList.numPrizesUnlocked > 1)
				foreach(Renderer r in viewPrizes) r.enabled = true;
			
			buttonPrizesDone.FlashMe();			
		}		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!isActive)return;
		
		if(currentAction == CurrentAction.PlayerSelection)UpdatePlayerSelection();
		if(currentAction == CurrentAction.NewPrize)UpdateNewPrize();			
				
	}
	
	private void UpdateNewPrize()
	{
		// Is the New Prize sequence finished?
		if(sequenceNewPrize.isFinished)
		{
			// if so, we made it to the front menu!
			// call ready for player selection
			buttonPrizesDone.Activate();
			buttonPrizesDone.FlashMe();
			// Prize data is reloaded so that it includes the prize the sequence just awarded.
			levelList.InitPrizeData();
			CheckFacebookButton();
            if (levelList.numPrizesUnlocked > 1)
                foreach (Renderer r in viewPrizes) r.enabled = true;
			
			currentAction = CurrentAction.PlayerSelection;			
		}
	}
	
	internal void CheckFacebookButton()
	{
		buttonFaceBook.whichPrize = currentPrize;
		buttonFaceBook.ShowMe();
		buttonFaceBook.hasPostedThis = CheckFaceBookPost(currentPrize);		
	}	
	
	/// <summary>
	/// Runs each frame while selecting. It shows pending info after the delay, then reads input and
	/// applies any change to currentPrize0.
	/// </summary>
	private void UpdatePlayerSelection()
	{
		// PrizeSettled clears this flag. The host then speaks once, delayBeforeDisplayInfo seconds
		// later.
		if(!displayedTextInfo)
		{
			// We have just changed selection, and need to display the 
			// new prize info after a stall
			delayBeforeDisplayInfo -= Time.deltaTime;
			if(delayBeforeDisplayInfo <= 0)
			{
				CheckFacebookButton();
				displayedTextInfo = true;	// only do this once
				// Set the Host's Text
				hostSpeechBubble.SetSpeech(hostPrizeInfo[currentPrize]);
				hostSpeechBubble.TurnOnTimed(4f,true);
				hostLookController.target = hostLookAudiencePrizes;	//target the player now
				thePlayer.CrossFade("Dance2", 0.5f);	// dance!
				
			}
		}
			
		SetMouseStatus();	// get mouse/touch input
		CheckClickedPreview();	// see if we clicked on a new prize
		CheckControllerPrize();
		
		// The selection changed this frame. The host stops talking, and the info is shown again
		// once the new cube reports it has settled.
		if(currentPrize != currentPrize0)
		{
			// we have a new prize selected
			// deactivate any facebook buttons
			buttonFaceBook.HideMe();
			prizeCubeMain.ChangeSelectedPrize(currentPrize0);
			currentPrize = currentPrize0;
			
			hostLookController.target = hostLookPrizes;
			thePlayer.CrossFade("Ponder", 0.5f);	// player ponders
			hostSpeechBubble.DismissMe();
		}
	}
	
	/// <summary>
	/// Moves the selection with the controller. Each step is followed by a 0.2 s cooldown so a held
	/// stick does not run across the grid.
	/// </summary>
	private void CheckControllerPrize()
	{
		if(controllerPreviewTimer > 0)
		{
			controllerPreviewTimer -= Time.deltaTime;
			return;
		}
		
		Vector2 controlStatus = new Vector2( Input.GetAxis("ControlMovementX"), Input.GetAxis("ControlMovementY") );
		
		// Rounding means only a deflection of at least half counts as a move.
		controlStatus.x = Mathf.Round(controlStatus.x);			// slows the tilt sensitivity
		controlStatus.y = Mathf.Round(controlStatus.y);			// slows the tilt sensitivity
		
		int directionX = 0;
		int directionY = 0;
		
		if(controlStatus.x < 0)directionX = -1;
		if(controlStatus.x > 0)directionX = 1;
		if(controlStatus.y > 0)directionY = 1;
		if(controlStatus.y < 0)directionY = -1;
		
		Int2 controlBoardPos = GetBoardPos(currentPrize0);
		int cID = 0;		// the token we are going to check if activated
		
		// Run through each direction
		if(directionX > 0)
		{
			controlBoardPos.x++;
			// See if we next up is activated or not
			for(int i = controlBoardPos.x; i < boardSizeX; i++)
			{
				controlBoardPos.x = i;
				cID = ConvertBoardPositionToPrize(controlBoardPos);
				if(prizeCubes[cID].isUnlocked)
				{
					// we found one to highlight.
					SetNewPrize(cID);
					return;
				}
			}
			// The fallback, GetNextUnlockedPrize, is measured from currentPrize rather than
			// currentPrize0. The two are equal once the previous change has been applied.
			int r = GetNextUnlockedPrize(1);
			if(r != currentPrize)
			{
				SetNewPrize(r);
				return;
			}
		}
		if(directionX < 0)
		{
			controlBoardPos.x--;
			// See if we next up is activated or not
			for(int i = controlBoardPos.x; i > -1; i--)
			{
				controlBoardPos.x = i;
				cID = ConvertBoardPositionToPrize(controlBoardPos);
				if(prizeCubes[cID].isUnlocked)
				{
					// we found one to highlight.
					SetNewPrize(cID);
					return;
				}
			}
			int r = GetNextUnlockedPrize(-1);
			if(r != currentPrize)
			{
				SetNewPrize(r);
				return;
			}			
		}
		// The position is reset so that a failed horizontal search does not leave the vertical
		// search starting from a moved column.
		controlBoardPos = GetBoardPos(currentPrize0);
		if(directionY > 0)
		{
			controlBoardPos.y++;
			// See if we next up is activated or not
			for(int i = controlBoardPos.y; i < boardSizeY; i++)
			{
				controlBoardPos.y = i;
				cID = ConvertBoardPositionToPrize(controlBoardPos);
				if(prizeCubes[cID].isUnlocked)
				{
					// we found one to highlight.
					SetNewPrize(cID);
					return;
				}
			}
			int r = GetNextUnlockedPrize(1);
			if(r != currentPrize)
			{
				SetNewPrize(r);
				return;
			}
		}
		if(directionY < 0)
		{
			controlBoardPos.y--;
			// See if we next up is activated or not
			for(int i = controlBoardPos.y; i > -1; i--)
			{
				controlBoardPos.y = i;
				cID = ConvertBoardPositionToPrize(controlBoardPos);
				if(prizeCubes[cID].isUnlocked)
				{
					// we found one to highlight.
					SetNewPrize(cID);
					return;
				}
			}
			int r = GetNextUnlockedPrize(-1);
			if(r != currentPrize)
			{
				SetNewPrize(r);
				return;
			}			
			return;
		}		
	}
	
	/// <summary>
	/// Returns the nearest unlocked index above (1) or below (-1) currentPrize. It returns
	/// currentPrize itself when none is found or the direction is neither value.
	/// </summary>
	private int GetNextUnlockedPrize(int direction)
	{
		if(direction == 1)
		{
			// the next highest
			for(int i = currentPrize+1; i < prizeCubes.Length; i++)
			{
				if(prizeCubes[i].isUnlocked)return i;
			}
		}
		if(direction == -1)
		{
			// the next lowest
			for(int i = currentPrize-1; i > -1; i--)
			{
				if(prizeCubes[i].isUnlocked)return i;
			}
		}
		return currentPrize;
	}
	
	private void SetNewPrize(int whichPrize)
	{
		// sets the new prize token. triggers the Update sequence.
		currentPrize0 = whichPrize;
		controllerPreviewTimer = 0.2f;
		prizeCubes[whichPrize].WasTouched();
		prizesGlow.position = prizeCubes[whichPrize].glowPosition;
	}
	
	/// <summary>
	/// Row-major layout. For example, x=2, y=3 gives 2 + 3*6 = 20.
	/// </summary>
	private int ConvertBoardPositionToPrize(Int2 boardPosition)
	{
		// converts an board position to an index
		return boardPosition.x + (boardPosition.y*boardSizeX);
	}
	
	
	/// <summary>
	/// Inverse of ConvertBoardPositionToPrize. For example, 20 gives y = 20/6 = 3 and x = 20 - 18 =
	/// 2. The early branch gives the same result for indices below 6.
	/// </summary>
	private Int2 GetBoardPos(int prizeNumber)
	{
		// calculate the x,y that the current level is sitting in
		Int2 boardPosition = new Int2();
		if(prizeNumber < boardSizeX)
		{
			boardPosition.x = prizeNumber;
			boardPosition.y = 0;
			return boardPosition;
		}
		
		boardPosition.y = prizeNumber / boardSizeX;
		boardPosition.x = prizeNumber - (boardPosition.y * boardSizeX);	
		return boardPosition;
	}	
	
	internal void PrizeSettled()
	{
		// The new prize token sequence has settled
		delayBeforeDisplayInfo = delayBeforeDisplayInfoTime;
		displayedTextInfo = false;
	}
	
	/// <summary>
	/// Pushes the timer back to the full delay while the cube is still moving, so the info waits
	/// until it has settled.
	/// </summary>
	internal void PrizeChanging()
	{
		// While the new prize token is settling. So called to delay triggering the display of info
		delayBeforeDisplayInfo = delayBeforeDisplayInfoTime;
	}	
	
	void CheckClickedPreview()
	{
		// Check to see if we pressed one of the preview tiles		
		if(!mouseDown)
		{
			// reset to be safe
			mouseUpFlag = false;
			return;
		}
		
		// Touches are ignored while the Facebook panel is drawn, so they do not change the
		// selection behind it.
		if(buttonFaceBook.drawFacebook)return;
		if(mouseUpFlag)return;

		mousePosition = GetMousePosition();
		Ray ray = Camera.main.ScreenPointToRay( mousePosition );		
		RaycastHit[] hit;
		// RaycastAll, with a range of 20, picks up a cube even when other colliders lie in front
		// of it. Locked cubes are ignored.
		hit = Physics.RaycastAll(ray, 20);
		
		foreach(RaycastHit h in hit)
		{
			if(h.collider.CompareTag("PrizePreview"))
			{
				// We are touching a cube. Display it
				PrizesPreview prize = h.collider.GetComponent<PrizesPreview>();
				if(prize.isUnlocked)
				{
					currentPrize0 = prize.myIndex;
					prize.WasTouched();
					prizesGlow.position = prize.glowPosition;
				}
			}
		}					
	}	
	

	void SetMouseStatus()
	{
		// Check to see if we have the mouse/touch down
		// set var mouseDown
		mouseDown = false;
		// In the editor the left mouse button counts as the touch; on a device any active touch
		// does.
		if(isEditor)
		{
			mouseDown = Input.GetMouseButton(0);
		}
		else
		{
			if(Input.touches.Length > 0)
				mouseDown = true;
		}
		
	}	
	
	Vector3 GetMousePosition()
	{
		// Get the appropriate position of the touch, either in editor or on device
		// Only call when mouseDown is true
		if(!mouseDown)
		{
			print("DON'T CALL WHEN MOUSEBUTTON IS UP");
			// Returns the zero vector; multiplying by -1 leaves it unchanged.
			return Vector3.zero * -1;
		}
		
		if(isEditor) return Input.mousePosition;
		
		return Input.touches[0].position;
	}
	
	internal void TurnOffPreviews()
	{
		// Turn off rendering of all Preview objects
		for(int i = 0; i < (boardSizeX * boardSizeY); i++)
		{
			prizeCubes[i].TurnOff();
		}	
		prizesGlow.renderer.enabled = false;	// the glow under the prize
	}
	
	internal void ActivateGlow()
	{
		prizesGlow.position = prizeCubes[currentPrize].glowPosition;
		prizesGlow.renderer.enabled = true;
	}
	
	internal void ExitPrizes()
	{
		// Called from the PrizesDone button
		PlayerPrefs.SetInt("PrizesLastValidPrize", currentPrize);
		buttonPrizesDone.Deactivate();
		
		// 60 is the full board. The all-prizes screen is shown once, guarded by its own flag.
		if(levelList.numPrizesUnlocked == 60 && PlayerPrefs.GetInt("ShownSS_AllPrizes") == 0)
		{
			// Super Secret screen
			PlayerPrefs.SetInt("ShownSS_AllPrizes", 1);
			fadePlane.LoadLevel("AllPrizes");
			return;			
		}

		// When the gallery was opened from level select just to view prizes, it returns there and
		// clears the flag.
		if(PlayerPrefs.GetInt("ViewPrizes") == 1)
		{
			PlayerPrefs.SetInt("ViewPrizes", 0);
			fadePlane.LoadLevel("LevelSelect");
			return;
		}
		
		
		// Unspent tokens send the player to the bonus scene; otherwise the player goes to the time
		// screen (shown once) or to level select.
		int totalTokensLeft = levelList.GetTotalTokensCollected() - levelList.GetTotalTokensSpent();
		if(totalTokensLeft > 0)
		{
			fadePlane.LoadLevel("Bonus");
		}
		else
		{
			
			if(levelList.numParTimes > 0  && PlayerPrefs.GetInt("ShownTimeSS") == 0)
			{
				// show a Time SS once
				PlayerPrefs.SetInt("ShownTimeSS", 1);
				fadePlane.LoadLevel("SSTime");
				return;
			}
			fadePlane.LoadLevel("LevelSelect");
		}

	}
	
	
	void SetHostPrizeInfoSpeech()
	{
		// Indexed by prize number, so the order must match the cube indices and the array must
		// hold boardSizeX * boardSizeY entries.
		hostPrizeInfo = new string[]{"The Steak Knives!",
									"That's the Man in a Maze mug!",
									"The Blu-ray of 'Life of Puffins'\nby the ITBC.",
									"Ah, the fabulous Man \nin a Maze board game.",
									"The Cuckoo Clock! \nFantastic.",
									"A terrific Blu-ray player,\nfrom Sonpanac.",
									"You can bounce out of here \non your very own Pogo stick!",
									"A fine Persian rug, from Persia.",
									"This Digital Picture frame \nholds ten megabytes of \nyour digital pictures!",
									"A delicious hamper of muffins \nfrom Muffin World: \nA World of Muffins.",
									"An eBook reader \nfrom Sahara Books!",
									"This tasteful vase \nis real talking point.",
									"You can be totally rad on this \nscooter from CrazyLegs Pro!",
									"Scrumptious chocolates \nfrom Brown Velvet!",
									"A snorkel and mask! Sweet!",
									"A state of the art portable game \nsystem from Digital Panther!",
									"Have a night in at the movies \nwith this fun popcorn maker!",
									"Take your tunes with you, \nwith this portable mp3 \nplayer from JayJuniper!",
									"This handsome leather \nwallet will turn heads!",
									"Never suffer from bad backs again \nthanks to this office chair \nfrom CubicleWorks!",
									"Look at stuff with this telescope!",
									"A delightful indoor pot plant!",
									"Fun for all the family on this \ntrampoline from Dentaltrauma!",
									"A stereo system, or 'boom box', \nas the kids say.",
									"Send emails on this \ncutting edge computer!",
									"A handsome pen from \nRombid Jewelers!",
									"This Poochie handbag \nis all class!",
									"Ah yes, the slotcar kit.\nHours of fun!",
									"The tennis racquets \nfrom Rebound Deuce.",
									"The designer sunglasses!",
									"The wheel of horse cheese!",
									"The StainSilk cookware!",
									"The bedset with the goose \ndown pillows!",
									"The two man tent!",
									"The cute toys!",
									"The Slavlob camera",
									"The toaster!",
									"The 30 speed bike from Radcoy!",
									"A filing cabinet. Lucky!",
									"The celebrity food processor!",
									"The golf clubs!",
									"The massage chair!",
									"The outdoor dining set!",
									"The skin care from Bovinlay",
									"The concert tickets!",
									"The dishwasher!",
									"The really big fridge!",
									"A new TV!",
									"The above ground pool!",
									"A Washer-Dryer!",
									"The ride-on lawnmower. Fun!",
									"The caravan!",
									"A pool table!",
									"A Jetski!",
									"The dining table!",
									"The luxury sofa!",
									"The holiday package!",
									"The boat!",
									"Your new car!",
									"The Cash! Sweet!"};
	}
	
	/// <summary>
	/// Creates the shared AudioControl from Resources only if the scene has none. The init and
	/// music calls run only on the first call in this object, because later calls return the cached
	/// field.
	/// </summary>
	internal AudioControl GetAudioControl()
	{
		// AudioControl produces sound and music
		if(audioControl)return audioControl;
		
		GameObject AC = GameObject.Find("AudioControl");
		if(!AC)
		{
			AC = (GameObject)Instantiate (Resources.Load("AudioControl") );
			AC.name = "AudioControl";
		}		
		
		audioControl = AC.GetComponent<AudioControl>();		
		audioControl.Init();
		audioControl.PlayAmbience();
		audioControl.PlayMusic(false);
		
		audioControl.PlayApplause(true);
		
		return audioControl;
		
	}	
	
	enum CurrentAction
	{
		PlayerSelection,
		NewPrize
	}	
}
