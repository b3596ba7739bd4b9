/*
 * Runs the scripted scene in which the host announces a newly won prize and the player reacts.
 * SetSequence builds an ordered list of step methods, and each step moves on by incrementing
 * sequencePosition. Most steps do their work in one call. The wait steps between them pace the
 * speech bubbles, and SpinThumbnails keeps the sequence in place until it has visited every prize
 * cube. The prize index is always the last entry of levelList.newPrizeList. GetPrizeSpeech reads
 * it to pick four lines of dialogue, and RevealPrize reads it again to show, register and select
 * that prize before the spin and glow finish the scene.
 */
using UnityEngine;

public class SequenceNewPrize : Sequence {

	/// <summary>
	/// Seconds to wait after spinning one unlocked cube before the next cube is examined. Locked
	/// cubes do not reset the timer, so they add no delay.
	/// </summary>
	const float thumbnailDelay = 0.02f;

	Animation theHost;

	/// <summary>
	/// World position read once in SetSequence and handed to the host's head-look controller as its
	/// target.
	/// </summary>
	Vector3	hostLookAudience;
	HeadLookController hostLookController;

	SpeechBubbleFrontEnd hostSpeechBubble;

	/// <summary>
	/// Written by GetPrizeSpeech. RevealPrize declares a local of the same name, so it neither
	/// reads nor changes this field.
	/// </summary>
	int whichPrize;
	/// <summary>
	/// Holds four lines per prize: entries 0 to 2 go to the host's bubble in HostSpeech0 to
	/// HostSpeech2, and entry 3 goes to the player's bubble in PlayerSpeech1.
	/// </summary>
	string[] newPrizeSpeech;

	PrizesControl prizesControl;
	LevelList levelList;

	PrizeCubeMain prizeCubeMain;
	
	/// <summary>
	/// Index into prizesControl.prizeCubes of the next cube SpinThumbnails will examine.
	/// BeginSequence resets it to 0, so a replay starts from the first cube.
	/// </summary>
	int thumbnailPosition;
	/// <summary>
	/// Countdown in seconds until SpinThumbnails may examine the next cube. It starts at 0 so the
	/// first cube is handled on the first call.
	/// </summary>
	float thumbnailTimer;

	SpeechBubbleFrontEnd playerSpeechBubble;
	Animation thePlayer;

	protected override void SetSequence(){
		// The steps run in this exact order, and each step advances only by incrementing
		// sequencePosition itself. Reordering them changes what the wait steps wait for. For
		// example, RevealPrize must come before the host lines, because those lines describe the
		// prize it shows.
		sequenceList = new SequenceFunction[]{
			BeginSequence,
			WaitShort,
			HostIntroSpeech,
			WaitForSpeech,
			WaitMedium,
			RevealPrize,
			WaitShort,
			HostSpeech0,
			WaitForSpeech,
			WaitTiny,
			HostSpeech1,
			WaitForSpeech,
			WaitTiny,
			HostSpeech2,
			WaitForSpeech,
			WaitTiny,
			PlayerSpeech1,
			WaitForSpeech,
			WaitTiny,
			SpinThumbnails,
			ActivateGlow
		};

		// Every lookup below requires a scene object with exactly this name. GameObject.Find
		// returns null when none exists, and the chained member access would then throw during
		// setup.
		hostLookAudience = GameObject.Find("HostLookAudiencePrizes").transform.position;

		theHost = GameObject.Find("HostPrizes").GetComponentInChildren<Animation>();
		
		hostLookController = theHost.GetComponentInChildren<HeadLookController>();
		// The head is aimed at the audience point once here; no step in this sequence changes the
		// target afterwards.
		hostLookController.target = hostLookAudience;
		hostSpeechBubble = GameObject.Find("SpeechBubbleHostPrizes").GetComponent<SpeechBubbleFrontEnd>();

		// Both components are fetched from the main camera, so that camera must carry LevelList
		// and PrizesControl.
		levelList = Camera.main.GetComponent<LevelList>();
		prizesControl = Camera.main.GetComponent<PrizesControl>();

		prizeCubeMain = GameObject.Find("PrizeCubeMain").GetComponent<PrizeCubeMain>();

		thePlayer = GameObject.Find("PlayerPrizes").GetComponentInChildren<Animation>();

		playerSpeechBubble = GameObject.Find("SpeechBubblePlayer").GetComponent<SpeechBubbleFrontEnd>();		
		// Attaches the player's bubble to the player's animated transform, raised 0.7 units on the
		// y axis so it sits above the model.
		playerSpeechBubble.Init(false,thePlayer.transform, new Vector3(0f, 0.7f, 0f));
		// The face control is taken from the same PlayerPrizes object, so the bubble and the face
		// belong to one character.
		playerSpeechBubble.myFaceControl = GameObject.Find("PlayerPrizes").GetComponentInChildren<PlayerFaceControl>();

		// The returned text is discarded here. The call's lasting effect is the PlayerPrefs update
		// when FirstPrize is still 0.
		GetIntroSpeech();
	}

	/// <summary>
	/// The first step. It clears previews, prepares the prize cube's spin, resets the thumbnail
	/// cursor and timer, and loads the dialogue before any speech step needs it.
	/// </summary>
	void BeginSequence(){
		prizesControl.TurnOffPreviews();
		prizeCubeMain.SetupNewPrizeSpin();
		thumbnailTimer = 0f;
		thumbnailPosition = 0;
		// Must run before HostSpeech0 and PlayerSpeech1, since they index newPrizeSpeech. Both
		// this call and RevealPrize read the same last list entry, so the text matches the
		// revealed prize.
		GetPrizeSpeech();
		sequencePosition++;
	}

	void HostIntroSpeech(){
		// Calls GetIntroSpeech again, so the first-time flag is checked afresh at this point
		// rather than reusing the text from setup.
		hostSpeechBubble.SetSpeech(GetIntroSpeech());
		hostSpeechBubble.TurnOnTimed(2f, true);
		// Records the host bubble as the one the following WaitForSpeech step watches. HostSpeech0
		// to HostSpeech2 do not reassign the field, so it keeps this value for their waits too.
		waitForWhichSpeechBubble = hostSpeechBubble;
		sequencePosition++;
	} 

	/// <summary>
	/// Shows the headline line (entry 0) for 7 seconds.
	/// </summary>
	void HostSpeech0(){
		hostSpeechBubble.SetSpeech(newPrizeSpeech[0]);
		hostSpeechBubble.TurnOnTimed(7f, true);
		sequencePosition++;
	}

	/// <summary>
	/// Shows the descriptive line (entry 1). Its 14 seconds is double the other host lines, which
	/// leaves time for the longer, multi-line text.
	/// </summary>
	void HostSpeech1(){
		hostSpeechBubble.SetSpeech(newPrizeSpeech[1]);
		hostSpeechBubble.TurnOnTimed(14f, true);
		sequencePosition++;
	}

	/// <summary>
	/// Shows the closing line (entry 2) for 7 seconds.
	/// </summary>
	void HostSpeech2(){
		hostSpeechBubble.SetSpeech(newPrizeSpeech[2]);
		hostSpeechBubble.TurnOnTimed(7f, true);
		sequencePosition++;
	}

	void RevealPrize(){
		// Requires newPrizeList to hold at least one entry. The (int) cast unboxes the stored
		// element, so the element must be a boxed int.
		int whichPrize = (int)levelList.newPrizeList[levelList.newPrizeList.Count - 1];
		prizeCubeMain.SetNewPrize(whichPrize);
		// The order matters: the prize is registered as awarded before it becomes the current
		// selection and before lock states are refreshed, so the refresh can treat this prize as
		// unlocked.
		levelList.RegisterPrizeAwarded(whichPrize);
		// Both currentPrize and currentPrize0 are set to the same index.
		prizesControl.currentPrize = whichPrize;
		prizesControl.currentPrize0 = whichPrize;
		prizesControl.RefreshPrizeCubeLockState();
		sequencePosition++;
	}

	/// <summary>
	/// The player's bubble shows entry 3 for 3 seconds while the reaction animation plays.
	/// </summary>
	void PlayerSpeech1(){
		playerSpeechBubble.SetSpeech(newPrizeSpeech[3]);
		playerSpeechBubble.TurnOnTimed(3f, true);
		// Blends into the reaction clip over 0.3 seconds, replacing whatever the player was
		// playing.
		thePlayer.CrossFade("PrizesNewPrize",0.3f);
		// PlayQueued uses its default queue mode, so the dance starts only after the other playing
		// animations have stopped.
		thePlayer.PlayQueued("Dance2");
		sequencePosition++;
	}

	/// <summary>
	/// Does not advance after a single call. Each call handles at most one cube, and the step moves
	/// on only once the cursor has passed the last cube. For example, take three cubes that are
	/// unlocked, locked and unlocked, with 0.0167 s frames. On call 1, the timer is -0.0167, so
	/// cube 0 spins and the timer becomes 0.02. On call 2, the timer is 0.0033, so nothing happens.
	/// On call 3, the timer is -0.0133, so locked cube 1 is skipped. On call 4, the timer is -0.03,
	/// so cube 2 spins, the cursor reaches 3 and the step advances.
	/// </summary>
	void SpinThumbnails(){
		// The elapsed frame time is subtracted, so the pacing follows real time rather than the
		// frame rate.
		thumbnailTimer -= Time.deltaTime;
		
		// Once the timer is negative it stays negative across consecutive locked cubes, so those
		// are skipped one per call with no extra wait.
		if(thumbnailTimer <= 0){

			// Only unlocked cubes spin and restart the delay.
			if(prizesControl.prizeCubes[thumbnailPosition].isUnlocked){
				thumbnailTimer = thumbnailDelay;
				prizesControl.prizeCubes[thumbnailPosition].SpinMeOn();
			}

			// The cursor moves whether or not the cube was spun, so every cube is visited exactly
			// once.
			thumbnailPosition++;
			// The equality check relies on the cursor growing by one each time, starting from 0
			// after BeginSequence. Once the step advances, this method is no longer the current
			// step, so the cursor is not incremented past the array.
			if(thumbnailPosition == prizesControl.prizeCubes.Length){
				sequencePosition++;
			}
		}
	}

	/// <summary>
	/// Runs only after every cube has been visited by SpinThumbnails.
	/// </summary>
	void ActivateGlow(){
		prizesControl.ActivateGlow();
		sequencePosition++;
	}

	string GetIntroSpeech(){
		// PlayerPrefs.GetInt returns 0 when the key is missing, so a new install takes this
		// branch. Setting the key to 1 means the welcome text is returned at most once per stored
		// preference.
		if(PlayerPrefs.GetInt("FirstPrize") == 0){
			PlayerPrefs.SetInt("FirstPrize",1);
			return "WELCOME TO THE PRIZE BOARD!\nLET'S SEE WHAT YOU'VE WON!";
		} else {
			// The array is rebuilt on each call. Only the returned string is kept.
			string[] introSpeeches = new string[]{
				"YOU'VE WON A NEW PRIZE!",
				"IT'S NEW PRIZE TIME!",
				"LET'S SEE WHAT YOU'VE WON!",
				"NEW PRIZE!!",
				"HERE WE GO, IT'S NEW PRIZE TIME!"
			};
			// Random.Range with int bounds excludes the upper bound, so the index is 0 to 4 and
			// covers all five lines.
			return introSpeeches[Random.Range(0,introSpeeches.Length)];
		}
	}

	/// <summary>
	/// Fills a fresh four-entry array for the prize at the end of newPrizeList. An index with no
	/// matching block leaves all four entries null, and the speech steps then pass null to the
	/// bubbles.
	/// </summary>
	void GetPrizeSpeech(){
		// A new array is made on each call, so no lines from a previous prize survive into this
		// one.
		newPrizeSpeech = new string[4];
		// This is the same expression RevealPrize uses, so the two steps agree on which prize is
		// shown.
		whichPrize = (int)levelList.newPrizeList[levelList.newPrizeList.Count - 1];

		//start prize 1 - steak knives : Royal Sheltan
		if(whichPrize == 0){
			newPrizeSpeech[0] = "IT'S THESE FABULOUS STEAK KNIVES!";
			newPrizeSpeech[1] = "You could saw the hind leg off a\nfrozen piglet with these amazing\nstainless steel knives!";
			newPrizeSpeech[2] = "Yours today courtesy of \nRoyal Shiltan... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "SWEET!";
		}
		//end prize 1

		//start prize 2 - mug : Max's Mugs
		if(whichPrize == 1){
			// Lines inside the strings are split with \n, so the breaks shown in the bubble are
			// fixed by these literals.
			newPrizeSpeech[0] = "IT'S THE MAN IN A MAZE MUG!";
			newPrizeSpeech[1] = "The blood red of this fabulous mug\nwill always remind you of the fun\nyou had in the maze!!";
			newPrizeSpeech[2] = "Yours today thanks to Max's \nNovelty Mugs... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "YES!";
		}
		//end prize 2

		//start prize 3 - blu-ray : ITBC
		if(whichPrize == 2){
			newPrizeSpeech[0] = "IT'S THE LIFE OF PUFFINS ON BLU-RAY!";
			newPrizeSpeech[1] = "Journey with Peter Myerson across the\nglobe as he searches for one of nature's\nmost revered creatures, the Puffin.";
			newPrizeSpeech[2] = "Yours today from the ITBC\n...and MAN IN A MAZE!";
			newPrizeSpeech[3] = "I love PUFFINS!!";
		}
		//end  prize 3 - blu-ray 

		//start prize 4 - boardgame : Man in a Maze
		if(whichPrize == 3){
			newPrizeSpeech[0] = "IT'S THE MAN IN MAZE BOARDGAME!";
			newPrizeSpeech[1] = "Relive the thrills of Man in a Maze at \nhome with this faithful boardgame \nrecreation!";
			newPrizeSpeech[2] = "It's a gift to you today from us\n... AT MAN IN A MAZE!";
			newPrizeSpeech[3] = "FUN!";
		}
		//end prize 4

		//start prize 5 - cuckoo clock : Aufenhau Clocks
		if(whichPrize == 4){
			newPrizeSpeech[0] = "IT'S A CUCKOO CLOCK!";
			newPrizeSpeech[1] = "The soothing sound of a cuckoo will ring\n out every half hour with this authentic \nGerman cuckoo clock!";
			newPrizeSpeech[2] = "It's from Aufenhou Clocks\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Cuckoo clocks ROCK!";
		}
		//end 5

		//start 6 - blu-ray player : Sonpanac
		if(whichPrize == 5){
			newPrizeSpeech[0] = "IT'S A BLU-RAY PLAYER!";
			newPrizeSpeech[1] = "Never watch another second of low \ndefinition video with this fully \nfeatured Blu-ray player!";
			newPrizeSpeech[2] = "It's courtesy of Sonpanac\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "AWESOME!";
		}
		//end 6

		//start 7 - pogo stick : TinyToyHut
		if(whichPrize == 6){
			// Every block follows the same layout: the headline, the description, a thank-you
			// line, then the player's reply in entry 3.
			newPrizeSpeech[0] = "IT'S A POGO STICK!";
			newPrizeSpeech[1] = "At the apex of each bounce on this \nPogoStick you will truly know \nthe mind of the universe.";
			newPrizeSpeech[2] = "It's courtesy of TinyToyHut\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "BOINK BOINK!";
		}
		//end 7

		//start 8 - persian rug : Persia
		if(whichPrize == 7){
			newPrizeSpeech[0] = "IT'S AN AUTHENTIC PERSIAN RUG!";
			newPrizeSpeech[1] = "Now you can be like Prince Husain, the\n eldest son of Sultan of the Indies!";
			newPrizeSpeech[2] = "And it's thanks to Persia\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "THANKS PERSIA!";
		}
		//end 8

		//start 9 - digital picture frame : ViewPanaSync
		if(whichPrize == 8){
			newPrizeSpeech[0] = "IT'S A DIGITAL PICTURE FRAME!";
			newPrizeSpeech[1] = "Why settle for one picture on your desk \nwhen you could have megabytes of them?";
			newPrizeSpeech[2] = "This fantastic digital picture frame \nis thanks to ViewPanaSync\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "I'll put it on my desk!";
		}
		//end 9

		//start 10 - muffin world : Muffin World
		if(whichPrize == 9){
			newPrizeSpeech[0] = "IT'S A MUFFIN HAMPER \nFROM MUFFIN WORLD!";
			newPrizeSpeech[1] = "Muffin World would like to invite all Man \nin a Maze viewers to come to a local store \nto experience a world of muffins.";
			newPrizeSpeech[2] = "Thanks to Muffin World\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "I LOVE TO EAT MUFFINS!!";
		}
		//end 10

		//start 11 - ebook reader : Sahara Books
		if(whichPrize == 10){
			newPrizeSpeech[0] = "IT'S AN eBOOK READER!";
			newPrizeSpeech[1] = "Time to get with the 21st Century \nwith this fantastic eBook reader!";
			newPrizeSpeech[2] = "It's from Sahara Books\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "EBOOKS!";
		}
		//end 11

		//start 12 - vase : Lanstan Design
		if(whichPrize == 11){
			newPrizeSpeech[0] = "IT'S A TASTEFUL VASE!";
			newPrizeSpeech[1] = "This handsome vase is sure to be\nthe focus of any room!";
			newPrizeSpeech[2] = "It's from Lanstan Design\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Delightful!";
		}
		//end 12

		//start 13 - mobility scooter : Crazylegs Pro
		if(whichPrize == 12){
			newPrizeSpeech[0] = "IT'S A TOTALLY RAD SCOOTER!";
			newPrizeSpeech[1] = "This totally gnarly scooter is going \nto shred down at your local halfpipe! \nIt comes with special protective pants!";
			newPrizeSpeech[2] = "It's thanks to CrazyLegs Pro\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "OFF THE HOOK!";
		}
		//end 13

		//start 14 - chocolates : Velvet Brown
		if(whichPrize == 13){
			newPrizeSpeech[0] = "DELICIOUS CHOCOLATES!";
			newPrizeSpeech[1] = "They say each piece of the \n'Silken Collection' has a \ntouch of magic inside!";
			newPrizeSpeech[2] = "It's thanks to Velvet Brown\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "I LOVE CHOCOLATE!";
		}
		//end 14

		//start 15 - snorkel : Deep Blue Gear
		if(whichPrize == 14){
			newPrizeSpeech[0] = "A SNORKEL SET!";
			newPrizeSpeech[1] = "No need to tilt your head to take \na breath with this handy snorkel!";
			newPrizeSpeech[2] = "Thanks to Deep Blue Gear\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "FISHES HERE I COME!";
		}
		//end 15

		//start 16 - game system : Digital Panther
		if(whichPrize == 15){
			newPrizeSpeech[0] = "A PORTABLE GAME SYSTEM!";
			newPrizeSpeech[1] = "This state of the art portable game system \ncomes preloaded with video games!";
			newPrizeSpeech[2] = "With thanks to Digital Panther\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "My brother will love this!";
		}
		//end 16

		//start 17 - popcorn maker : MoonShadow Homewares
		if(whichPrize == 16){
			newPrizeSpeech[0] = "A POPCORN MAKER!";
			newPrizeSpeech[1] = "Avoid the risk of deadly oil fires \nwith this popcorn maker!";
			newPrizeSpeech[2] = "With thanks to MoonShadow \nHomewares... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "YUM!";
		}
		//end 17

		//start 18 - mp3 player : JayJuniper
		if(whichPrize == 17){
			newPrizeSpeech[0] = "A PORTABLE MUSIC PLAYER!";
			newPrizeSpeech[1] = "This smart mp3 player lets you take your \ntunes with you! Watch out for buses!";
			newPrizeSpeech[2] = "With thanks to JayJuniper\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "SWEETNESS!";
		}
		//end 18

		//start 19 - wallet : Greg Peterson
		if(whichPrize == 18){
			newPrizeSpeech[0] = "A LEATHER WALLET!";
			newPrizeSpeech[1] = "This sophisticated leather wallet \nstill has that sumptuous new \nleather smell!";
			newPrizeSpeech[2] = "Yours today courtesy of Greg \nPeterson... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "CLASSY!";
		}
		//end 19

		//start 20 - office chair : CubicleWorks
		if(whichPrize == 19){
			newPrizeSpeech[0] = "A NEW OFFICE CHAIR!";
			newPrizeSpeech[1] = "This adjustable office chair is perfect\nfor sitting at a desk!";
			newPrizeSpeech[2] = "With thanks to CubicleWorks\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Slouching is for CHUMPS!";
		}
		//end 20

		//start 21 - telescope : Optics Emporium
		if(whichPrize == 20){
			newPrizeSpeech[0] = "A POWERFUL TELESCOPE!";
			newPrizeSpeech[1] = "Galileo would have an aneurysm \nif he saw this fine telescope!";
			newPrizeSpeech[2] = "With thanks to Optics Emporium\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "HELIOCENTRIC!";
		}
		//end 21

		//start 22 - indoor plant : Two Ferns
		if(whichPrize == 21){
			newPrizeSpeech[0] = "AN INDOOR PLANT!";
			newPrizeSpeech[1] = "Add a touch of tropical rainforest to \nyour home with this indoor plant!";
			newPrizeSpeech[2] = "With thanks to Two Ferns\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "I promise I won't let it die!";
		}
		//end 22

		//start 23 - trampoline : Dentaltrauma
		if(whichPrize == 22){
			newPrizeSpeech[0] = "A TRAMPOLINE!";
			newPrizeSpeech[1] = "Fun for every member of the \nfamily, this trampoline is safe!";
			newPrizeSpeech[2] = "With thanks to Dentaltrauma\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "It sure does look safe!";
		}
		//end 23

		//start 24 - stero system : SonicBoom
		if(whichPrize == 23){
			newPrizeSpeech[0] = "A STEREO SYSTEM!";
			newPrizeSpeech[1] = "This modern stereo system supports mp3, \n3gp, AIFF, aac, ALAC, ogg, wav, \nflac, TTA, raw, ra, rm and vox!!";
			newPrizeSpeech[2] = "With thanks to SonicBoom\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "I don't know what any of that was... \nbut it sounds SWEET!";
		}
		//end 24

		//start 25 - computer : BOAW Systems
		if(whichPrize == 24){
			newPrizeSpeech[0] = "A NEW COMPUTER!";
			newPrizeSpeech[1] = "With this powerful desktop computer you\ncan surf the internet and send emails!!";
			newPrizeSpeech[2] = "With thanks to BOAW Systems\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Finally!!";
		}
		//end 25

		//start 26 - fountain pen : Rombid Jewelers
		if(whichPrize == 25){
			newPrizeSpeech[0] = "A FOUNTAIN PEN!";
			newPrizeSpeech[1] = "Sign stuff like a boss with this beautiful\nfountain pen!";
			newPrizeSpeech[2] = "With thanks to Rombid Jewelers\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Ooooh, NICE!";
		}
		//end 26

		//start 27 - handbag : LaOEUF
		if(whichPrize == 26){
			newPrizeSpeech[0] = "A LaOEUF HANDBAG!";
			newPrizeSpeech[1] = "What's-her-face from Sex in the City \nwould love this! And so will you!";
			newPrizeSpeech[2] = "With thanks to LaOEUF\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Mum WILL LOVE IT!";
		}
		//end 27 - handbag

		//start 28 - slot car racing set : SlotSlot Racing
		if(whichPrize == 27){
			newPrizeSpeech[0] = "A SLOT-CAR RACING SET!";
			newPrizeSpeech[1] = "Press a button to make the cars go\nfaster or release it to make them go\n slower! You've never had so much\nfun in your living room!";
			newPrizeSpeech[2] = "It's from SlotSlot Racing\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "FUN!!";
		}
		// end 28 - slot car racing set

		//start 29 - tennis racquets : Rebound Deuce
		if(whichPrize == 28){
			newPrizeSpeech[0] = "IT'S TENNIS RACQUETS!";
			newPrizeSpeech[1] = "Get fit and have fun with these modern\ntennis racquets! We'll even throw in\nsome balls!";
			newPrizeSpeech[2] = "It's from Rebound Deuce\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "ACE!";
		}
		//end 29 - tennis racquets

		//start 30 - sunglasses
		if(whichPrize == 29){
			newPrizeSpeech[0] = "A PAIR OF DESIGNER SUNGLASSES!";
			newPrizeSpeech[1] = "On your face or tucked down the \nfront of your shirt, these sunglasses\nsay winner!!";
			// Unlike most blocks, entry 2 here names no sponsor.
			newPrizeSpeech[2] = "They're designer!";
			newPrizeSpeech[3] = "YEAH!!";
		}
		//end 30 - sunglasses

		//start 31 - horse cheese : North Kalahalo	
		if(whichPrize == 30){
			newPrizeSpeech[0] = "A WHEEL OF CHEESE!";
			newPrizeSpeech[1] = "A traditional cheese of the\npeople of North Kalahalo, \nit's made from horse milk!";
			newPrizeSpeech[2] = "It's from Greyer Smallgoods\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "HORSE CHEESE!";
		}
		//end 31 - horse cheese

		//start 32 - cookware : StainSilk
		if(whichPrize == 31){
			newPrizeSpeech[0] = "IT'S NEW COOKWARE!";
			newPrizeSpeech[1] = "You could burn a steak into a \nblackened lump on the nano \nsurface of this cookware and \nit would still slide off like silk.";
			newPrizeSpeech[2] = "It's from StainSilk\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Totally KILLER!!";
		}
		// end 32 - cookware

		//start 33 - pillows : Dainty Day Dream
		if(whichPrize == 32){
			newPrizeSpeech[0] = "A NEW BEDSET!";
			newPrizeSpeech[1] = "Each feather in these silk \npillows was hand-plucked \nfrom the hind quarters of \nan albino goose!";
			newPrizeSpeech[2] = "It's from Dainty Day Dream\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "DOWNY!";
		}
		// end 33 - pillows

		//start 34 - tent : West Peak Face
		if(whichPrize == 33){
			newPrizeSpeech[0] = "A TWO MAN TENT!";
			newPrizeSpeech[1] = "Now if you ever wanted to go\ncamping, you'd have a tent!";
			newPrizeSpeech[2] = "It's from West Peak Face\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Yay, CAMPING!";
		}
		// end 34 - tent

		//start 35 - toys : Faradal Crafts
		if(whichPrize == 34){
			newPrizeSpeech[0] = "A COLLECTION OF ADORABLE\nCHILDREN'S TOYS!";
			newPrizeSpeech[1] = "These hand-crafted toys will\nmelt the heart of any tiny-tot\nin your life!";
			newPrizeSpeech[2] = "They're from Faradal Crafts\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "So CUTE!";
		}
		//end 35 - toys

		//start 36 - digital camera : Slavlob
		if(whichPrize == 35){
			newPrizeSpeech[0] = "A POWERFUL DIGITAL CAMERA!";
			newPrizeSpeech[1] = "This digital camera has so many megapixels,\nyou could print an image at 150 dpi that\nwould cover the eastern seaboard!";
			newPrizeSpeech[2] = "And that's thanks to Slavlob\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "That's a lot of megapixels!";
		}
		//end 36 - digital camera

		//start 37 - toaster : Diphan Electrics
		if(whichPrize == 36){
			newPrizeSpeech[0] = "A NEW TOASTER!";
			newPrizeSpeech[1] = "This advanced toaster periodically checks \nthe internet for new toasting algorithms!";
			newPrizeSpeech[2] = "It's for you today from Diphan Electrics\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "TOAST IS THE KING OF FOOD!!";
		}
		//end 37 - toaster

		//start 38 - bike : Radcoy Bikes
		if(whichPrize == 37){
			newPrizeSpeech[0] = "IT'S A NEW BIKE!";
			newPrizeSpeech[1] = "This fantastic new bike utilizes a \nbreak-through technology that makes \ngoing up hills easier: Gears!";
			newPrizeSpeech[2] = "It's from Radcoy Bikes\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "What will they think of next?!";
		}
		//end 38 - bike

		//start 39 - filing cabinet : PaperLogic
		if(whichPrize == 38){
			newPrizeSpeech[0] = "IT'S A FILING CABINET!";
			newPrizeSpeech[1] = "When you arrived here today,\nI bet you never thought you'd \nbe walking out of here with a\nfiling cabinet this nice!";
			newPrizeSpeech[2] = "It's from PaperLogic\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "RIGHT ON!!";
		}
		//end 39 - filing cabinet

		//start 40 - food processor : Sensei Food Goods
		if(whichPrize == 39){
			newPrizeSpeech[0] = "A NEW FOOD PROCESSOR!";
			newPrizeSpeech[1] = "This food processor was a guest \npresenter on the second season\nof Super Chef!";
			newPrizeSpeech[2] = "With thanks to Sensei Food Goods\n... and MAN IN A MAZE!";
			// The player's reply can also span lines; this one uses \n like the host lines do.
			newPrizeSpeech[3] = "I saw that episode! \nIT MADE WAFFLES!";
		}
		//end 40 - food processor

		//start 41 - golf clubs : Coiled Python
		if(whichPrize == 40){
			newPrizeSpeech[0] = "A NEW SET OF GOLF CLUBS!";
			newPrizeSpeech[1] = "These carbon-nano-tube golf clubs will \nadd at least 2 meters to your drive!";
			newPrizeSpeech[2] = "With a big thanks to Coiled Python\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "This will make golf even easier!";
		}
		//end 41 - golf clubs

		//start 42 - massage chair : Tricksy Robotics
		if(whichPrize == 41){
			newPrizeSpeech[0] = "IT'S A MASSAGE CHAIR!";
			newPrizeSpeech[1] = "The massage fingers in this chair are so clever \nthey could solve a jigsaw puzzle!";
			newPrizeSpeech[2] = "It's from Tricksy Robotics\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "MASSAGE CHAIR!!";
		}
		//end 42 - massage chair

		//start 43 - dining table : Out-In Designs
		if(whichPrize == 42){
			newPrizeSpeech[0] = "AN OUTDOOR DINING TABLE!";
			newPrizeSpeech[1] = "These are surprisingly expensive\nso don't feel ripped off!";
			newPrizeSpeech[2] = "It's from Out-In Designs\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "FLIPPING OUT!!";
		}
		//end 43 - dining table

		//start 44 - skincare : Bovinlay
		if(whichPrize == 43){
			newPrizeSpeech[0] = "SKINCARE PRODUCTS \nFROM BOVINLAY!";
			newPrizeSpeech[1] = "Utilising the breakthrough power of \nrybohibergels and DNA seeking philanoids, \nthese skin care products are a major \nbreakthough in dermalopolgy!";
			newPrizeSpeech[2] = "With thanks to the researchers at Bovinlay\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "SCIENCE!";
		}
		//end 44 - skincare

		//start 45 - tickets : TicketToken
		if(whichPrize == 44){
			newPrizeSpeech[0] = "IT'S CONCERT TICKETS!";
			newPrizeSpeech[1] = "These tickets get you front row seats\nto any TicketToken show this year!";
			newPrizeSpeech[2] = "Thanks to TicketTokens\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "I'll definitely use these, for sure!";
		}
		//end 45 - tickets

		//start 46 - dishwasher : Dishbling Technology
		if(whichPrize == 45){
			newPrizeSpeech[0] = "A NEW DISHWASHER!";
			newPrizeSpeech[1] = "You could pour a bucket of feculent waste \nstraight into the filter of this dishwasher \nand your fine china would still come out \nsmelling like a spring day!";
			newPrizeSpeech[2] = "It's from Dishbling Technology\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "DISHWASHER FRESH!";
		}
		//end 46 - dishwasher

		//start 47 - fridge : Interior Igloo
		if(whichPrize == 46){
			newPrizeSpeech[0] = "A HUGE FRIDGE!";
			newPrizeSpeech[1] = "Store enough cold food to host an\nembassy ball or small film festival!";
			newPrizeSpeech[2] = "Thanks to Interior Igloo\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "That is a REALLY big fridge!";
		}
		//end 47 - fridge

		//start 48 - tv : IPD Inc
		if(whichPrize == 47){
			newPrizeSpeech[0] = "IT'S A NEW TV!";
			newPrizeSpeech[1] = "Never miss out on another episode\nof Man in a Maze with this clever\nTV that learns what you like!";
			newPrizeSpeech[2] = "Big thanks to IPD Inc\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "I love MAN IN A MAZE!";
		}
		//end 48 - tv

		//start 49 - pool : SplishySplish
		if(whichPrize == 48){
			newPrizeSpeech[0] = "AN ABOVE GROUND POOL!";
			newPrizeSpeech[1] = "Summer is almost here and you'll\nbe loving it with your new pool! It \ncombines the fun of swimming with\nthe convenience of above ground!";
			newPrizeSpeech[2] = "It's from SplishySplish\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "KICK BUTT!";
		}
		//end 49 - pool

		//start 50 - washer/dryer : Santapalmo
		if(whichPrize == 49){
			newPrizeSpeech[0] = "A NEW WASHER-DRYER!";
			newPrizeSpeech[1] = "You could soak fine linen in pure \nfilth and this washer-dryer combo \nwould clean it good as new and \ndry it fluffy soft!";
			newPrizeSpeech[2] = "It's from Santapalmo\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Two for one!!";
		}
		//end 50 - washer/dryer

		//start 51 - mower : Jay Johnpers
		if(whichPrize == 50){
			newPrizeSpeech[0] = "A RIDE-ON LAWNMOWER!";
			newPrizeSpeech[1] = "This makes doing chores around\nthe house fun! Fun!";
			newPrizeSpeech[2] = "You can thank JayJohnpers\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "Now I'll mow the lawn all the time!";
		}
		//end 51 - mower

		//start 52 - caravan : Japcap
		if(whichPrize == 51){
			// Indexes from about here up to 59 are the larger prizes. Appending a new prize means
			// adding a block with the next unused index and filling all four entries.
			newPrizeSpeech[0] = "A NEW CARAVAN!";
			newPrizeSpeech[1] = "Get into the great outdoors \nwith the convenience of an \nextremely small home in \nthis retro styled caravan!";
			newPrizeSpeech[2] = "It's from Japcap\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "WOW!!!!";
		}
		//end 52 - caravan

		//start 53 - pool table : Ball Stick Triangle
		if(whichPrize == 52){
			newPrizeSpeech[0] = "A POOL TABLE!";
			newPrizeSpeech[1] = "This stylish pool table can go\nstraight to the pool room!";
			newPrizeSpeech[2] = "It's from Ball Stick Triangle \n... and from MAN IN A MAZE!";
			newPrizeSpeech[3] = "I LOVE PLAYING POOL!!";
		}
		//end 53 - pool table

		//start 54 - jetski : Ocean Fun Emporium
		if(whichPrize == 53){
			newPrizeSpeech[0] = "IT'S A JETSKI!";
			newPrizeSpeech[1] = "Be the envy of everyone on\nthe beach as you race back \nand forth on your new JetSki!";
			newPrizeSpeech[2] = "It's thanks to our friends at\nOcean Fun Emporium\n... and from MAN IN A MAZE!";
			newPrizeSpeech[3] = "SO AWESOME!";
		}
		//end 54 - jetski

		//start 55 - dining table : Craig Winplom Furniture
		if(whichPrize == 54){
			newPrizeSpeech[0] = "A NEW DINING TABLE!";
			newPrizeSpeech[1] = "Made from finest oak, this thing\nweighs an absolute ton!";
			newPrizeSpeech[2] = "It's from Craig Winplom Furniture\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "TOO GOOD TO USE!";
		}
		//end 55 - dining table

		//start 56 - sofa : Victor Fine Leather
		if(whichPrize == 55){
			newPrizeSpeech[0] = "A NEW SOFA SET!";
			newPrizeSpeech[1] = "This luxury leather sofa can\nbe customised with a variety \nof fun prints like leopard, \ntiger and bumblebee!";
			newPrizeSpeech[2] = "It's from Victor Fine Leather\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "I choose BUMBLEBEE!";
		}
		//end 56 - sofa

		//start 57 - air travel : Tropical Airways
		if(whichPrize == 56){
			newPrizeSpeech[0] = "YOU'RE JETTING OFF ON\nA TROPICAL HOLIDAY!";
			newPrizeSpeech[1] = "Spend 5 incredible nights in a\nluxury resort on the beach\nsun-bathing and drinking!";
			newPrizeSpeech[2] = "Thanks to Tropical Airways\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "THIS IS SO SWEET!";
		}
		//end 57 - air travel

		//start 58 - boat : Nautical Ned's
		if(whichPrize == 57){
			newPrizeSpeech[0] = "IT'S THIS INCREDIBLE BOAT!!";
			newPrizeSpeech[1] = "Now you can be gone-fishing\nwith this zippy boat from Nautical\nNed! It features all the mod cons\nlike Sat Nav and depth radar!";
			newPrizeSpeech[2] = "It's yours today thanks to Nautical Ned\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "THIS IS THE GREATEST!!";
		}
		//end 58 - boat

		//start 59 - car : Desta
		if(whichPrize == 58){
			newPrizeSpeech[0] = "YOUR BRAND NEW CAR!!";
			newPrizeSpeech[1] = "The stylish Desta Haul combines \nGerman engineering and Swiss\ndesign into a powerful yet\neconomic package.";
			newPrizeSpeech[2] = "It's from Desta\n... and MAN IN A MAZE!";
			newPrizeSpeech[3] = "ZOOM!!";
		}
		//end 59 - car

		//start 60 - cash
		if(whichPrize == 59){
			// Index 59 is the highest handled. Any index of 60 or more falls through every block
			// and leaves the array entries null.
			newPrizeSpeech[0] = "YOU'VE WON THE \nCASH JACKPOT!!";
			newPrizeSpeech[1] = "Congratulations, you've \nwon the Cash! It might \nlook like a lot, but it's\nactually all one \ndollar bills!";
			newPrizeSpeech[2] = "Good work and thanks for playing...\nMan in a Maze!";
			newPrizeSpeech[3] = "MONEY!";
		}
		//end 60
	}
}
