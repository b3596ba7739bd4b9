/*
 * A level-select play button that either prompts to unlock the current level or stores it in
 * PlayerPrefs and loads a scene. SetUnClickable and SetClickable switch the promptForUnlock flag,
 * the material and the label. RollOff and Highlighted then restore the material that matches that
 * flag.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.V2.MiniJSON;

public class ButtonLevelSelectContinue : ButtonBase {

	public string myTextString = "PLAY!";
	public bool setRevengeMode;
	
	public Material unclickableMaterial;
	
	public LevelPurchaseType myPurchaseType = LevelPurchaseType.frenzy;
	
	TextMesh textChild;
	
	LevelList levelList;
	
	/// <summary>
	/// textChild and levelList are used by SetUnClickable, SetClickable and LoadNextLevel, so
	/// CustomInit has to run before those.
	/// </summary>
	internal override void CustomInit (){
		
		textChild = GetComponentInChildren<TextMesh>();
		
		print("TEXT: "+textChild);
		
		levelList = Camera.main.GetComponent<LevelList>();
		
	}
	
	
	
	
	internal override void ClickedButton() {
		
		LevelSelectControl lsc = Camera.main.GetComponent<LevelSelectControl>();
		
		// A locked level flashes the button and opens the unlock prompt without writing any prefs.
		if (promptForUnlock){
			
			
			
			FlashMe();
			lsc.PromptToUnlock(lsc.currentLevel, myPurchaseType);
			return;
			
		}
		
		
		PlayerPrefs.SetInt("CurrentLevel", lsc.currentLevel.myLevelObject.levelNumber);
		PlayerPrefs.SetInt("CurrentEnterMission", -1);
		
		
		if (setRevengeMode){
			PlayerPrefs.SetInt("IsRevengeMode", 1);
		}
		else{
			PlayerPrefs.SetInt("IsRevengeMode", 0);
		}
		
		// When HasBall is 1, the Powerups scene loads first. Otherwise the level's own scene loads
		// directly.
		if (PlayerPrefs.GetInt("HasBall") == 1){
			
			fadePlane.LoadLevel("Powerups");
		}
		else{
			LoadNextLevel();
		}
	
		
	}
	
	void LoadNextLevel(){
		

		
		// Reads back the level number just stored under CurrentLevel to look up its scene name.
		LevelObject lo =  levelList.GetLevel(PlayerPrefs.GetInt("CurrentLevel"));
		
		
		fadePlane.LoadLevel(lo.levelname);	
		
	}
	
	internal void SetUnClickable(){
	
		promptForUnlock = true;
		
		renderer.sharedMaterial = unclickableMaterial;
		
		if (UseInAppPurchase()){
			textChild.text = "UNLOCK!";
		}
		else{
			textChild.text = "LOCKED!";	
		}
	}
	
	internal void SetClickable(){
		promptForUnlock = false;
		
		renderer.sharedMaterial = startMaterial;
	
		
		textChild.text = myTextString;
	}
	
	internal override void RollOff (){
		
		if (!promptForUnlock){
			renderer.sharedMaterial = startMaterial;
		}
		else{
			renderer.sharedMaterial = unclickableMaterial;	
		}
		
		rolledOver = false;
	}
	
	internal override void Highlighted(bool on){
		
		
		highLighted = on;
		
		if (highLighted){
			
			renderer.sharedMaterial = mouseDownMaterial;
			
		}
		else{
			
			
			if (!promptForUnlock){
				renderer.sharedMaterial = startMaterial;
			}
			else{
				renderer.sharedMaterial = unclickableMaterial;	
			}
		}
	}
}
