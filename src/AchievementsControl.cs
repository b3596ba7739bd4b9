using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementsControl : MonoBehaviour 
{
	private bool useGameCenter;
	private LevelList levelList;
	private bool loadedAchievements;
	private AchievementPointer[] achievementList;
	private SocialControl socialControl;
	
	void Awake()
	{
		// The order here does not matter, because lookups always match on achievementType. Each
		// type must appear once, so that a flag lands on a single entry.
		WhichAchievement[] achTypes = {	WhichAchievement.Hedge, WhichAchievement.Medieval, WhichAchievement.Urban,
			WhichAchievement.Tech, WhichAchievement.Frenzy, WhichAchievement.ParTime, WhichAchievement.Upgrades,
				WhichAchievement.Prizes };
		
		//create our AchievementPointers as a proxy between facebook, game center, and our
		//level data 
		achievementList = new AchievementPointer[achTypes.Length];
		
		for (int i=0; i < achievementList.Length; i++)
		{
			achievementList[i] = new AchievementPointer(achTypes[i]);
		}
		
		//keep this object persistent, and allow it time to
		//gel, online before the first Awake calls
		DontDestroyOnLoad(this);
		
		// When Game Center is unavailable, useGameCenter stays false and RegisterAchievement does
		// nothing at all.
		if (GameCenterBinding.isGameCenterAvailable())
		{
			GameCenterBinding.showCompletionBannerForAchievements();
			GameCenterBinding.achievementsLoaded += AchievementsLoaded;
			GameCenterBinding.authenticateLocalPlayer();  //This method will call the methods below
			useGameCenter=true;
			print("Using GameCenter");
		}
	}
	
	
	void Start()
	{
		// The first time we run, there may not yet be a SocialControl
		GameObject socialGO = GameObject.Find("SocialControl");
		if (!socialGO) 
		{
			socialGO = Instantiate(Resources.Load("SocialControl")) as GameObject;
			socialGO.name = "SocialControl";
		}
		
		socialControl = socialGO.GetComponent<SocialControl>();
		
		//check to see if we have already logged achievements on facebook
		//so we don't log them again
		socialControl.GetFacebookAchivementsLogged(this);
	}
	
	internal void CheckUpgradeAchievements()
	{
		print ("Checking Upgrade Achievement");
		bool isComplete = true;

		int freeze = PlayerPrefs.GetInt("UpgradeFreeze");
		int mines = PlayerPrefs.GetInt("UpgradeMines");
		int scrambler = PlayerPrefs.GetInt("UpgradeScrambler");
		int returns = PlayerPrefs.GetInt("UpgradeReturns");
		int bounce = PlayerPrefs.GetInt ("UpgradeBounce");

		// The required counts differ for each upgrade (freeze 4, mines 3, scrambler 4, returns 10,
		// bounce 1). Each must match exactly, so a count above the target also fails.
		if(freeze!=4)
		{
			isComplete=false;
		}
		
		if(mines !=3)
		{
			isComplete=false;
		}
		
		if(scrambler!=4)
		{
			isComplete=false;
		}
		
		if(returns!=10)
		{
			isComplete=false;
		}
		
		if(bounce!=1)
		{
			isComplete=false;
		}

		// These three are one-off upgrades. Any nonzero value counts as bought.
		if(PlayerPrefs.GetInt("UpgradeFreezeTime")==0)
		{
			isComplete=false;
		}
		
		if(PlayerPrefs.GetInt("UpgradeCloakTime")==0)
		{
			isComplete=false;
		}		
		
		if(PlayerPrefs.GetInt("UpgradeMinesScoop")==0)
		{
			isComplete=false;
		}
		
		
		
		if(isComplete)
		{
			print ("Completed All upgrades");
			RegisterAchievement(WhichAchievement.Upgrades);
		}
	}
	
	//we have to do this to synchranize the tables
	internal void FlagFacebookAchievement(string achievementURL)
	{
		//get the type from the url
		WhichAchievement type = GetFacebookAchievementType(achievementURL);
		
		//set our achievementPointers array to know that this achievement is complete on fb
		for (int i=0; i < achievementList.Length; i++)
		{
			if(achievementList[i].achievementType==type)
			{
				achievementList[i].facebookComplete = true;
			}			
		}
	}
	
	internal void CheckAchievements()
	{
		print ("Checking achievements");
		//we dont call checkachievements when we are back on the menu
		//so that we make sure the achievements are all loaded, if we
		//haven't done this yet
		if(useGameCenter && !loadedAchievements)
		{
			GameCenterBinding.getAchievements();
		}		
		
		levelList = Camera.main.GetComponent<LevelList>();
		// Runs only in scenes where the main camera carries a LevelList. Otherwise the method
		// returns without checking, although the load request above has already been sent.
		if (!levelList)
		{
			return;
		}
		
		ArrayList levelListArray = levelList.levelList;
		if (levelListArray == null) 
		{
			print ("Returning with null levelllist");
			return;
		}
		if (levelListArray.Count == 0)
		{
			print ("Returning with 0 level count");
			return;
		}
		
		//assuming that all are complete until proven otherwise
		bool isHedgeComplete=true;
		bool isMedievalComplete=true;
		bool isUrbanComplete=true;
		bool isTechComplete=true;
		bool isfrenzyComplete=true;
		bool isTimeComplete=true;
		
		bool isPrizesComplete=false;
		// The value must be exactly 60 unlocked prizes. A count above 60 will not complete the
		// achievement.
		if(levelList.numPrizesUnlocked==60)
		{
			isPrizesComplete=true;
		}
		
		
		//now check each
		LevelObject level;
		for (int i=0; i < levelListArray.Count; i++)
		{
			level = levelListArray[i] as LevelObject;

			// Indices 0-8 (nine levels) count toward Hedge, 9-19 (eleven) toward Medieval, and
			// 20-29 and 30-39 (ten each) toward Urban and Tech. Moving a level in the list changes
			// which group it counts for.
			if(i<9)
			{
				if(!level.isComplete)
				{
					isHedgeComplete=false;
				}
			}
			else if(i>=9 && i < 20)
			{
				if(!level.isComplete)
				{
					isMedievalComplete=false;
				}
			}
			else if(i>=20 && i < 30 )
			{
				if(!level.isComplete)
				{
					isUrbanComplete=false;
				}
			}
			else if(i >=30 && i<40)
			{
				if(!level.isComplete)
				{
					isTechComplete=false;
				}
			}
		
			// Only levels in the first 40 whose hasFrenzy is not -1 count, so a level without a
			// frenzy round never blocks the Frenzy achievement.
			if(i<40 && level.hasFrenzy!=-1)
			{
				if(!level.frenzyComplete)
				{
					isfrenzyComplete=false;
				}
			}
			
			// A level that was never finished (bestTime -1) fails par time, and a time equal to
			// par still passes. Levels from index 40 on are ignored here.
			if(i<40)
			{
				if(level.bestTime != -1)
				{
					if(level.bestTime > level.parTime)
					{
						isTimeComplete=false;
					}
				}
				else
				{				
					isTimeComplete=false;
				}
			}
		}
		
		if(isHedgeComplete)
		{
			print ("Completed Hedge is true");
			RegisterAchievement(WhichAchievement.Hedge);
		}
		if(isMedievalComplete)
		{
			print ("Completed Medieval is true");
			RegisterAchievement(WhichAchievement.Medieval);
		}
		if(isUrbanComplete)
		{
			print ("Completed Urban is true");
			RegisterAchievement(WhichAchievement.Urban);
		}
		if(isTechComplete)
		{
			print ("Completed Tech is true");
			RegisterAchievement(WhichAchievement.Tech);
		}
		if(isfrenzyComplete)
		{
			print ("Completed Frenzy Achievement");
			RegisterAchievement(WhichAchievement.Frenzy);
		}
		if(isTimeComplete)
		{
			print ("Completed Time");
			RegisterAchievement(WhichAchievement.ParTime);
		}
		if(isPrizesComplete)
		{
			print ("Completed Prizes");
			RegisterAchievement(WhichAchievement.Prizes);
		}		
		
	}
	

	
	/**************GAME CENTER************/
	internal void FlagGameCenterAchievement(string whichAchievement)
	{
		//turn the string into a WhichAchievement
		FlagGameCenterAchievement(GetGameCenterAchievementType(whichAchievement));
	}
	
	internal void FlagGameCenterAchievement(WhichAchievement whichAchievement)
	{		
		//set our achievementPointers array to know that this achievement is complete
		for (int i=0; i < achievementList.Length; i++)
		{
			if(achievementList[i].achievementType==whichAchievement)
			{
				achievementList[i].gameCenterComplete = true;
			}			
		}
	}
	
	internal void AchievementsLoaded(List<GameCenterAchievement> alist)
	{
		//go through this list, and mark the boolean as complete in our achievements list
		foreach( GameCenterAchievement ach in alist )
		{
			// Every type converts to a flag with the same value, so this chain behaves the same as
			// a single FlagGameCenterAchievement(which) call.
			WhichAchievement which = GetGameCenterAchievementType ( ach.identifier );
			
			if(which==WhichAchievement.Hedge)
			{
				FlagGameCenterAchievement(WhichAchievement.Hedge);
			}
			
			if(which==WhichAchievement.Medieval)
			{
				FlagGameCenterAchievement(WhichAchievement.Medieval);
			}

			if(which==WhichAchievement.Tech)
			{
				FlagGameCenterAchievement(WhichAchievement.Tech);
			}

			if(which==WhichAchievement.Urban)
			{
				FlagGameCenterAchievement(WhichAchievement.Urban);
			}
			
			if(which==WhichAchievement.Frenzy)
			{
				FlagGameCenterAchievement(WhichAchievement.Frenzy);
			}
			
			if(which==WhichAchievement.ParTime)
			{
				FlagGameCenterAchievement(WhichAchievement.ParTime);
			}
			
			if(which==WhichAchievement.Upgrades)
			{
				FlagGameCenterAchievement(WhichAchievement.Upgrades);
			}
		
			if(which==WhichAchievement.Prizes)
			{
				FlagGameCenterAchievement(WhichAchievement.Prizes);
			}						

		}
		
		// This is set only after every returned achievement has been flagged. Otherwise, a report
		// made in between could duplicate one that is already complete.
		loadedAchievements = true;
	}

	
	
	/**************GENEARL************/
	private void RegisterAchievement(WhichAchievement whichAchievement)
	{
		//currently we only register game center achievements, we don't
		//flag facebook until we resume 
		
		if(useGameCenter && loadedAchievements)
		{
			RegisterGameCenterAchievement(whichAchievement);
		}

	}
	
	/**************FACEDOOK***********/
	private void RegisterFaceBookAchievement(WhichAchievement whichAchievement)
	{
		//lets check to see if there's a socialControl around
		if(!socialControl)
		{
			return;
		}
		
		
		//check to see if this is an achievement we've already reported
		//if so, drop out and don't report it again
		for (int i=0; i < achievementList.Length; i++)
		{
			// The flag is set before reporting, so a second call for the same type returns early
			// even if ReportAchievement did not succeed.
			if(achievementList[i].achievementType==whichAchievement)
			{
				if(achievementList[i].facebookComplete)
				{
					//if it is complete, return
					return;
				}		
				//if it wasn't complete, set it
				achievementList[i].facebookComplete = true;
			}			
		}
		
		socialControl.ReportAchievement(GetFacebookAchievementType(whichAchievement));
		
	}
	
	/***********GAMECENTER***********/	
	private void RegisterGameCenterAchievement(WhichAchievement whichAchievement)
	{
		//before we report this achievement, make sure
		//our achievementPointers array doesn't already know that it is complete

		for (int i=0; i < achievementList.Length; i++)
		{
			if(achievementList[i].achievementType==whichAchievement)
			{
				//we only report the first time
				if(achievementList[i].gameCenterComplete)
				{
					return;
				}		
			}			
		}
		
		
			
		// Always reports 100 percent, and flags it so it is not sent again.
		GameCenterBinding.reportAchievement(GetGameCenterAchievementType(whichAchievement), 100f);
		FlagGameCenterAchievement(whichAchievement);

		

	}
	
	/********Delete all Achievements -- DEBUG********/
	internal void DeleteAllAchievements()
	{
		// This clears only the Game Center side. The local flags are left as they are until
		// ResetInternalData runs.
		GameCenterBinding.resetAchievements();
		print ("Manually delete facebook achievements with graph explorer");
	}
	
	/********TYPE CONVERSION HELPERS********/
	
	internal WhichAchievement GetFacebookAchievementType(string achievementURL)
	{
		//we need to call back to os facebook to see which achievements we logged,
		//before we do any SocialControl.ReportFacebookAchievement calls, so we don't
		//log an achievement more than once
		
		if(achievementURL == "http://www.gamestudio.example/facebook/maninamaze/achievement-medieval.php")
		{
			return WhichAchievement.Medieval;
		}
			
		if(achievementURL == "http://www.gamestudio.example/facebook/maninamaze/achievement-urban.php")
		{
			return WhichAchievement.Urban;
		}
			
		if(achievementURL == "http://www.gamestudio.example/facebook/maninamaze/achievement-tech.php")
		{
			return WhichAchievement.Tech;
		}
			
		if(achievementURL == "http://www.gamestudio.example/facebook/maninamaze/achievement-frenzy.php")
		{
			return WhichAchievement.Frenzy;
		}
		
		if(achievementURL == "http://www.gamestudio.example/facebook/maninamaze/achievement-time.php")
		{
			return WhichAchievement.ParTime;
		}
		
		if(achievementURL == "http://www.gamestudio.example/facebook/maninamaze/achievement-upgrades.php")
		{
			return WhichAchievement.Upgrades;
		}
		
		if(achievementURL == "http://www.gamestudio.example/facebook/maninamaze/achievement-prizes.php")
		{
			return WhichAchievement.Prizes;
		}
		
		// Any unrecognized URL, including the Hedge one, maps to Hedge. An unknown URL therefore
		// marks Hedge as already logged.
		return WhichAchievement.Hedge;
	}	
	
	
	internal string GetFacebookAchievementType(WhichAchievement whichAchievement)
	{
		if(whichAchievement == WhichAchievement.Prizes)
		{
			return "http://www.gamestudio.example/facebook/maninamaze/achievement-prizes.php";
		}
		
		if(whichAchievement == WhichAchievement.Medieval)
		{
			return "http://www.gamestudio.example/facebook/maninamaze/achievement-medieval.php";
		}
		
		if(whichAchievement == WhichAchievement.Urban)
		{
			return "http://www.gamestudio.example/facebook/maninamaze/achievement-urban.php";
		}
		
		if(whichAchievement == WhichAchievement.Tech)
		{
			return "http://www.gamestudio.example/facebook/maninamaze/achievement-tech.php";
		}	
		
		if(whichAchievement == WhichAchievement.ParTime)
		{
			return "http://www.gamestudio.example/facebook/maninamaze/achievement-time.php";
		}
		
		if(whichAchievement == WhichAchievement.Frenzy)
		{
			return "http://www.gamestudio.example/facebook/maninamaze/achievement-frenzy.php";
		}		
		
		if(whichAchievement == WhichAchievement.Upgrades)
		{
			return "http://www.gamestudio.example/facebook/maninamaze/achievement-upgrades.php";
		}
		
		return "http://www.gamestudio.example/facebook/maninamaze/achievement-hedge.php";
	}
	private WhichAchievement GetGameCenterAchievementType(string achievementName)
	{
		if(achievementName =="MIAMcompletedmedieval")
		{
			return WhichAchievement.Medieval;
		}
		
		if(achievementName =="MIAMcompletedurban")
		{
			return WhichAchievement.Urban;
		}
	
		if(achievementName =="MIAMcompletedtech")
		{
			return WhichAchievement.Tech;
		}

		if(achievementName =="MIAMpartimes")
		{
			return WhichAchievement.ParTime;
		}
		
		if(achievementName =="MIAMfrenzy")
		{
			return WhichAchievement.Frenzy;
		}
		
		if(achievementName =="MIAMupgrades")
		{
			return WhichAchievement.Upgrades;
		}
		
		if(achievementName =="MIAMprizes")
		{
			return WhichAchievement.Prizes;
		}
		
		// Any unrecognized identifier maps to Hedge, so an unknown achievement in the loaded list
		// flags Hedge as complete.
		return WhichAchievement.Hedge;
	}
	
	private string GetGameCenterAchievementType(WhichAchievement whichAchievement)
	{
		if(whichAchievement ==WhichAchievement.Medieval)
		{
			return "MIAMcompletedmedieval";
		}
		
		if(whichAchievement ==WhichAchievement.Urban)
		{
			return "MIAMcompletedurban";
		}
		
		if(whichAchievement == WhichAchievement.Tech)
		{
			return "MIAMcompletedtech";
		}
		
		if(whichAchievement ==WhichAchievement.Frenzy)
		{
			return "MIAMfrenzy";
		}
		
		if(whichAchievement ==WhichAchievement.ParTime)
		{
			return "MIAMpartimes";
		}
		
		if(whichAchievement ==WhichAchievement.Upgrades)
		{
			return "MIAMupgrades";
		}
		
		if(whichAchievement ==WhichAchievement.Prizes)
		{
			return "MIAMprizes";
		}
		
		return "MIAMcompletedhedge";
	}
	
	/*******HELPER********/
	internal void ResetInternalData()
	{
		WhichAchievement[] achTypes = {	WhichAchievement.Hedge, WhichAchievement.Medieval, WhichAchievement.Urban,
			WhichAchievement.Tech, WhichAchievement.Frenzy, WhichAchievement.ParTime, WhichAchievement.Upgrades,
				WhichAchievement.Prizes };
		
		//create our AchievementPointers as a proxy between facebook, game center, and our
		//level data 
		achievementList = new AchievementPointer[achTypes.Length];
		
		for (int i=0; i < achievementList.Length; i++)
		{
			achievementList[i] = new AchievementPointer(achTypes[i]);
		}
		
		// This forces a fresh getAchievements before anything is reported again, because all local
		// completion flags have just been cleared.
		loadedAchievements = false;
		
		if (GameCenterBinding.isGameCenterAvailable())
		{
			GameCenterBinding.authenticateLocalPlayer();
		}
	}

	
}
