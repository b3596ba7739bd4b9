/*
 * Shows the game-over panel and picks what the host's speech bubble says. Awake caches the child
 * renderers, bubble, buttons and animation, parks the group at its off position hidden, reads the
 * per-enemy flags from PlayerPrefs and fills the text pools. TurnOn shows the renderers, sets the
 * bubble text from GetSpeech and enables the buttons. Update then waits out the pause, plays a
 * random host reaction, and slides the group from the off position to the on position. The isOn
 * flag ties these together: SetState and Update both use it, and Update stops once the slide ends.
 */
using UnityEngine;

public class GameOverGroup : ObjectBase {

	/// <summary>
	/// lerp grows by speed per second, so it goes from 0 to 1 in 1 / (10/6) = 0.6 seconds.
	/// </summary>
	private float speed = 10f / 6f; //Takes 0.6 seconds to move

	private Renderer[] renders; 
	/// <summary>
	/// onPosition is where the group sits in the scene; offPosition is the same point with z set to
	/// -1.85.
	/// </summary>
	private Vector3 onPosition;
	private Vector3 offPosition;

	private float lerp; //for movement

	private bool isOn;

	//special
	private float pauseBeforeBegin;
	private SpeechBubbleDeath speechBubble;
	private Quaternion speechBubbleBaseRotation;



	private PlayerFaceControl hostFaceControl;

	private string[] genericText;
	private string[] bulletText;
	private string[] electricText;
	private string[] fireText;


	/// <summary>
	/// Each flag records that the player has already died to that enemy type, so its tip is shown
	/// only once; the flags are mirrored in PlayerPrefs and reloaded in Awake.
	/// </summary>
	private bool droneKilled;
	private bool seekerKilled;
	private bool fixedKilled;
	private bool mobileKilled;
	private bool stageBossKilled;
	private bool hunterKilled;
	private bool plasmaKilled;
	private bool bounceKilled;
	private bool bossKilled;
	private bool turretKilled;

	private string[] turnAnimations;
	private ButtonBase[]  buttons;

	private Animation animationNode;

	private ButtonNavObject[] buttonNavs;


	private void Awake(){
		// The bubble is found by child name, so renaming that child breaks Awake.
		speechBubble = transform.FindChild("SpeechBubbleGameOver").GetComponent<SpeechBubbleDeath>();
		speechBubble.Init(IsIphone(), transform, Vector3.zero);
		speechBubbleBaseRotation = speechBubble.transform.localRotation;


		hostFaceControl = this.GetComponentInChildren<PlayerFaceControl>();

		speechBubble.myFaceControl = hostFaceControl;

		renders = GetComponentsInChildren<Renderer>();

		//save on and off positions
		onPosition = transform.position;
		offPosition = transform.position;
		offPosition.z = -1.85f;
		//put it off
		transform.position = offPosition;
		SetState(false);

		// PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh save every flag stays
		// false.
		if (PlayerPrefs.GetInt("DroneKilled") == 1){
			droneKilled = true;
		}
		if(PlayerPrefs.GetInt("SeekerKilled") == 1){
			seekerKilled = true;
		}
		if(PlayerPrefs.GetInt("FixedKilled") == 1){
			fixedKilled = true;
		}
		if(PlayerPrefs.GetInt("MobileKilled") == 1){
			mobileKilled = true;
		}
		if(PlayerPrefs.GetInt("StageBossKilled") == 1){
			stageBossKilled = true;
		}
		if(PlayerPrefs.GetInt("HunterKilled") == 1){
			hunterKilled = true;
		}
		if(PlayerPrefs.GetInt("PlasmaKilled") == 1){
			plasmaKilled = true;
		}
		if(PlayerPrefs.GetInt("BounceKilled") == 1){
			bounceKilled = true;
		}
		if(PlayerPrefs.GetInt("BossKilled") == 1){
			bossKilled = true;
		}
		if(PlayerPrefs.GetInt("TurretKilled") == 1){
			turretKilled = true;
		}

		// GetSpeech indexes these arrays, so they must exist before TurnOn is first called.
		CreateText();

		//start all disabled
		buttons = GetComponentsInChildren<ButtonBase>();
		// Buttons are initialised and then deactivated so they don't respond while the panel is
		// hidden; TurnOn activates them again.
		foreach (ButtonBase b in buttons){
			b.Init();
			b.Deactivate();
		}

		buttonNavs = GetComponentsInChildren<ButtonNavObject>();

		turnAnimations = new string[]{"HostStandDeathReaction1", "HostStandDeathReaction2", "HostStandDeathReaction3"};
		animationNode = GetComponentInChildren<Animation>();

	}

	/// <summary>
	/// Only toggles the renderers and the isOn flag; buttons and nav objects are switched only in
	/// TurnOn and Awake.
	/// </summary>
	internal void SetState(bool on){
		isOn = on;
		foreach (Renderer r in renders){
			r.enabled = on;
		}
	}
	private void Update(){
		if (isOn){
			//delay before start
			if (pauseBeforeBegin > 0){
				pauseBeforeBegin -= Time.deltaTime;

				//when first time through this pose them
				if (pauseBeforeBegin <= 0){
					animationNode.Play(turnAnimations[Random.Range(0,turnAnimations.Length)]);
					animationNode.PlayQueued("StandStill");
				}
				// Returning here means the slide begins on the frame after the pause ends.
				return;
			}


			//currently only moving on
			lerp = Mathf.Clamp(lerp + (Time.deltaTime * speed), 0.0f, 1.0f); 
			
			// Clearing isOn stops further Update work but leaves the renderers on, so the panel
			// stays visible at the on position.
			if (lerp == 1){
				isOn = false;
			}
			
			transform.position = Vector3.Lerp(offPosition, onPosition, lerp);
		}
	}

	internal void TurnOn(float pauseBeforeBegin, int deathType, EnemyType enemyType){
		// SetState must come first so Update starts counting the pause.
		SetState(true);

		this.pauseBeforeBegin = pauseBeforeBegin;

		//set speech
		speechBubble.SetSpeech(GetSpeech(deathType, enemyType));
		speechBubble.TurnOnTimed(15.0f, false);
		// Rotates the bubble by 90 degrees from its starting rotation on each call.
		speechBubble.transform.localRotation = speechBubbleBaseRotation;
		speechBubble.transform.Rotate(90, 0, 0);

		//reset position
		transform.position = offPosition;

		//activate button
		foreach(ButtonBase b in buttons){
			b.Activate();
		}

		foreach (ButtonNavObject b in buttonNavs){
			b.SetActiveState(true);
		}
	}
	internal void TurnOff(float pauseBeforeBegin){
		SetState(false);
	}

	/// <summary>
	/// deathType 0 selects the bullet lines, 1 the electric lines and 2 the fire lines; any other
	/// value goes straight to the generic lines.
	/// </summary>
	private string GetSpeech(int deathType, EnemyType enemyType){

		//if a new enemy is killed
		if (enemyType != EnemyType.None){
			// The chain is else-if, so at most one tip is returned, and only for an enemy type
			// whose flag is still false. Setting the flag and the PlayerPrefs key means the tip
			// never repeats, even after a restart.
			if (enemyType == EnemyType.Drone && !droneKilled){
				droneKilled = true;
				PlayerPrefs.SetInt("DroneKilled", 1);
				return "Ouch! Touching a Drone is \na serious health risk!";
			}
			else  if (enemyType == EnemyType.Seeker && !seekerKilled){
				seekerKilled = true;
				PlayerPrefs.SetInt("SeekerKilled", 1);
				return "Stay out of sight of SeekerBots,\nand if you can't do that - run!";
			}


			else  if (enemyType == EnemyType.Fixed && !fixedKilled){
				fixedKilled = true;
				PlayerPrefs.SetInt("FixedKilled", 1);
				return "Fixed Attackbots don't kill \npeople, the 2,000 rounds of \nhigh caliber ammunition \nkills people.";
			}

			else  if (enemyType == EnemyType.Mobile && !mobileKilled){
				mobileKilled = true;
				PlayerPrefs.SetInt("MobileKilled", 1);
				return "Stay hidden from Mobile\nAttackbots, or get shot by a\nhigh powered machine gun!";
			}

			else  if (enemyType == EnemyType.StageBoss && !stageBossKilled){
				stageBossKilled = true;
				PlayerPrefs.SetInt("StageBossKilled", 1);
				return "He's slow, but he's big!\nHit him three times to\nturn him into scrap metal.";
			}

			else  if (enemyType == EnemyType.Hunter && !hunterKilled){
				hunterKilled = true;
				PlayerPrefs.SetInt("HunterKilled", 1);
				return "Hunterbots will wear you\ndown, stay moving and avoid\ntouching it!";
			}


			else  if (enemyType == EnemyType.Plasma && !plasmaKilled){
				plasmaKilled = true;
				PlayerPrefs.SetInt("PlasmaKilled", 1);
				return "I told you! Plasmabots are\nrelentless. Stay moving\nto stay alive!";
			}

			else  if (enemyType == EnemyType.Bounce && !bounceKilled){
				bounceKilled = true;
				PlayerPrefs.SetInt("BounceKilled", 1);
				return "Bounce bots look stupid, but\nthey have a zappy bite.\nKeep out of their way!";
			}

			else  if (enemyType == EnemyType.Boss && !bossKilled){
				bossKilled = true;
				PlayerPrefs.SetInt("BossKilled", 1);
				return "You're so close to the \ngrand prize! Hit 'Retry' \nand smash him into pieces!";
			}

			else  if (enemyType == EnemyType.Turret && !turretKilled){
				turretKilled = true;
				PlayerPrefs.SetInt("TurretKilled", 1);
				return "The white hot touch of a \nPlasma Bullet will burn\nyou to blackened crisp!";
			}
		}

		//else random text

		//get id to stop repetition
		int genericTextID = PlayerPrefs.GetInt("DeathTextGeneric");
		int fireTextId = PlayerPrefs.GetInt("DeathTextFire");
		int electricTextId = PlayerPrefs.GetInt("DeathTextElectric");
		int bulletTextId = PlayerPrefs.GetInt("DeathTextBullets");

		string ret =  string.Empty;
		// Each typed pool is used until its counter reaches the pool length. For example,
		// bulletText has 5 entries: the first five bullet deaths show entries 0 to 4, and the
		// sixth finds bulletTextId at 5 and falls through to the generic lines.
		if (deathType == 0 && bulletTextId < bulletText.Length){
			ret = bulletText[bulletTextId];
			PlayerPrefs.SetInt("DeathTextBullets", bulletTextId +1);
			return ret;
		}
		if (deathType == 1 && electricTextId < electricText.Length){
			ret = electricText[electricTextId];
			PlayerPrefs.SetInt ("DeathTextElectric", electricTextId +1);
			return ret;
		}
		if (deathType == 2 && fireTextId <fireText.Length){
			ret = fireText[fireTextId];
			PlayerPrefs.SetInt ("DeathTextFire", fireTextId+1);
			return ret;
		}

		// When the generic pool is used up, all four counters go back to zero, so the typed lines
		// come back from the next death onward. The current call still returns generic entry 0.
		if (genericTextID >= genericText.Length){
			genericTextID = 0;
			PlayerPrefs.SetInt ("DeathTextGeneric" ,0);
			PlayerPrefs.SetInt ("DeathTextFire" ,0);
			PlayerPrefs.SetInt ("DeathTextElectric" ,0);
			PlayerPrefs.SetInt ("DeathTextBullets" ,0);
		}

		// The stored counter is the next index to show, one past the entry returned now.
		PlayerPrefs.SetInt ("DeathTextGeneric" ,genericTextID+1);
		return genericText[genericTextID];
	}

	/// <summary>
	/// Strings use \n for the line breaks inside the bubble, so each line's length decides how the
	/// text wraps.
	/// </summary>
	private void CreateText(){
		genericText = new string[]{
			"OUCH! Hit 'Retry' to \nput this regrettable \nincident behind us!",
			"And that's why we have a \nteam of 35 liability\nlawyers!",
			"Don't worry folks, Chuck's\nmum will get all the fantastic\nprizes he's won so far!",
			"What a shame! Hit 'Retry'\nand we'll clean up the mess.",
			"OW! Too bad, he looked \npromising, didn't he folks?",
			"Yipes! Hit 'Retry' and we'll\nsweep him up off the floor.",
			"Let's have 3 seconds silence\nto remember Chuck.",
			"Chuck was telling me earlier\nthat if this happened, \nhe regrets nothing.",
			"I'm pretty sure he didn't\nsuffer.",
			"I have a statement here \nfrom the network: \n'Hit 'Retry' to see more \nawesome action!'",
			"Today's Man in a Maze is\nbrought to you by PlizPlop!\nTaste the Plop!",
			"With great prizes comes\ngreat danger!",
			"Fantastic stuff! Give us a \nmoment and we'll reset the \nmaze for more action!",
			"So this is what it sounds\nlike when doves cry.",
			"Don't forget about our\ntwitter hashtag if you\nwant to join in:\n#RegretableMazeIncident",
			"Coming up after Man in\na Maze - 'Lady in a\nLabyrinth!'",
			"Really sorry to see\nthat happen to such\na nice guy!",
			"Would you like to be\nin the studio audience\nfor Man in a Maze?\nRing 555-0112 during\nbusiness hours.",
			"Without the threat of\nviolent sudden death, \nMan in a Maze just\nwouldn't be the same!",
			"I know Chuck would have\nwanted me to thank our \nsponsor, PlizPlop.",
			"The Man in a Maze\nboardgame is now\navailable in all\ngood toy stores!",
			"Also tonight, stay tuned \nfor a new season of \nSwamp Critter Hoarders!",
			"That's why we film Man\nin a Maze in a country\nwith extremely loose\npersonal indemnity laws!",
			"They mostly move at \nnight. Mostly!",
			"This is so awkward. Hit\n'Retry' and we'll move\npast the unpleasantness.",
			"Are you not ENTERTAINED?!!",
			"It takes a brave man to\nrisk it all for a set\nof deluxe steak knives!",
			"Unclaimed prizes won on\nMan in a Maze are donated\nto a puppy hospital!",
			"Suffer like G did?!",
			"A fitting end to such\na fantastic player!\nThank you Chuck!",
			"I thought for a minute\nhe was going to be ok!\nThen that happened.",
			"Our love for Chuck is\nticking clock. Berserker!",
			"Very moving, thank \nyou Chuck.",
			"Chuck also enjoyed playing\ntennis, going to the movies\nand playing video games!\nHe will be missed.",
			"Ladies and Gentleman, a \ntrue hero of the maze:\nChuck!",
			"If I hadn't seen that\nseveral thousand times\nbefore, I expect it would \nbe quite disturbing!",
			"Yikes! Will the maze \nmadness ever stop?!\nHit 'Retry' to make\nsure it doesn't!",
			"Visit the set of Man \nin a Maze for a tour! \nDon't worry, we turn \noff all the homicidal \nrobots and stuff.",
			"Grim. Truly grim.",
			"I'm getting word from the \nstudio floor that pressing \n'Retry' will make this \ndistastefulness go away.",
			"Chuck has died.\nNot of dysentery.",
			"Thomas Hobbes once said:\n'The life of a man in a maze\nis solitary, poor, nasty, \nbrutish, and short.'",
			"Tonight's audience puzzler:\nGuess the combined value \nof all the sweet prizes\nChuck won before his\nuntimely demise.",
			"Hey, remember the maze \nscene in 'The Shining'? \nA bit similar!",
			"Some believe a maze can be a \nsymbolic form of pilgrimage. \nWe believe it's a literal \npath to PRIZES!",
			"Man in a Maze is a proud\nsupporter of violence!",
			"I'm sure Chuck's last thoughts \nwere of all the sweet, sweet \nprizes he's won.",
			"Fun fact: Mazes are either \nmulticursal or unicursal! \nEmail us if you think you\nknow what kind ours is!",
			"Chuck is about to die! \nActually I'm getting word \nthat he has died!",
			"Always remember, folks \nat home: Don't get killed.",
			"Our sponsor this evening, \nFizzPlop, would like to \ncongratulate Chuck on an \namazing effort!",
			"Here's some of the great \nstuff people have been \nsending us on Twitter: \n'@SnackAttack19' says \n'LOLZ Chuck ATE IT1!'",
			"'@TealKettle' just tweeted \nin: 'Just ate a sandwich. \nAlso CHUCK ROCKS!'",
			"'@GadgetMoth' tweeted in \nto tell us: 'Loving Chuck's \nrun through the maze! Hope \nhe doesn't die!'",
		};

		// The pool sizes set how many deaths of each kind get their own lines before the generic
		// pool is used: bullet 5, electric 4, fire 5.
		bulletText = new string[]{
			"Here's a fun fact! All \nMan in a Maze robots \ncarry over 10,000 rounds \nof ammunition!",
			"The machine guns fitted \non Man in a Maze robots \ncan fire over 1000 rounds \na second!",
			"It can't be bargained \nwith and it can't feel \npain or mercy!",
			"A flagrant violation of \nthe 3 laws of robotics!",
			"Hit 'Retry' to get some \nsweet revenge on that \ntrigger happy idiot!",
		};

		electricText = new string[]{
			"Yipes, who knew 20,000 \nvolts would kill a man?! \n(We did, actually.)",
			"Turns out 20,000 volts of \nraw current WILL kill you \nafter all!",
			"When a man is split into \nhis component molecules, \nyou can't help but wince \na little.",
			"Edison and Tesla would both \nagree that looked NASTY!",
		};

		fireText = new string[]{
			"It's tough to watch a man \ngetting burned alive without \nfeeling a little bit sorry \nfor him.",
			"Man in a Maze is committed \nto sourcing electricity \nfrom sustainable sources.",
			"Did you know? Over 5000 \ncontestants have been \nburnt to death on Man \nin a Maze!",
			"WOW! It builds character to \nwatch a man burn to death!",

			"Oops! I expect that would \nhave stung a little."
		};
	}


}
