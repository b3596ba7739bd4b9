using UnityEngine;
using System.Collections;

/// <summary>
/// Writes the save data of a new game for every level in the list: the first level open, the
/// rest locked, no best time (-1) and nothing collected. Global keys are left alone: a missing
/// key reads 0, and the code that reads SoundOn and UpgradeReturns sets their first values itself.
/// </summary>
public static class SetDefaultPrefs
{
	public static void CreatePrefs(ArrayList levelList)
	{
		for (int i = 0; i < levelList.Count; i++)
		{
			LevelObject tempLevel = (LevelObject)levelList[i];
			
			int locked = 1;
			if (i == 0) locked = 0;
			
			// _locked0 is the lock state last shown on the map, so it starts the same as _locked.
			PlayerPrefs.SetInt(tempLevel.levelname + "_locked", locked);
			PlayerPrefs.SetInt(tempLevel.levelname + "_locked0", locked);
			PlayerPrefs.SetInt(tempLevel.levelname + "_complete", 0);
			PlayerPrefs.SetInt(tempLevel.levelname + "_started", 0);
			PlayerPrefs.SetInt(tempLevel.levelname + "_bestTime", -1);
			PlayerPrefs.SetInt(tempLevel.levelname + "_tokensCollected", 0);
			PlayerPrefs.SetInt(tempLevel.levelname + "_whichTokens", 0);
			PlayerPrefs.SetInt(tempLevel.levelname + "_frenzyComplete", 0);
			PlayerPrefs.SetInt(tempLevel.levelname + "_frenzyUnlocked", 0);
		}
	}
}
