/*
 * A click loads the level stored in CurrentLevel through the transition wipe. For Level4, Level10,
 * Level21 and Level31 it loads the matching SS scene instead the first time, and saves a ShownSS
 * flag so that later clicks go straight to the level.
 */
using UnityEngine;

public class ButtonContinuePrizes : ButtonBase {
	private LevelList levelList;
	internal override void CustomInit () {
		levelList = Camera.main.GetComponent<LevelList>();
	}	
	
	internal override void ClickedButton () {
		// Assumes GetLevel returns a level for the saved index, because levelname is read with no
		// null check.
		LevelObject lev = levelList.GetLevel(PlayerPrefs.GetInt("CurrentLevel"));
		if(lev.levelname == "Level4" && PlayerPrefs.GetInt("ShownSS_1") == 0)
		{
			PlayerPrefs.SetInt("ShownSS_1",1);
			fadePlane.LoadLevel("SS1");			
		}
		else if(lev.levelname == "Level10" && PlayerPrefs.GetInt("ShownSS_2") == 0)
		{
			PlayerPrefs.SetInt("ShownSS_2",1);
			fadePlane.LoadLevel("SS2");			
		}
		else if(lev.levelname == "Level21" && PlayerPrefs.GetInt("ShownSS_3") == 0)
		{
			PlayerPrefs.SetInt("ShownSS_3",1);
			fadePlane.LoadLevel("SS3");			
		} 
		else if(lev.levelname == "Level31" && PlayerPrefs.GetInt("ShownSS_4") == 0)
		{
			PlayerPrefs.SetInt("ShownSS_4",1);
			fadePlane.LoadLevel("SS4");			
		} 
		else
		{
			// Every other level lands here, and so do the four listed levels once their ShownSS
			// flag is 1.
			fadePlane.LoadLevel(lev.levelname);
		}		
	}
}
