// Stand-in for Prime31's Game Center plugin (GameCenterBinding): a local Game Center with one
// local player; achievements are kept in memory, reported and read back. No network.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameCenterBinding
{
	/// <summary>Raised by getAchievements with copies of the achievements reported so far.</summary>
	public static event Action<List<GameCenterAchievement>> achievementsLoaded;

	public static bool isPlayerAuthenticated;
	public static bool showsCompletionBanner;
	/// <summary>The achievements reported, by identifier.</summary>
	public static readonly Dictionary<string, GameCenterAchievement> achievements = new Dictionary<string, GameCenterAchievement>();

	/// <summary>The local stand-in is always there.</summary>
	public static bool isGameCenterAvailable()
	{
		return true;
	}

	public static void authenticateLocalPlayer()
	{
		isPlayerAuthenticated = true;
		Debug.Log("GameCenter: local player authenticated");
	}

	public static void showCompletionBannerForAchievements()
	{
		showsCompletionBanner = true;
	}

	/// <summary>Game Center keeps the highest percent reported; 100 completes it.</summary>
	public static void reportAchievement(string identifier, float percent)
	{
		if (!isPlayerAuthenticated)
		{
			Debug.Log("GameCenter: no local player, report of " + identifier + " dropped");
			return;
		}
		GameCenterAchievement achievement;
		if (!achievements.TryGetValue(identifier, out achievement))
		{
			achievement = new GameCenterAchievement();
			achievement.identifier = identifier;
			achievements[identifier] = achievement;
		}
		bool wasCompleted = achievement.completed;
		achievement.percentComplete = Math.Max(achievement.percentComplete, Math.Min(percent, 100f));
		achievement.completed = achievement.percentComplete >= 100f;
		Debug.Log("GameCenter: reported " + identifier + " at " + percent + "%");
		if (achievement.completed && !wasCompleted && showsCompletionBanner)
			Debug.Log("GameCenter: banner: achievement " + identifier + " completed");
	}

	public static void getAchievements()
	{
		if (!isPlayerAuthenticated)
		{
			Debug.Log("GameCenter: no local player, achievements not loaded");
			return;
		}
		List<GameCenterAchievement> list = new List<GameCenterAchievement>();
		foreach (GameCenterAchievement a in achievements.Values)
		{
			GameCenterAchievement copy = new GameCenterAchievement();
			copy.identifier = a.identifier;
			copy.percentComplete = a.percentComplete;
			copy.completed = a.completed;
			list.Add(copy);
		}
		Debug.Log("GameCenter: loaded " + list.Count + " achievements");
		if (achievementsLoaded != null)
			achievementsLoaded(list);
	}

	public static void resetAchievements()
	{
		achievements.Clear();
		Debug.Log("GameCenter: achievements reset");
	}
}
