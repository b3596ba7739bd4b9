using UnityEngine;
using System.Collections;

/// <summary>
/// The save game, on the main camera of every scene. InitSaveData rebuilds the level table from
/// InitialLevelList and loads each level's progress from PlayerPrefs; prizes, tokens, coins and
/// unlocks are read and written here.
/// </summary>
public class LevelList : MonoBehaviour
{
	// Level0 to Level39 are the regular levels; Bonus1 to Bonus5 follow at 40 to 44, then the
	// test levels.
	const int numLevels = 40;
	const int numBonusLevels = 5;
	const int numPrizes = 60;
	
	public ArrayList levelList;
	// The regular levels that have a frenzy, in level order.
	public ArrayList frenzyList;
	public LevelObject currentLevel;
	
	// Tokens in all levels, and the number of regular levels finished within par.
	public int totalTokens;
	public int numParTimes;
	
	public bool[] prizesUnlocked;
	public int numPrizesUnlocked;
	// Prizes whose token total is reached but not yet awarded, lowest first.
	public ArrayList newPrizeList = new ArrayList();
	
	// Tokens needed for prizes 0 to 58; prize 59 is the grand prize for finishing Level39. The
	// code holds no values, so these are the plainest that fit: one prize every 4 tokens, the
	// last at 236 of the 268 tokens in the game.
	public int[] levelTokenOrder = new int[]{
		4, 8, 12, 16, 20, 24, 28, 32, 36, 40,
		44, 48, 52, 56, 60, 64, 68, 72, 76, 80,
		84, 88, 92, 96, 100, 104, 108, 112, 116, 120,
		124, 128, 132, 136, 140, 144, 148, 152, 156, 160,
		164, 168, 172, 176, 180, 184, 188, 192, 196, 200,
		204, 208, 212, 216, 220, 224, 228, 232, 236};
	
	
	public void InitSaveData()
	{
		levelList = InitialLevelList.CreateLevelList();
		
		// A new game, or one just wiped, has no level keys yet.
		if (!PlayerPrefs.HasKey(((LevelObject)levelList[0]).levelname + "_locked"))
		{
			SetDefaultPrefs.CreatePrefs(levelList);
		}
		
		frenzyList = new ArrayList();
		totalTokens = 0;
		numParTimes = 0;
		
		for (int i = 0; i < levelList.Count; i++)
		{
			LevelObject tempLevel = (LevelObject)levelList[i];
			tempLevel.levelNumber = i;
			SetLevelObjectData(tempLevel);
			
			totalTokens += tempLevel.numTokens;
			
			if (i < numLevels)
			{
				if (tempLevel.hasFrenzy != -1)
				{
					frenzyList.Add(tempLevel);
				}
				if (tempLevel.bestTime != -1 && tempLevel.bestTime <= tempLevel.parTime)
				{
					numParTimes++;
				}
			}
		}
		
		// In a level scene the current level is the one loaded; elsewhere it is the one saved.
		currentLevel = GetLevelByName(Application.loadedLevelName);
		if (currentLevel == null)
		{
			currentLevel = GetCurrentSavedLevel();
		}
		
		InitPrizeData();
	}
	
	/// <summary>
	/// Reloads the level's progress from PlayerPrefs.
	/// </summary>
	public void SetLevelObjectData(LevelObject level)
	{
		string name = level.levelname;
		
		level.isLocked = PlayerPrefs.GetInt(name + "_locked") == 1;
		level.isLocked0 = PlayerPrefs.GetInt(name + "_locked0") == 1;
		level.isComplete = PlayerPrefs.GetInt(name + "_complete") == 1;
		level.isStarted = PlayerPrefs.GetInt(name + "_started") == 1;
		
		// -1 means no best time yet
		level.bestTime = -1;
		if (PlayerPrefs.HasKey(name + "_bestTime"))
		{
			level.bestTime = PlayerPrefs.GetInt(name + "_bestTime");
		}
		
		level.tokensCollected = PlayerPrefs.GetInt(name + "_tokensCollected");
		level.whichTokensCollected = PlayerPrefs.GetInt(name + "_whichTokens");
		level.frenzyComplete = PlayerPrefs.GetInt(name + "_frenzyComplete") == 1;
		level.frenzyUnlocked = PlayerPrefs.GetInt(name + "_frenzyUnlocked") == 1;
	}
	
	public LevelObject GetCurrentLevel()
	{
		return currentLevel;
	}
	
	public LevelObject GetCurrentSavedLevel()
	{
		return GetLevel(PlayerPrefs.GetInt("CurrentLevel"));
	}
	
	public LevelObject GetLevel(int index)
	{
		return (LevelObject)levelList[index];
	}
	
	public LevelObject GetLevelByName(string name)
	{
		foreach (LevelObject level in levelList)
		{
			if (level.levelname == name)
			{
				return level;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The regular level after the current one. Level39, the bonus and the test levels have none,
	/// so finishing them unlocks nothing.
	/// </summary>
	public LevelObject GetNextLevel()
	{
		int next = currentLevel.levelNumber + 1;
		if (next < numLevels)
		{
			return (LevelObject)levelList[next];
		}
		return null;
	}
	
	/// <summary>
	/// Regular levels unlocked since the map last showed them. Each is marked as shown, so it is
	/// returned once.
	/// </summary>
	public ArrayList CheckNewLevelsUnlocked()
	{
		ArrayList newLevels = new ArrayList();
		for (int i = 0; i < numLevels; i++)
		{
			LevelObject level = (LevelObject)levelList[i];
			if (!level.isLocked && level.isLocked0)
			{
				level.isLocked0 = false;
				PlayerPrefs.SetInt(level.levelname + "_locked0", 0);
				newLevels.Add(level);
			}
		}
		return newLevels;
	}
	
	/// <summary>
	/// Frenzies whose prize count (hasFrenzy) has just been reached. Each is unlocked and returned
	/// once.
	/// </summary>
	public ArrayList CheckNewFrenzyUnlocked()
	{
		ArrayList newFrenzies = new ArrayList();
		foreach (LevelObject level in frenzyList)
		{
			if (!level.frenzyUnlocked && numPrizesUnlocked >= level.hasFrenzy)
			{
				level.frenzyUnlocked = true;
				PlayerPrefs.SetInt(level.levelname + "_frenzyUnlocked", 1);
				newFrenzies.Add(level);
			}
		}
		return newFrenzies;
	}
	
	/// <summary>
	/// Locked bonus levels whose target is now met: Bonus1 half the tokens, Bonus2 par time in 20
	/// levels, Bonus3 all the tokens, Bonus4 par time in 40 levels, Bonus5 50 prizes. Each is
	/// unlocked and returned once.
	/// </summary>
	public ArrayList CheckNewBonusUnlocked()
	{
		ArrayList newBonus = new ArrayList();
		int tokens = GetTotalTokensCollected();
		
		for (int i = 0; i < numBonusLevels; i++)
		{
			LevelObject level = (LevelObject)levelList[numLevels + i];
			if (!level.isLocked) continue;
			
			bool unlock = false;
			if (i == 0 && tokens >= totalTokens / 2) unlock = true;
			if (i == 1 && numParTimes >= 20) unlock = true;
			if (i == 2 && tokens >= totalTokens) unlock = true;
			if (i == 3 && numParTimes >= numLevels) unlock = true;
			if (i == 4 && numPrizesUnlocked >= 50) unlock = true;
			
			if (unlock)
			{
				level.isLocked = false;
				PlayerPrefs.SetInt(level.levelname + "_locked", 0);
				newBonus.Add(level);
			}
		}
		return newBonus;
	}
	
	/// <summary>
	/// Loads which of the 60 prizes are won.
	/// </summary>
	public void InitPrizeData()
	{
		prizesUnlocked = new bool[numPrizes];
		numPrizesUnlocked = 0;
		for (int i = 0; i < numPrizes; i++)
		{
			if (PlayerPrefs.GetInt("Prize" + i) == 1)
			{
				prizesUnlocked[i] = true;
				numPrizesUnlocked++;
			}
		}
	}
	
	/// <summary>
	/// Fills newPrizeList; nothing is awarded here.
	/// </summary>
	public void CheckNewPrizes()
	{
		newPrizeList = new ArrayList();
		int tokens = GetTotalTokensCollected();
		for (int i = 0; i < levelTokenOrder.Length; i++)
		{
			if (tokens >= levelTokenOrder[i] && PlayerPrefs.GetInt("Prize" + i) == 0)
			{
				newPrizeList.Add(i);
			}
		}
	}
	
	public void RegisterPrizeAwarded(int prize)
	{
		PlayerPrefs.SetInt("Prize" + prize, 1);
		InitPrizeData();
	}
	
	/// <summary>
	/// Every token ever collected, read from PlayerPrefs so that a level just finished counts.
	/// </summary>
	public int GetTotalTokensCollected()
	{
		int tokens = 0;
		foreach (LevelObject level in levelList)
		{
			tokens += PlayerPrefs.GetInt(level.levelname + "_tokensCollected");
		}
		return tokens;
	}
	
	public int GetTotalTokensSpent()
	{
		return PlayerPrefs.GetInt("TokensSpent");
	}
	
	public void SetNumTokensSpent(int num)
	{
		PlayerPrefs.SetInt("TokensSpent", num);
	}
	
	public int GetNumCoins()
	{
		return PlayerPrefs.GetInt("NumCoins");
	}
	
	public void SetNumCoins(int num)
	{
		PlayerPrefs.SetInt("NumCoins", num);
	}
	
	/// <summary>
	/// Keeps what is left of the power-ups used in the level.
	/// </summary>
	public void SavePowerups()
	{
		GameControl gameControl = GetComponent<GameControl>();
		Player thePlayer = gameControl.thePlayer;
		
		PlayerPrefs.SetInt("NumMines", thePlayer.numMines);
		PlayerPrefs.SetInt("NumCloaks", thePlayer.numCloaks);
		PlayerPrefs.SetInt("NumFreezes", thePlayer.playerBall.numFreeze);
		PlayerPrefs.SetInt("NumReturns", gameControl.ballReturnControl.numBallReturns);
	}
	
	/// <summary>
	/// Only reached once the unlock purchase is paid.
	/// </summary>
	public void PurchasedUnlockLevels()
	{
		foreach (LevelObject level in levelList)
		{
			level.isLocked = false;
			PlayerPrefs.SetInt(level.levelname + "_locked", 0);
		}
	}
}
