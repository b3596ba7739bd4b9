/*
 * Swaps materials in one renderer's material slots to show prizes. SetMaterials puts the images
 * for two chosen prizes at prize1ArrayPos and prize2ArrayPos. SetStaticMaterials, called from
 * Awake, shows each power-up image whose upgrade preference is above zero. The slot indices are
 * inspector fields and must be within the renderer's material count.
 */
using UnityEngine;

public class BonusWheel : MonoBehaviour {

	public int prize1ArrayPos = 2;
	public int prize2ArrayPos;
	
	public int ballReturnMaterialArrayPos = 4;
	public int freezeMaterialArrayPos = 5;
	public int cloakMaterialArrayPos = 6;
	public int mineMaterialArrayPos = 7;
	
	public Material prizeBall;
	public Material prizeFreeze;
	public Material prizeCloak;
	public Material prizeMine;
	public Material prizeCoins;
	public Material prizeBurgler;
	
	Material[] myMaterialList;
	
	void Awake () {
		myMaterialList = renderer.sharedMaterials;
		
		SetStaticMaterials ();
	}
	
	internal void SetMaterials (PrizeTypeList prize1, PrizeTypeList prize2) {
		myMaterialList[prize1ArrayPos] = GetMaterial (prize1);
		myMaterialList[prize2ArrayPos] = GetMaterial (prize2);
		
		// The array must be assigned back, because sharedMaterials returns a copy and editing that
		// copy alone changes nothing on screen.
		renderer.sharedMaterials = myMaterialList;
	}
	
	Material GetMaterial (PrizeTypeList thePrize) {
		// Any prize type not listed falls through to the mine material.
		if (thePrize == PrizeTypeList.ballreturn)
			return prizeBall;
		else if (thePrize == PrizeTypeList.burgler)
			return prizeBurgler;
		else if (thePrize == PrizeTypeList.cloak)
			return prizeCloak;
		else if (thePrize ==  PrizeTypeList.freeze)
			return prizeFreeze;
		else if (thePrize == PrizeTypeList.megacoin)
			return prizeCoins;
		else
			return prizeMine;
		
	}
	
	internal void SetStaticMaterials () {
		int freezeUpgrade = PlayerPrefs.GetInt ("UpgradeFreeze");
		int mineUpgrade = PlayerPrefs.GetInt ("UpgradeMines");
		int scrambleUpgrade = PlayerPrefs.GetInt ("UpgradeScrambler");
		int ballReturnUpgrade = PlayerPrefs.GetInt ("UpgradeReturns");
		
		myMaterialList = renderer.sharedMaterials;
		if (ballReturnUpgrade > 0) {
			myMaterialList[ballReturnMaterialArrayPos] = prizeBall;
		}
		
		if (freezeUpgrade > 0) {
			myMaterialList[freezeMaterialArrayPos] = prizeFreeze;
		}
		
		if (scrambleUpgrade > 0) {
			myMaterialList[cloakMaterialArrayPos] = prizeCloak;
		}
		
		if (mineUpgrade > 0) {
			myMaterialList[mineMaterialArrayPos] = prizeMine;
		}
		
		renderer.sharedMaterials = myMaterialList;
	}
	
}
