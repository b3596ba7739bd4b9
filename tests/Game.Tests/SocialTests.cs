using System;
using System.Collections.Generic;
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;

public class FacebookSocialTests : EngineTest
{
	public FacebookSocialTests()
	{
		FacebookBinding.logout();
		Facebook.instance = new Facebook();
	}

	[Fact]
	public void SignInShareProgressAndWallPostReachFacebook()
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SocialControl"));
		go.name = "SocialControl";
		SocialControl social = go.GetComponent<SocialControl>();
		Assert.False(social.isLoggedIn);

		// SIGN IN, then SHARE PROGRESS, as the Facebook panel does.
		PlayerPrefs.SetInt("UserLoggedIn", 1);
		social.LogIn();
		PlayerPrefs.SetInt("PostToFacebook", 1);
		social.SetUpPosting();
		Assert.True(social.isLoggedIn && social.isPosting);

		// What ObjectiveExit posts at the end of the third level.
		social.PostLevelWonGraph(2);
		Assert.Equal("me/feed", Facebook.instance.posts[0].Key);
		Assert.Contains("Level 3", (string)Facebook.instance.posts[0].Value["message"]);

		// SHARE PRIZE marks the prize as posted for PrizesControl.
		social.PostPrizeToWall("the mug", 1);
		Assert.Equal(1, PlayerPrefs.GetInt("PrizeWallPost1"));

		// POST TO WALL pays 30 coins; after it the panel shows POSTED! and the shop hides the offer.
		social.PostToWall();
		Assert.Equal(30, PlayerPrefs.GetInt("NumCoins"));
		Assert.True(social.hasPostedToWall);
		Assert.Equal(3, Facebook.instance.posts.Count);

		// SIGNED IN pressed: signed out, and a level end posts nothing.
		PlayerPrefs.SetInt("UserLoggedIn", 0);
		social.TestLoggedIn();
		social.PostLevelWonGraph(3);
		Assert.False(social.isLoggedIn);
		Assert.Equal(3, Facebook.instance.posts.Count);
	}

	[Fact]
	public void LevelEndPostsThisRunsBestTimeWithinPar()
	{
		// Signed in and sharing; the best saved for Level2 (par 9 s) is 50 s.
		SetDefaultPrefs.CreatePrefs(InitialLevelList.CreateLevelList());
		PlayerPrefs.SetInt("UserLoggedIn", 1);
		PlayerPrefs.SetInt("PostToFacebook", 1);
		PlayerPrefs.SetInt("Level2_bestTime", 50);
		Dictionary<string, GameObject> made;
		GameControl game;
		GameObject exit = ExitLevel(out game, out made);
		Engine.Run(6f);
		Trigger("OnTriggerEnter", exit.GetComponent<Collider>(), game.thePlayer.collider);
		Engine.Run(2f);
		Assert.Contains(Facebook.instance.posts, post => (string)post.Value["message"] == "I beat the par time of 00:09 on Level 3 with 00:06!");
	}
}

public class GameCenterSocialTests : EngineTest
{
	public GameCenterSocialTests()
	{
		GameCenterBinding.resetAchievements();
		GameCenterBinding.isPlayerAuthenticated = false;
	}

	[Fact]
	public void EarnedAchievementIsReportedOnce()
	{
		// The first nine levels (Hedge) finished.
		LevelList levelList = MainCamera().AddComponent<LevelList>();
		levelList.InitSaveData();
		for (int i = 0; i < 9; i++)
			PlayerPrefs.SetInt("Level" + i + "_complete", 1);
		levelList.InitSaveData();
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Achievements"));
		go.name = "Achievements";
		AchievementsControl achievements = go.GetComponent<AchievementsControl>();
		Engine.Frame();

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			achievements.CheckAchievements();
			achievements.CheckAchievements();
		}
		finally
		{
			Console.SetOut(console);
		}

		Assert.True(GameCenterBinding.achievements["MIAMcompletedhedge"].completed);
		Assert.Single(GameCenterBinding.achievements);
		Assert.Single(log.ToString().Split('\n'), line => line.Contains("GameCenter: reported MIAMcompletedhedge"));
	}
}

public class NotesSocialTests : EngineTest
{
	public NotesSocialTests()
	{
		NotificationServices.CancelAllLocalNotifications();
		NotificationServices.ClearLocalNotifications();
		NotificationServices.clock = null;
	}

	[Fact]
	public void NoteScheduledOnLeavingPaysOnceOnReturn()
	{
		MainCamera();
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("NotificationControl"));
		TextMesh coinAmount = go.GetComponentInChildren<TextMesh>();
		Engine.Frame();

		// Leave the game; two days later the note has come due and the player comes back.
		Engine.SendMessage(go, "OnApplicationPause", true);
		NotificationServices.clock = DateTime.Now.AddDays(2);
		Engine.SendMessage(go, "OnApplicationPause", false);
		Assert.Equal(30, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal("+30", coinAmount.text);
		Assert.Equal(1, PlayerPrefs.GetInt("DisplayedNote1"));

		// Another return pays nothing more.
		Engine.SendMessage(go, "OnApplicationPause", false);
		Engine.Run(2f);
		Assert.Equal(30, PlayerPrefs.GetInt("NumCoins"));
	}
}
