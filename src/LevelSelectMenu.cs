/*
 * Switches a level info panel between a normal layout and a bonus layout by swapping the panel's
 * material and turning child renderers on or off. Init caches the children by name and must run
 * before SetBonusMode or SetNormalMode, since both use those cached references without null
 * checks.
 */
using UnityEngine;

public class LevelSelectMenu : MonoBehaviour
{
	public Material bonusMaterial;
	/// <summary>
	/// Taken from the panel's shared material in Init so SetNormalMode can put it back after bonus
	/// mode replaces it.
	/// </summary>
	private Material normalMaterial;
	
	// Star and time texts
	private TextMesh frenzyText1;
	private TextMesh frenzyText2;
	private TextMesh frenzyModeTitle;
	private Renderer starFrenzy;
	private Renderer starFrenzyBackdrop;
	private Renderer starTime;
	private Renderer starToken;
	private TextMesh textLevelBestTime;
	private TextMesh textLevelParTime;
	private TextMesh textLevelTokens;
	
	private TextMesh textBonusInfo;
	private Renderer starBonus;
	private Renderer starBonusBackdrop;


	
	
	internal void Init()
	{
		// Init has to run before any SetBonusMode call, or this would pick up the bonus material
		// as the normal one.
		normalMaterial = renderer.sharedMaterial;
		
		// Each child is found by its exact name; if one is missing, FindChild returns null and the
		// chained call throws, so the prefab must keep these names.
		frenzyText1 = transform.FindChild("FrenzyText1").GetComponent<TextMesh>();
		frenzyText2 = transform.FindChild("FrenzyText2").GetComponent<TextMesh>();
		frenzyModeTitle = transform.FindChild("FrenzyModeTitle").GetComponent<TextMesh>();
		starFrenzy = transform.FindChild("StarFrenzy").renderer;
		starFrenzyBackdrop = transform.FindChild("StarFrenzyBackdrop").renderer;
		starTime = transform.FindChild("StarTime").renderer;
		starToken = transform.FindChild("StarToken").renderer;
		textLevelBestTime = transform.FindChild("TextLevelBestTime").GetComponent<TextMesh>();
		textLevelParTime = transform.FindChild("TextLevelParTime").GetComponent<TextMesh>();
		textLevelTokens = transform.FindChild("TextLevelTokens").GetComponent<TextMesh>();
		
		textBonusInfo = transform.FindChild("TextBonusInfo").GetComponent<TextMesh>();
		starBonus = transform.FindChild("StarBonus").renderer;
		starBonusBackdrop = transform.FindChild("StarBonusBackdrop").renderer;
	}
	
	/// <summary>
	/// Hides every normal-mode element and shows only the bonus backdrop and info text; starBonus
	/// is not touched here.
	/// </summary>
	internal void SetBonusMode()
	{
		renderer.material = bonusMaterial;
		
		frenzyText1.renderer.enabled = false;
		frenzyText2.renderer.enabled = false;
		frenzyModeTitle.renderer.enabled = false;

		starFrenzy.enabled = false;
		starFrenzyBackdrop.enabled = false;
		starTime.enabled = false;
		starToken.enabled = false;
		textLevelBestTime.renderer.enabled = false;
		textLevelParTime.renderer.enabled = false;
		textLevelTokens.renderer.enabled = false;
		
		// turn on the other stuff
		starBonusBackdrop.enabled = true;
		textBonusInfo.renderer.enabled = true;
	}
	
	/// <summary>
	/// Undoes SetBonusMode and also hides starBonus, so after this call all three bonus elements
	/// are off.
	/// </summary>
	internal void SetNormalMode()
	{
		renderer.material = normalMaterial;
		
		// Standard level stuff
		frenzyText1.renderer.enabled = true;
		frenzyText2.renderer.enabled = true;
		frenzyModeTitle.renderer.enabled = true;
		
		starFrenzy.enabled = true;
		starFrenzyBackdrop.enabled = true;
		starTime.enabled = true;
		starToken.enabled = true;
		textLevelBestTime.renderer.enabled = true;
		textLevelParTime.renderer.enabled = true;
		textLevelTokens.renderer.enabled = true;
		
		// Bonus stuff
		starBonus.enabled = false;
		starBonusBackdrop.enabled = false;
		textBonusInfo.renderer.enabled = false;
	}
}
