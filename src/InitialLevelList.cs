using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the level table and a helper that writes save data as if every level, upgrade and prize
/// had been earned.
/// </summary>
public static class InitialLevelList 
{
	/// <summary>
	/// Wipes every PlayerPrefs key first. Only what CreatePrefs and the lines below write survives,
	/// including nothing unrelated to progress.
	/// </summary>
	public static void UnLockAll()
	{
		// This must run before CreatePrefs. Run after it, it would erase the defaults that
		// CreatePrefs just wrote.
		PlayerPrefs.DeleteAll();

		// Get a list of the actual levels in levelSelect and mark their data in PlayerPrefs
		ArrayList tempLevelList = CreateLevelList();
		// CreatePrefs runs before the per-level writes, so any value it writes for the same keys
		// is overwritten below.
		SetDefaultPrefs.CreatePrefs(tempLevelList);
			
		int tempTotalTokens = 0;
		// The count 45 covers Level0 to Level39 plus Bonus1 to Bonus5. TestLevel and TestLevel3
		// sit at index 45 and 46, so they are never touched. If a level is inserted ahead of the
		// bonus entries without raising 45, the last bonus drops out. If the list holds fewer than
		// 45 entries, the indexer throws.
		for( int i = 0; i < 45; i++ )
		{
			LevelObject tempLevel = (LevelObject)tempLevelList[i];
			
			if( tempLevel != null )
			{
				PlayerPrefs.SetInt(tempLevel.levelname+"_locked0", 0); //this way, launcher doesn't think you have to collect the prize to unlock the level
				PlayerPrefs.SetInt(tempLevel.levelname+"_locked", 0);
				PlayerPrefs.SetInt(tempLevel.levelname+"_complete", 1);
				// Bonus levels have 0 tokens, so they store 0 here.
				PlayerPrefs.SetInt(tempLevel.levelname+"_tokensCollected", tempLevel.numTokens);
				// With the current table this adds up to 268, because the five bonus levels add
				// nothing.
				tempTotalTokens+= tempLevel.numTokens; //add these tokens to the total

				// For example, Level0 has a par of 26 and stores 25, and a bonus level has a par
				// of 180 and stores 179.
				PlayerPrefs.SetInt(tempLevel.levelname+"_bestTime", tempLevel.parTime-1); //1 sec faster than par

				// This is written for every level in range, including those whose hasFrenzy is -1.
				PlayerPrefs.SetInt(tempLevel.levelname+"_frenzyUnlocked", 1);

				// The mask has the low numTokens bits set: 3 tokens gives 7, and 10 tokens gives
				// 1023. Zero tokens gives 0. The int only holds this for up to 31 tokens, because
				// bit 31 makes it negative and C# masks the shift count to 5 bits.
				int tempWhichTokens = 0;
				for(int counter = 0; counter < tempLevel.numTokens; counter++)
				{
					tempWhichTokens |= 1<<counter; //set one bit for each token
				}
				PlayerPrefs.SetInt(tempLevel.levelname+"_whichTokens", tempWhichTokens);
				
			}
		}

		// Upgrade values are stored as given: Bounce gets 1 and the other four get 2.
		PlayerPrefs.SetInt("UpgradeFreeze", 2);
		PlayerPrefs.SetInt("UpgradeMines", 2);
		PlayerPrefs.SetInt("UpgradeScrambler", 2);
		PlayerPrefs.SetInt("UpgradeReturns", 2);
		PlayerPrefs.SetInt("UpgradeBounce", 1);

		// This writes keys Prize0 through Prize59.
		for( int i = 0; i < 60; i++ )
		{
			PlayerPrefs.SetInt("Prize"+i, 1);
		}
		
		PlayerPrefs.SetInt("StartCutscene", 1); //for the first time for each user
		PlayerPrefs.SetInt("HasBall", 1);
		PlayerPrefs.SetInt("NumCoins", 500);
		// The total is the sum over the first 45 entries only, not over the whole list.
		PlayerPrefs.SetInt("TotalTokens", tempTotalTokens);
		// TokensSpent equals TotalTokens, so the difference between them is zero.
		PlayerPrefs.SetInt("TokensSpent", tempTotalTokens);
	}
	
	
	
	
	/// <summary>
	/// Builds a fresh list on every call: 40 regular levels, then 5 bonus levels, then 2 test
	/// levels, 47 entries in all. UnLockAll reads entries by position, so their order matters.
	/// </summary>
	public static ArrayList CreateLevelList()
	{
		ArrayList tempLevelList = new ArrayList();
		
		LevelObject tempLevel;
		// Only the 40 regular levels add this offset. Bonus and test par times are absolute.
		int tempParTimeOffset = 5; //all par times will be this many seconds higher
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level0";		//final name of the level scene
		// Level0 comes to 21 + 5 = 26 seconds.
		tempLevel.parTime = 21 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 3;	//number of tokens in the level
		// Despite its comment, hasFrenzy holds an int rather than a flag. Among the regular
		// levels, those set to -1 are exactly the ones given no frenzyInfo.
		tempLevel.hasFrenzy = 52;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 1";
		tempLevel.levelInfo[1] = "Welcome to The Maze!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		// Frenzy numbers in the captions do not follow level order. Level0 shows Frenzy 13 and
		// Level1 shows Frenzy 1.
		tempLevel.frenzyInfo[0] = "Frenzy 13";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level1";		//final name of the level scene
		// This comes to 37 + 5 = 42 seconds.
		tempLevel.parTime = 37 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 3;	//number of tokens in the level
		tempLevel.hasFrenzy = 20;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 2";
		tempLevel.levelInfo[1] = "Dronebots!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 1";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level2";		//final name of the level scene
		// This comes to 4 + 5 = 9 seconds.
		tempLevel.parTime = 4 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 4;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 3";
		tempLevel.levelInfo[1] = "The Ball!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level3";		//final name of the level scene
		tempLevel.parTime = 27 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 7;	//number of tokens in the level
		tempLevel.hasFrenzy = 24;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 4";
		tempLevel.levelInfo[1] = "Fight Back!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 2";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level4";		//final name of the level scene
		tempLevel.parTime = 43 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 5;	//number of tokens in the level
		tempLevel.hasFrenzy = 46;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 5";
		tempLevel.levelInfo[1] = "Seekerbots!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 11";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level5";		//final name of the level scene
		tempLevel.parTime = 51 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 5;	//number of tokens in the level
		tempLevel.hasFrenzy = 28;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 6";
		tempLevel.levelInfo[1] = "Sneaky Seekers!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 3";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level6";		//final name of the level scene
		tempLevel.parTime = 57 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 6;	//number of tokens in the level
		tempLevel.hasFrenzy = 42;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 7";
		tempLevel.levelInfo[1] = "Seek the Seekers!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 9";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level7";		//final name of the level scene
		tempLevel.parTime = 60 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 5;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 8";
		tempLevel.levelInfo[1] = "Run!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level8";		//final name of the level scene
		tempLevel.parTime = 46 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 5;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 9";
		tempLevel.levelInfo[1] = "The Doors!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level9";		//final name of the level scene
		tempLevel.parTime = 60 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 6;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 10";
		tempLevel.levelInfo[1] = "Ye Olde Maze!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level10";		//final name of the level scene
		tempLevel.parTime = 70 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 7;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 11";
		tempLevel.levelInfo[1] = "Deadly Electric Traps!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level11";		//final name of the level scene
		tempLevel.parTime = 60 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 6;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 12";
		tempLevel.levelInfo[1] = "Tread Carefully!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level12";		//final name of the level scene
		tempLevel.parTime = 55 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 6;	//number of tokens in the level
		tempLevel.hasFrenzy = 32;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 13";
		tempLevel.levelInfo[1] = "Fixed AttackBot!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 4";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level13";		//final name of the level scene
		tempLevel.parTime = 50 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 7;	//number of tokens in the level
		tempLevel.hasFrenzy = 34;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 14";
		tempLevel.levelInfo[1] = "AttackBot a Lot!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 5";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level14";		//final name of the level scene
		tempLevel.parTime = 46 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 4;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 15";
		tempLevel.levelInfo[1] = "Zap!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level15";		//final name of the level scene
		tempLevel.parTime = 35 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 7;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 16";
		tempLevel.levelInfo[1] = "Dash for Cash!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level16";		//final name of the level scene
		tempLevel.parTime = 51 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 6;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 17";
		tempLevel.levelInfo[1] = "Mobile AttackBots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level17";		//final name of the level scene
		tempLevel.parTime = 37 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 6;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 18";
		tempLevel.levelInfo[1] = "Hide and Seek!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level18";		//final name of the level scene
		tempLevel.parTime = 40 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 6;	//number of tokens in the level
		tempLevel.hasFrenzy = 38;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 19";
		tempLevel.levelInfo[1] = "Cat and Mouse!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 6";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level19";		//final name of the level scene
		tempLevel.parTime = 67 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 1;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 20";
		tempLevel.levelInfo[1] = "Boss!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level20";		//final name of the level scene
		tempLevel.parTime = 65 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 8;	//number of tokens in the level
		tempLevel.hasFrenzy = 40;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 21";
		tempLevel.levelInfo[1] = "Urban Jungle!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 7";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level21";		//final name of the level scene
		tempLevel.parTime = 65 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 7;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 22";
		tempLevel.levelInfo[1] = "Freakin' Lasers!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level22";		//final name of the level scene
		tempLevel.parTime = 58 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 7;	//number of tokens in the level
		tempLevel.hasFrenzy = 44;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 23";
		tempLevel.levelInfo[1] = "Laser Runner!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 8";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level23";		//final name of the level scene
		tempLevel.parTime = 25 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 7;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 24";
		tempLevel.levelInfo[1] = "Manholes!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level24";		//final name of the level scene
		tempLevel.parTime = 47 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 8;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 25";
		tempLevel.levelInfo[1] = "Split Level!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level25";		//final name of the level scene
		tempLevel.parTime = 47 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 6;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 26";
		tempLevel.levelInfo[1] = "Hide Underground!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level26";		//final name of the level scene
		tempLevel.parTime = 32 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 8;	//number of tokens in the level
		tempLevel.hasFrenzy = 48;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 27";
		tempLevel.levelInfo[1] = "DownTown!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 12";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level27";		//final name of the level scene
		tempLevel.parTime = 36 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 9;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 28";
		tempLevel.levelInfo[1] = "HunterBots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level28";		//final name of the level scene
		tempLevel.parTime = 31 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 9;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 29";
		tempLevel.levelInfo[1] = "Man Hunt!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level29";		//final name of the level scene
		tempLevel.parTime = 51 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 10;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 30";
		tempLevel.levelInfo[1] = "The Hunt!";
		tempLevelList.Add(tempLevel);

		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level30";		//final name of the level scene
		tempLevel.parTime = 46 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 8;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 31";
		tempLevel.levelInfo[1] = "Tech Maze!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level31";		//final name of the level scene
		tempLevel.parTime = 47 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 7;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 32";
		tempLevel.levelInfo[1] = "Plasma Attack Bots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level32";		//final name of the level scene
		tempLevel.parTime = 46 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 7;	//number of tokens in the level
		tempLevel.hasFrenzy = 44;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 33";
		tempLevel.levelInfo[1] = "Plasma Panic!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 10";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level33";		//final name of the level scene
		tempLevel.parTime = 54 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 8;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 34";
		tempLevel.levelInfo[1] = "Attack the Bot!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level34";		//final name of the level scene
		tempLevel.parTime = 45 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 8;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 35";
		tempLevel.levelInfo[1] = " Break on Through!";
		tempLevelList.Add(tempLevel);
	
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level35";		//final name of the level scene
		tempLevel.parTime = 70 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 10;	//number of tokens in the level
		tempLevel.hasFrenzy = 55;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 36";
		tempLevel.levelInfo[1] = " Bounce Bots!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 14";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
	
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level36";		//final name of the level scene
		tempLevel.parTime = 45 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 10;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 37";
		tempLevel.levelInfo[1] = " Boink Bonk!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level37";		//final name of the level scene
		tempLevel.parTime = 60 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 8;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 38";
		tempLevel.levelInfo[1] = " Let's Bounce!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level38";		//final name of the level scene
		tempLevel.parTime = 55 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 10;	//number of tokens in the level
		tempLevel.hasFrenzy = 57;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 39";
		tempLevel.levelInfo[1] = "Ping Pong Panic!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy 15";
		tempLevel.frenzyInfo[1] = "Destroy all Robots!";
		tempLevelList.Add(tempLevel);
		
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Level39";		//final name of the level scene
		// This comes to 155 + 5 = 160 seconds, the longest par among the regular levels.
		tempLevel.parTime = 155 + tempParTimeOffset;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 8;	//number of tokens in the level
		tempLevel.hasFrenzy = -1;  //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 40";
		tempLevel.levelInfo[1] = "Big Boss!";
		tempLevelList.Add(tempLevel);
		
		
		
		// Bonus levels have a fixed 180 second par and no tokens. Their levelInfo repeats the
		// Section 40 caption, and their own title goes in frenzyInfo even though hasFrenzy is -1.
		tempLevel = new LevelObject();
		tempLevel.levelname = "Bonus1";		//final name of the level scene
		tempLevel.parTime = 180;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 0;	//number of tokens in the level
		tempLevel.hasFrenzy = -1; //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 40";
		tempLevel.levelInfo[1] = "Big Boss!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Bonus 1";
		tempLevel.frenzyInfo[1] = "Rampage!";
		tempLevelList.Add(tempLevel);
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Bonus2";		//final name of the level scene
		tempLevel.parTime = 180;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 0;	//number of tokens in the level
		tempLevel.hasFrenzy = -1; //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 40";
		tempLevel.levelInfo[1] = "Big Boss!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Bonus 2";
		tempLevel.frenzyInfo[1] = "Rampage!";
		tempLevelList.Add(tempLevel);
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Bonus3";		//final name of the level scene
		tempLevel.parTime = 180;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 0;	//number of tokens in the level
		tempLevel.hasFrenzy = -1; //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 40";
		tempLevel.levelInfo[1] = "Big Boss!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Bonus 3";
		tempLevel.frenzyInfo[1] = "Rampage!";
		tempLevelList.Add(tempLevel);
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Bonus4";		//final name of the level scene
		tempLevel.parTime = 180;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 0;	//number of tokens in the level
		tempLevel.hasFrenzy = -1; //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 40";
		tempLevel.levelInfo[1] = "Big Boss!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Bonus 4";
		tempLevel.frenzyInfo[1] = "Rampage!";
		tempLevelList.Add(tempLevel);
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "Bonus5";		//final name of the level scene
		tempLevel.parTime = 180;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 0;	//number of tokens in the level
		tempLevel.hasFrenzy = -1; //whether or not the level has a frenzy
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Section 40";
		tempLevel.levelInfo[1] = "Big Boss!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Bonus 5";
		tempLevel.frenzyInfo[1] = "Rampage!";
		tempLevelList.Add(tempLevel);
		
		
		//testing levels
		tempLevel = new LevelObject();
		// The test entries set no hasFrenzy and lie past index 44, so UnLockAll never writes keys
		// for them.
		tempLevel.levelname = "TestLevel";		//final name of the level scene
		tempLevel.parTime = 243;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 0;	//number of tokens in the level
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Test Level";
		tempLevel.levelInfo[1] = "Level info goes here!";
		tempLevelList.Add(tempLevel);
		
		tempLevel = new LevelObject();
		tempLevel.levelname = "TestLevel3";		//final name of the level scene
		tempLevel.parTime = 60;		//player has this long to collect all tokens and exit the level
		tempLevel.numTokens = 0;	//number of tokens in the level
		tempLevel.levelInfo = new string[2];  //info for display
		tempLevel.levelInfo[0] = "Test Level";
		tempLevel.levelInfo[1] = "Level info goes here!";
		tempLevel.frenzyInfo = new string[2];  //info for display
		tempLevel.frenzyInfo[0] = "Frenzy";
		tempLevel.frenzyInfo[1] = "Level info goes here!";
		tempLevelList.Add(tempLevel);
		
		// The caller owns this list. Each call builds new LevelObject instances.
		return tempLevelList;
	}
}
