/*
 * Keeps the game's Facebook session through the Prime31 bindings and posts feed messages and
 * achievements through Graph requests. State lives in flags: isLoggedIn follows login and logout,
 * and hasPostPermissions is set only when a permissions reply contains publish_actions. isPosting
 * gates the level, frenzy, time and achievement posts and is set to true only by SetUpPosting. The
 * usual order is TestLoggedIn, then LogIn, then SetUpPosting, which may request the publish
 * permission and query the current permissions. Graph replies come back through callbacks that
 * either pass the result to a logger or log the error.
 */
using UnityEngine;
using System.Collections;
using Prime31;


public class SocialControl : MonoBehaviour {
	
	internal bool recievedAchievementList = false;
	
	private AchievementsControl achievementsControl;
	
	internal bool hasPostPermissions;
	
	internal bool isLoggedIn = false;
	
	internal bool isPosting = false;
	
	internal bool hasPostedToWall = false;
		
	void Awake () {
		
		Transform[] allObjs = GetComponentsInChildren<Transform>();
		
		foreach( Transform obj in allObjs) {
			// Marks this object and every child to survive scene loads, so the session flags
			// persist across levels.
			DontDestroyOnLoad(obj.gameObject);
		}
		
		// Restores the session here, before anything asks for posts or achievements.
		TestLoggedIn();
	}
	
	void Start () {
		
	}
	
	// The panels store the player's choice in "UserLoggedIn" and "PostToFacebook" before calling this.
	internal void TestLoggedIn () {
		// A missing key reads as 0, so a player who never chose is logged out.
		if(PlayerPrefs.GetInt("UserLoggedIn") == 0) {
			LogOut();
		}
		else if(!isLoggedIn) {
			LogIn();
		}
		// Cleared first, so posting is only on when logged in and "PostToFacebook" is 1.
		isPosting = false;
		if(isLoggedIn && PlayerPrefs.GetInt("PostToFacebook") == 1) {
			SetUpPosting();
		}
	}
	
	internal void PostPrizeGraph (int totalPrizes) {
	}
			
	
	internal void RequestPostPermission () {
		FacebookBinding.reauthorizeWithPublishPermissions(new string[] { "publish_actions" }, FacebookSessionDefaultAudience.Everyone);
		GetCurrentPermissions();
	}
	
	internal void LogIn () {
		FacebookBinding.login();
		isLoggedIn = FacebookBinding.isSessionValid();
	}
	
	
	internal void GetCurrentPermissions () {
		Facebook.instance.graphRequest("me/permissions", HTTPVerb.GET, null, RecievedCurrentPermissions);
	}
		
	private void RecievedCurrentPermissions( string error, object result ) {
		if( error != null || result == null ) {
			CompletionHandler( error, result );
			return;
		}
		// Calls GotPostPermissions if publish_actions is among them.
		PermissionsResultLogger.logObject( result, this );
	}
	
	internal void GotPostPermissions () {
		hasPostPermissions = true;
	}
	
		
	internal void PostLevelWonGraph (int levelNumber) {
		if(!isPosting)
			return;
		// levelNumber is zero-based here: 0 posts "Level 1".
		PostToFeed("I won Level " + (levelNumber + 1) + "!");
	}
	
	internal void PostFrenzyGraph (int whichFrenzy) {
		if(!isPosting)
			return;
		PostToFeed("I won Frenzy " + whichFrenzy + "!");
	}
	
	
	// ObjectiveExit passes the best time first, then the par time.
	internal void PostTimeGraph (int levelNumber, float myTime, float goalTime) {
		if(!isPosting)
			return;
		PostToFeed("I beat the par time of " + CreateTimeStringFromFloat(goalTime) + " on Level " + (levelNumber + 1)
			+ " with " + CreateTimeStringFromFloat(myTime) + "!");
	}
	
	internal void PostEnemyGraph (int numberOfEnemy) {
	}
	
	internal void PostCoinGraph (int totalCoins) {
	}
	
	internal void ReportAchievement (string achievementURL) {
		if(!isPosting)
			return;
		Hashtable achievement = new Hashtable();
		achievement["achievement"] = achievementURL;
		Facebook.instance.graphRequest("me/achievements", HTTPVerb.POST, achievement, CompletionHandler);
	}
	
	internal void GetFacebookAchivementsLogged(AchievementsControl aControl) {
		// Stored for RecievedAchievementList, which runs when the reply arrives.
		achievementsControl = aControl;
		Facebook.instance.graphRequest("me/achievements", HTTPVerb.GET, null, RecievedAchievementList);
	}
	
	private void RecievedAchievementList(string error, object result) {
		if( error != null || result == null ) {
			CompletionHandler( error, result );
			return;
		}
		// Flags each achievement already posted, so it is not posted again.
		AchievementResultLogger.logObject( result, achievementsControl );
		// Set only after a reply without error; a failed request leaves it false.
		recievedAchievementList = true;
	}
	
	
	private void CompletionHandler( string error, object result ) {
		if( error != null ) {
			Debug.LogError( error );
			return;
		}
		if( result == null ) {
			Debug.Log( "Error with completion handler, result = null" );
			return;
		}

		ResultLogger.logObject( result );
	}
	
	
	internal void LogOut() {
		// Clears the three session flags; hasPostedToWall and recievedAchievementList keep their
		// values.
		FacebookBinding.logout();
		isLoggedIn = false;
		isPosting = false;
		hasPostPermissions = false;
	}
	
	// Pays the 30 coins that the Powerups panel offers; that panel shows it once.
	internal void PostToWall() {
		// This post is not gated by isPosting.
		if(!hasPostPermissions)
			RequestPostPermission();
		PostToFeed("I'm playing!");
		hasPostedToWall = true;
		PlayerPrefs.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 30);
	}
	
	
	internal void PostPrizeToWall( string caption, int whichPrize ) {
		PostToFeed("I won " + caption + "!");
		// PrizesControl reads this to show the prize as posted.
		PlayerPrefs.SetInt("PrizeWallPost" + whichPrize, 1);
	}
	
	private void PostToFeed( string message ) {
		Hashtable post = new Hashtable();
		post["message"] = message;
		Facebook.instance.graphRequest("me/feed", HTTPVerb.POST, post, CompletionHandler);
	}
	
	private string CreateTimeStringFromFloat (float theTime) {
		
		string timeStr = string.Empty;
		// Whole minutes and whole seconds, with fractions dropped: 125.7 gives 2 and 5, formatted
		// "02:05"; 6000 gives "100:00".
		int theMinutes = (int)(theTime / 60);
		int theSeconds = (int)(theTime - ( theMinutes * 60 ));
		
		if( theMinutes < 10 )
			timeStr += "0";
		timeStr += theMinutes + ":";
		if( theSeconds < 10 )
			timeStr += "0";
		timeStr += theSeconds;
		
		return timeStr;
	}
	
	// Posting needs the publish permission first.
	internal void SetUpPosting () {
		if(!hasPostPermissions)
			RequestPostPermission();
		// Takes the value hasPostPermissions has now; GotPostPermissions sets only that flag, so a
		// grant that arrives in the permissions reply turns posting on at the next SetUpPosting
		// call.
		isPosting = hasPostPermissions;
	}
	
	

}
