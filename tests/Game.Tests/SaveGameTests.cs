/*
 * Checks that a LevelList loads its level, token and prize state from PlayerPrefs. Each test
 * writes save keys directly, then reloads with InitSaveData or calls a check method and asserts
 * what it reports. The checks cover a fresh save opening only the first level, a first clear
 * unlocking the next level, Bonus1 opening at half the tokens, and prizes staying on offer until
 * registered.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class SaveGameTests : EngineTest
{
	// The save game as a scene's controllers load it.
	static LevelList Load()
	{
		LevelList levelList = MainCamera().AddComponent<LevelList>();
		levelList.InitSaveData();
		return levelList;
	}

	[Fact]
	public void FreshSaveOpensFirstLevelOnly()
	{
		LevelList levelList = Load();
		Assert.False(levelList.GetLevel(0).isLocked);
		Assert.True(levelList.GetLevel(1).isLocked);
		Assert.True(levelList.GetLevelByName("Bonus1").isLocked);
		// A level with no saved time reports a best time of -1.
		Assert.Equal(-1, levelList.GetLevel(0).bestTime);
		Assert.Equal(268, levelList.totalTokens);
		Assert.Empty(levelList.CheckNewLevelsUnlocked());
		Assert.Empty(levelList.CheckNewBonusUnlocked());
		Assert.Equal(0, levelList.numPrizesUnlocked);
	}

	[Fact]
	public void FinishingALevelUnlocksTheNextOnce()
	{
		LevelList levelList = Load();
		// What ObjectiveExit.SaveLevelData writes for a first clear of Level0.
		PlayerPrefs.SetInt("Level0_complete", 1);
		PlayerPrefs.SetInt("Level0_locked", 0);
		PlayerPrefs.SetInt("Level1_locked", 0);
		PlayerPrefs.SetInt("Level0_bestTime", 20);
		// The test relies on level states being read at InitSaveData, so it reloads here to see
		// the keys just written.
		levelList.InitSaveData();
		Assert.True(levelList.GetLevel(0).isComplete);
		Assert.Equal(20, levelList.GetLevel(0).bestTime);
		Assert.Equal(1, levelList.numParTimes);
		Assert.False(levelList.GetLevel(1).isLocked);
		Assert.True(levelList.GetLevel(2).isLocked);
		ArrayList revealed = levelList.CheckNewLevelsUnlocked();
		Assert.Equal("Level1", ((LevelObject)Assert.Single(revealed)).levelname);
		// Level1 is reported only once, and a reload afterwards does not report it again.
		Assert.Empty(levelList.CheckNewLevelsUnlocked());
		levelList.InitSaveData();
		Assert.Empty(levelList.CheckNewLevelsUnlocked());
	}

	[Fact]
	public void Bonus1OpensAtHalfTheTokens()
	{
		LevelList levelList = Load();
		PlayerPrefs.SetInt("Level0_tokensCollected", 3);
		// With 268 tokens, half is 134, and 3 + (134 - 4) = 133 is one short; the later 3 + 131
		// reaches exactly 134.
		PlayerPrefs.SetInt("Level5_tokensCollected", levelList.totalTokens / 2 - 4);
		Assert.Empty(levelList.CheckNewBonusUnlocked());

		PlayerPrefs.SetInt("Level5_tokensCollected", levelList.totalTokens / 2 - 3);
		Assert.Equal("Bonus1", ((LevelObject)Assert.Single(levelList.CheckNewBonusUnlocked())).levelname);
		Assert.Empty(levelList.CheckNewBonusUnlocked());
		levelList.InitSaveData();
		// The Bonus1 unlock is saved, so it survives a reload.
		Assert.False(levelList.GetLevelByName("Bonus1").isLocked);
	}

	[Fact]
	public void TokensEarnPrizesOnce()
	{
		LevelList levelList = Load();
		PlayerPrefs.SetInt("Level2_tokensCollected", 8);
		levelList.CheckNewPrizes();
		// Eight tokens in Level2 earn prizes 0 and 1; the list holds boxed ints, so it is compared
		// as object[].
		Assert.Equal(new object[] { 0, 1 }, levelList.newPrizeList.ToArray());

		levelList.RegisterPrizeAwarded(0);
		Assert.Equal(1, PlayerPrefs.GetInt("Prize0"));
		Assert.Equal(1, levelList.numPrizesUnlocked);
		Assert.True(levelList.prizesUnlocked[0]);
		levelList.CheckNewPrizes();
		// Once registered, prize 0 is no longer offered, which leaves only prize 1.
		Assert.Equal(new object[] { 1 }, levelList.newPrizeList.ToArray());
	}
}
