using UnityEngine;
using Prime31;


/// <summary>
/// Awake marks this object and every child to persist across scene loads.
/// </summary>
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
			DontDestroyOnLoad(obj.gameObject);
		}
		
	}
	
	void Start () {
		
	}
	
	internal void TestLoggedIn () {
	}
	
	internal void PostPrizeGraph (int totalPrizes) {
	}
			
	
	internal void RequestPostPermission () {
	}
	
	internal void LogIn () {
	}
	
	
	internal void GetCurrentPermissions () {
	}
		
	private void RecievedCurrentPermissions( string error, object result ) {
	}
	
	internal void GotPostPermissions () {
	}
	
		
	internal void PostLevelWonGraph (int levelNumber) {
	}
	
	internal void PostFrenzyGraph (int whichFrenzy) {
	}
	
	
	internal void PostTimeGraph (int levelNumber, float goalTime, float myTime) {
	}
	
	internal void PostEnemyGraph (int numberOfEnemy) {
	}
	
	internal void PostCoinGraph (int totalCoins) {
	}
	
	internal void ReportAchievement (string achievementURL) {
	}
	
	internal void GetFacebookAchivementsLogged(AchievementsControl aControl) {
	}
	
	private void RecievedAchievementList(string error, object result) {
	}
	
	
	private void CompletionHandler( string error, object result ) {
		// An error wins over any result. A null result is only logged, and only a non-null result
		// reaches ResultLogger.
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
	}
	
	internal void PostToWall() {
	}
	
	
	internal void PostPrizeToWall( string caption, int whichPrize ) {
	}
	
	/// <summary>
	/// Formats seconds as "mm:ss" with fractions truncated, e.g. 125.7 gives "02:05". Minutes are
	/// not capped: 6000 gives "100:00". Expects a non-negative time.
	/// </summary>
	private string CreateTimeStringFromFloat (float theTime) {
		
		string timeStr = string.Empty;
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
	
	internal void SetUpPosting () {
	}
	
	

}
