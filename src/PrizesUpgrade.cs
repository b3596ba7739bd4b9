/*
 * Runs one upgrade button on the prizes screen for the type set in myUpgradeType. Start finds
 * shared scene objects by name and takes the length of that type's price array as the number of
 * upgrade levels. SetNumUpgrades needs that count, and shifts the button texture to show the
 * stored level. ClickedMe selects the button and fills the shared title, description and icon
 * through SetInfoString, and UnClickedMe undoes the selection. The title, info text and icon are
 * found by name and shared, so the button clicked last decides what they show.
 */
using UnityEngine;

public class PrizesUpgrade : ObjectBase
{
	public PrizeUpgradeType myUpgradeType = PrizeUpgradeType.BOUNCE;
	
	TextMesh touchText;
	TextMesh upgradeInfo;
	
	UpgradesControl upgradesControl;
	
	bool isActive;

    internal FXFade prizesUpgradeFlash;
	TextMesh textDescriptionTitle;
	
	internal int totalNumUpgrades;
	
	FXMaterialFlopper buttonFlopper;

    bool isEditor;

    FXPulse iconDisplay;
	
	internal bool disableClick;

    void Start()
    {
		upgradesControl = Camera.main.GetComponent<UpgradesControl>();
		
        textDescriptionTitle = GameObject.Find("TextDescriptionTitle").GetComponent<TextMesh>();

		touchText = transform.FindChild("TextUpgradesTouchToView").GetComponent<TextMesh>();

        iconDisplay = GameObject.Find("TutorialPicture").GetComponent<FXPulse>();

        upgradeInfo = GameObject.Find("TextPrizesInfo").GetComponent<TextMesh>();
		
		isActive = false;

		buttonFlopper = transform.FindChild("ButtonItem").GetComponent<FXMaterialFlopper>();
		
		// totalNumUpgrades stays 0 when myUpgradeType matches none of these six checks.
		if(myUpgradeType == PrizeUpgradeType.BOUNCE)
		totalNumUpgrades = upgradesControl.upgradeBouncePrice.Length;
		
		if(myUpgradeType == PrizeUpgradeType.FREEZE)
		totalNumUpgrades = upgradesControl.upgradeFreezePrice.Length;
		
		if(myUpgradeType == PrizeUpgradeType.RETURNS)
		totalNumUpgrades = upgradesControl.upgradeReturnsPrice.Length;
		
		if(myUpgradeType == PrizeUpgradeType.SCRAMBLER)
		totalNumUpgrades = upgradesControl.upgradeScramblerPrice.Length;
		
		if(myUpgradeType == PrizeUpgradeType.MINES)
		totalNumUpgrades = upgradesControl.upgradeMinesPrice.Length;
		
		if(myUpgradeType == PrizeUpgradeType.BULLETS)
		totalNumUpgrades = upgradesControl.upgradeBulletsPrice.Length;
		
		// Must follow the count above, since the texture offset divides by totalNumUpgrades.
		SetNumUpgrades();

        prizesUpgradeFlash = transform.FindChild("PrizesUpgradeFlash").GetComponent<FXFade>();

        // if we are in the editor
        isEditor = IsEditor();
    }

	/// <summary>
	/// Returns false and changes nothing while already selected or when disableClick is set;
	/// otherwise hides the touch prompt, swaps the button material, writes the info text and plays
	/// the click, then returns true.
	/// </summary>
	internal bool ClickedMe(bool hasAvailableUpgrades)
	{
		if(isActive)
		return false;
		
		if(disableClick)
		return false;
		
		touchText.renderer.enabled = false;

		// trigger the shader flop
		buttonFlopper.SetState(true);

		SetInfoString(hasAvailableUpgrades);
		
		isActive = true;
		
		upgradesControl.audioControl.PlaySound(AudioAsset.buttonClick);
		
		return true;
	}

	internal void SetNumUpgrades()
	{
		int upgrades = 0;
		
		if(myUpgradeType == PrizeUpgradeType.BOUNCE)
		{
			// PlayerPrefs.GetInt gives 0 for a key never saved, so a fresh install shows no
			// upgrades.
			upgrades = PlayerPrefs.GetInt("UpgradeBounce");
		}
		
		if(myUpgradeType == PrizeUpgradeType.FREEZE)
		{
			upgrades = PlayerPrefs.GetInt("UpgradeFreeze");
		}
		
		if(myUpgradeType == PrizeUpgradeType.RETURNS)
		{
			upgrades = PlayerPrefs.GetInt("UpgradeReturns");
		}
		
		if(myUpgradeType == PrizeUpgradeType.SCRAMBLER)
		{
			upgrades = PlayerPrefs.GetInt("UpgradeScrambler");
		}
		
		if(myUpgradeType == PrizeUpgradeType.MINES)
		{
			upgrades = PlayerPrefs.GetInt("UpgradeMines");
		}
		
		if(myUpgradeType == PrizeUpgradeType.BULLETS)
		{
			upgrades = PlayerPrefs.GetInt("UpgradeBullets");
		}
		
		float offset = 0;
		// Zero upgrades keep offset 0 without dividing; otherwise the level fraction is scaled to
		// at most -0.5, so 2 of 4 levels gives 0.5 * -0.5 = -0.25 on the texture's x offset.
		if(upgrades > 0)
		offset = (float) upgrades / totalNumUpgrades;
		
		offset = offset * -0.5f; 
		
		// renderer.material gives this renderer its own material instance, so the offset does not
		// spread to other buttons using the same asset.
		renderer.material.SetTextureOffset("_MainTex", new Vector2(offset,0));
	}
	
	/// <summary>
	/// Reverses ClickedMe: shows the prompt again, restores the button material and lets the next
	/// ClickedMe take effect.
	/// </summary>
	internal void UnClickedMe()
	{
		touchText.renderer.enabled = true;
		buttonFlopper.SetState(false);
		
		isActive = false;
	}

	internal void SetInfoString(bool hasAvailableUpgrades)
	{
		// The controller's SetUpgradeAmounts runs before any text is written, on every selection.
		upgradesControl.SetUpgradeAmounts();
		
		if(myUpgradeType == PrizeUpgradeType.FREEZE)
		SetFreezeString(hasAvailableUpgrades);
		
		if(myUpgradeType == PrizeUpgradeType.BOUNCE)
		SetBounceString(hasAvailableUpgrades);
		
		if(myUpgradeType == PrizeUpgradeType.RETURNS)
		SetReturnString(hasAvailableUpgrades);
		
		if(myUpgradeType == PrizeUpgradeType.SCRAMBLER)
		SetScramblerString(hasAvailableUpgrades);
		
		if(myUpgradeType == PrizeUpgradeType.MINES)
		SetMinesString(hasAvailableUpgrades);
		
		if(myUpgradeType == PrizeUpgradeType.BULLETS)
		SetBulletsString(hasAvailableUpgrades);
	}

    void SetFreezeString(bool hasAvailableUpgrades)
    {
        textDescriptionTitle.text = "FREEZE-o-MATIC";

        string richText1 = string.Empty;

        richText1 = "Purchase Freeze-o-Matics and\nenemies hit with a non-explosive \nball will be deactivated for a time.\n\n";

		// isEditor picks a text that also names the keyboard key; here the test is written
		// negated, but the device text still goes to non-editor runs.
		if(!isEditor)
		richText1 += "USAGE: Tap the blue icon (as \ndisplayed below) to use the \nFreeze-o-Matic.";
		else
		richText1 += "USAGE: Press 3 or tap the blue icon \n(as displayed below) to use the \nFreeze-o-Matic.";

        // Each of these methods assigns its type's icon material from the controller to the shared
        // picture and flashes it, so the picture matches the last selection.
        iconDisplay.renderer.sharedMaterial = upgradesControl.iconFreeze;

        iconDisplay.FlashMe();

        upgradeInfo.text = richText1;
	}
	
    void SetBounceString(bool hasAvailableUpgrades)
    {
        textDescriptionTitle.text = "BOUNCE HUD";

        string richText1 = string.Empty;

        // The bounce upgrade needs no input, so its text has no editor key variant.
        richText1 = "This handy upgrade will display a \nbounce assistant when you're lining \nup a throw with the ball.";

		richText1 += "\n\nUSAGE: Automatic";

        iconDisplay.renderer.sharedMaterial = upgradesControl.iconBounce;

        iconDisplay.FlashMe();

        upgradeInfo.text = richText1;
    }

    void SetReturnString(bool hasAvailableUpgrades)
    {
        textDescriptionTitle.text = "BALL RETURNS";

        string richText1 = string.Empty;

        richText1 = "A handy helper can return the ball to \nyou. Ball Returns are recharged \nat the beginning of each level.";
		
		// The editor keys 1, 2, 3 and 4 in these texts line up with returns, cloak, freeze and
		// mines.
		if(isEditor)
		richText1 += "\n\nUSAGE: Press 1 or tap the yellow \nicon (as displayed below) to use a \nball return.";
		else
		richText1 += "\n\nUSAGE: Tap the yellow icon \n(as displayed below) to use a \nball return.";

        iconDisplay.renderer.sharedMaterial = upgradesControl.iconReturns;

        iconDisplay.FlashMe();

        upgradeInfo.text = richText1;
	}
	
	void SetScramblerString(bool hasAvailableUpgrades)
    {
        textDescriptionTitle.text = "CLOAK";

        string richText1 = string.Empty;

        richText1 = "Cloaks can make you invisible for a \nfew seconds. They're recharged at the \nbeginning of each level.";
		
		if(isEditor)
		richText1 += "\n\nUSAGE: Press 2 or tap the green icon \n(as displayed on the right) to use \nthe cloak.";
		else
		richText1 += "\n\nUSAGE: Tap the green icon \n(as displayed below) to use \nthe cloak.";

        iconDisplay.renderer.sharedMaterial = upgradesControl.iconCloak;

        iconDisplay.FlashMe();

        upgradeInfo.text = richText1;
	}
	
	void SetMinesString(bool hasAvailableUpgrades)
    {
        textDescriptionTitle.text = "MINES";

        string richText1 = string.Empty;

        richText1 = "Drop a deadly suprise for enemies.\nMines are recharged at the beginning\nof each level.";

		if(isEditor)
		richText1 += "\n\nUSAGE: Press 4 or tap the red \nicon (as displayed on the right) \nto drop a mine.";
		else
		richText1 += "\n\nUSAGE: Tap the red \nicon (as displayed below) \nto drop a mine.";

        iconDisplay.renderer.sharedMaterial = upgradesControl.iconMines;

        iconDisplay.FlashMe();

        upgradeInfo.text = richText1;
	}
	
	void SetBulletsString(bool hasAvailableUpgrades)
    {
        textDescriptionTitle.text = "BULLETS";

        string richText1 = string.Empty;

        // Like bounce, bullets need no input, so the text is the same in editor and device runs.
        richText1 = "Make life a lot easier in Frenzy by upgrading the amount of\nclips you can carry.\n\n";

		richText1 += "\n\nUSAGE: Automatic";

        iconDisplay.renderer.sharedMaterial = upgradesControl.iconBullets;

        iconDisplay.FlashMe();

        upgradeInfo.text = richText1;
    }
}
