using UnityEngine;

/// <summary>
/// A path segment or a single token on the map. Its first child, if it has one, is the token icon.
/// </summary>
public class LevelSelectPath : MonoBehaviour
{
	internal bool isActive;
	
	// Used to flash the path when the power playes walks over it
	private float overallTime = 2.0f;
	private	float flashSpeed = 0.125f;
	private float flashTimer;
	
	// Tokens are organised in a pretty shit way at the moment
	// Tokens and the frenzy icon (if there is one) is stored as a child
	// of the path 
	private Renderer revengeToken;
	public Material tokenMaterialFinished;
	
	
	private Material[] materialsOn;
	private Material[] materialsOff;
	private bool isRevengeToken;
	
	void Awake()
	{
		// Names containing RevengeToken or BonusToken are shown or hidden whole. Other paths swap
		// between two material sets.
		if (name.Contains("RevengeToken") == true)
		{
			isRevengeToken = true;
		}
		
		if (name.Contains("BonusToken") == true)
		{
			isRevengeToken = true;
		}
	
		if (isRevengeToken == false)
		{
			// The off set has two slots, token at 0 and path at 1, matching a renderer that has
			// two materials.
			materialsOff = new Material[2];
			
			materialsOn = renderer.sharedMaterials;
			materialsOff[1] = Resources.Load("Materials/LevelSelectPathOff") as Material;
			materialsOff[0] = Resources.Load("Materials/LevelSelectTokenOff") as Material;
		}
	}
	
	void GetToken()
	{
		if (revengeToken)
			return;
		
		if (transform.GetChildCount() > 0)
		{
			revengeToken = transform.GetChild(0).renderer;
		}
	}
	
	internal void SetState(bool on, bool showFrenzyIcon, bool frenzyComplete)
	{
		GetToken();
		
		if (isRevengeToken == false)
		{
			// Turn the token on or off, depending on whether a level has been
			// completed
			if (on == true)
			{
				renderer.sharedMaterials = materialsOn;
			}
			else
			{
				renderer.sharedMaterials = materialsOff;
			}
		}
		else
		{
			// Individual token control
			renderer.enabled = on;
		}
		
		
		
		if (revengeToken)
		{
		
			// The icon shows only when the path is on and showFrenzyIcon is set. frenzyComplete
			// swaps in the finished material, and this method never swaps it back.
			revengeToken.enabled = false;
			if (on == true)
			{
				// Tokens can optionally have a frenzy icon, that it off
				// by default and only enabled if a frenzy has been unlocked
				if (showFrenzyIcon == true)
				{
					revengeToken.enabled = true;
					
					if (frenzyComplete)
					{
						revengeToken.sharedMaterial = tokenMaterialFinished;
					}
				}
			}
		}

	}
	
	void Update()
	{
		if (isActive == false)
			return;
		
		// Visibility toggles every 0.125 s. overallTime is set only by its field initialiser;
		// FlashOn does not reset it.
		overallTime -= Time.deltaTime;
		flashTimer -= Time.deltaTime;
		
		if (flashTimer <= 0.0f)
		{
			flashTimer = flashSpeed;
			renderer.enabled = !renderer.enabled;
		}
		
		if (overallTime <= 0.0f)
		{
			renderer.enabled = true;
			isActive = false;
		}
	}
	
	internal void FlashOn()
	{
		isActive = true;
		flashTimer = flashSpeed;
	}
	
	internal void ActivateRevengeToken()
	{
		if (revengeToken)
		{
			// The token starts at zero scale so its animation can grow it.
			revengeToken.transform.localScale = Vector3.zero;
			revengeToken.enabled = true;
			revengeToken.animation.Play();
		}
	}
	
	public void SetFinishedMaterial()
	{
		renderer.sharedMaterial = tokenMaterialFinished;
	}
	
	internal void UnlockBonusToken()
	{
		animation.Play("BonusTokenUnlocked");
	}
}
