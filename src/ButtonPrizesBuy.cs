/*
 * Buy button on the prizes screen that spends coins to raise the level of whichever upgrade
 * UpgradesControl currently has selected. CustomInit caches the HUD effects and the price text by
 * scene object name, and finds or creates the Achievements object. ClickedButton reads the stored
 * level for the active upgrade type from PlayerPrefs and charges the price for that level. It then
 * saves the new level, refreshes the upgrade's display, and either shows the next price or hides
 * the button once every level is bought. Upgrade achievements are checked after setup and again
 * after each click.
 */
using UnityEngine;

public class ButtonPrizesBuy : ButtonBase {
	
	UpgradesControl upgradesControl;
	FXTrigger hudCoinFX;
	FXPulse coinsTotalPulse;
	TextMesh priceText;
	FXPulse priceTextPulse;
	AchievementsControl achievementsControl;
	
	internal override void CustomInit()
	{
		hudCoinFX = GameObject.Find("HudCoinFX").GetComponent<FXTrigger>();
		coinsTotalPulse = GameObject.Find("TextCoins").GetComponent<FXPulse>();
		priceText = GameObject.Find("TextPrizesInfoBuy").GetComponent<TextMesh>();
		priceTextPulse = priceText.GetComponent<FXPulse>();
		upgradesControl = Camera.main.GetComponent<UpgradesControl>();
		
		// An existing scene object named Achievements is reused; only when none is found is one
		// instantiated from Resources and renamed, so later GameObject.Find calls locate it rather
		// than creating a second copy.
		GameObject achievementsGameObject = GameObject.Find("Achievements");
		if (!achievementsGameObject) {
			achievementsGameObject = Instantiate(Resources.Load("Achievements")) as GameObject;
			achievementsGameObject.name = "Achievements";
			print("Created Achievement Object");
		}
		achievementsControl = achievementsGameObject.GetComponent<AchievementsControl>();
		achievementsControl.CheckUpgradeAchievements();
	}
	
	/// <summary>
	/// Shows the price followed by " COINS!" (250 becomes "250 COINS!") and pulses the text so the
	/// change is noticed.
	/// </summary>
	internal void SetPrice(int price)
	{
		priceText.text = price+" COINS!";
		priceTextPulse.FlashMe();
	}
	
	/// <summary>
	/// Each of the five type blocks follows one pattern with its own PlayerPrefs key and price
	/// array. The stored int is both the count of levels already bought and the index of the next
	/// price. When it already equals the array length, the click does nothing but the achievement
	/// check.
	/// </summary>
	internal override void ClickedButton() 
	{
		PrizesUpgrade activeUpgrade = upgradesControl.activeUpgrade;
		int active = 0;
		int price = 0;
		// Example: with prices {100, 200, 300}, UpgradeBounce = 1 and 250 coins, the price is 200
		// and coins drop to 50. The level is saved as 2 and the button then shows 300. Once the
		// level reaches 3, the button is hidden.
		if (activeUpgrade.myUpgradeType == PrizeUpgradeType.BOUNCE) {
			active = PlayerPrefs.GetInt("UpgradeBounce");
			if (active < upgradesControl.upgradeBouncePrice.Length) {
				price = upgradesControl.upgradeBouncePrice[active];
				// A purchase goes through when coins exactly equal the price, since the difference
				// is then zero.
				if (upgradesControl.numCoins - price >= 0) {
					PlayPurchaseFX();
					upgradesControl.SetNumCoins(upgradesControl.numCoins - price);
					active++;
					PlayerPrefs.SetInt("UpgradeBounce", active);
					activeUpgrade.SetNumUpgrades();
					activeUpgrade.prizesUpgradeFlash.Activate();
					// After the final level the info string is set with false and the button
					// hides; otherwise the new level indexes the next price.
					if (active == upgradesControl.upgradeBouncePrice.Length) {
						activeUpgrade.SetInfoString(false);
						Deactivate();
					}
					else {
						activeUpgrade.SetInfoString(true);
						SetPrice(upgradesControl.upgradeBouncePrice[active]);
					}
				}
				else {
					PlayNoMoneyFX();
				}
			}
		}
		
		// These are separate ifs rather than else-ifs, but the active upgrade has one type, so at
		// most one block runs per click.
		if (activeUpgrade.myUpgradeType == PrizeUpgradeType.FREEZE) {
			
			active = PlayerPrefs.GetInt("UpgradeFreeze");
			if (active < upgradesControl.upgradeFreezePrice.Length) {
				price = upgradesControl.upgradeFreezePrice[active];
				if (upgradesControl.numCoins- price >= 0) {
					PlayPurchaseFX();
					upgradesControl.SetNumCoins(upgradesControl.numCoins - price);
					active++;
					PlayerPrefs.SetInt("UpgradeFreeze", active);
					activeUpgrade.SetNumUpgrades();
					activeUpgrade.prizesUpgradeFlash.Activate();
					if(active == upgradesControl.upgradeFreezePrice.Length) {
						activeUpgrade.SetInfoString(false);
						Deactivate();
					}
					else {
						activeUpgrade.SetInfoString(true);
						SetPrice(upgradesControl.upgradeFreezePrice[active]);
					}
				}
				else {
					PlayNoMoneyFX();
				}
			}
		}
		
		if (activeUpgrade.myUpgradeType == PrizeUpgradeType.RETURNS) {
			
			active = PlayerPrefs.GetInt("UpgradeReturns");
			if (active < upgradesControl.upgradeReturnsPrice.Length) {
				price = upgradesControl.upgradeReturnsPrice[active];
				if ( upgradesControl.numCoins - price >= 0) {
					PlayPurchaseFX();
					upgradesControl.SetNumCoins(upgradesControl.numCoins - price);
					active++;
					// The dog is activated only when the returns level goes from 0 to 1, not on
					// later levels.
					if (active == 1) {
						upgradesControl.dog.Activate();	
					}
					PlayerPrefs.SetInt("UpgradeReturns", active);
					activeUpgrade.SetNumUpgrades();
					activeUpgrade.prizesUpgradeFlash.Activate();
					if(active == upgradesControl.upgradeReturnsPrice.Length) {
						activeUpgrade.SetInfoString(false);
						Deactivate();
					}
					else {
						activeUpgrade.SetInfoString(true);
						SetPrice(upgradesControl.upgradeReturnsPrice[active]);
					}
				}
				else {
					PlayNoMoneyFX();
				}
			}	
		}
		
		if (activeUpgrade.myUpgradeType == PrizeUpgradeType.SCRAMBLER) {
			
			active = PlayerPrefs.GetInt("UpgradeScrambler");
			if (active < upgradesControl.upgradeScramblerPrice.Length) {
				price = upgradesControl.upgradeScramblerPrice[active];
				if (upgradesControl.numCoins- price >= 0) {
					PlayPurchaseFX();
					upgradesControl.SetNumCoins(upgradesControl.numCoins - price);
					active++;
					PlayerPrefs.SetInt("UpgradeScrambler", active);
					activeUpgrade.SetNumUpgrades();
					activeUpgrade.prizesUpgradeFlash.Activate();
					if(active == upgradesControl.upgradeScramblerPrice.Length) {
						activeUpgrade.SetInfoString(false);
						Deactivate();
					}
					else {
						activeUpgrade.SetInfoString(true);
						SetPrice(upgradesControl.upgradeScramblerPrice[active]);
					}
				}
				else {
					PlayNoMoneyFX();
				}
			}
		}
		
		if (activeUpgrade.myUpgradeType == PrizeUpgradeType.MINES) {
			
			active = PlayerPrefs.GetInt("UpgradeMines");
			if (active < upgradesControl.upgradeMinesPrice.Length) {
				price = upgradesControl.upgradeMinesPrice[active];
				if (upgradesControl.numCoins- price >= 0) {
					PlayPurchaseFX();
					upgradesControl.SetNumCoins(upgradesControl.numCoins - price);
					active++;
					PlayerPrefs.SetInt("UpgradeMines", active);
					activeUpgrade.SetNumUpgrades();
					activeUpgrade.prizesUpgradeFlash.Activate();
					if(active == upgradesControl.upgradeMinesPrice.Length) {
						activeUpgrade.SetInfoString(false);
						Deactivate();
					}
					else {
						activeUpgrade.SetInfoString(true);
						SetPrice(upgradesControl.upgradeMinesPrice[active]);
					}
				}
				else {
					PlayNoMoneyFX();
				}
			}
		}
		
		// This runs on every click, including failed or maxed-out ones.
		achievementsControl.CheckUpgradeAchievements();

	}
	
	/// <summary>
	/// Cross-fades the player to the upgrade animation over 0.1 seconds and queues the standing
	/// pose so it returns to idle afterwards. Then plays the purchase sound and pulses the coin
	/// HUD, the coin total and this button.
	/// </summary>
	void PlayPurchaseFX()
	{
		upgradesControl.playerAnim.CrossFade("gotupgrade", 0.1f);
		upgradesControl.audioControl.PlaySound(AudioAsset.purchaseUpgrade);
		upgradesControl.playerAnim.PlayQueued("standingfrontend");
		hudCoinFX.Activate();
		coinsTotalPulse.FlashMe();
		FlashMe();
	}
	
	/// <summary>
	/// GetComponentsInChildren also returns this object's own renderer, so the button itself
	/// becomes visible along with the price text.
	/// </summary>
	public override void Activate() 
	{
		isActive = true;
		priceText.renderer.enabled = true;
		MeshRenderer[] meshRend = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshR in meshRend)
			meshR.enabled = true;
		
	}
	
	/// <summary>
	/// Hides the price text and every mesh under the button; ClickedButton calls this once an
	/// upgrade is fully bought.
	/// </summary>
	public override void Deactivate() 
	{
		isActive = false;
		priceText.renderer.enabled = false;
		MeshRenderer[] meshRend = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshR in meshRend)
			meshR.enabled = false;
	}
	
	/// <summary>
	/// Failure feedback only: pulses the coin total, plays the shake animation and then idle, and
	/// plays the fail sound, without touching coins or saved levels.
	/// </summary>
	void PlayNoMoneyFX()
	{
		coinsTotalPulse.FlashMe();
		upgradesControl.playerAnim.CrossFade("standingfrontendshake", 0.1f);
		upgradesControl.playerAnim.PlayQueued("standingfrontend");
		upgradesControl.audioControl.PlaySound(AudioAsset.spinFail);
	}			
}
