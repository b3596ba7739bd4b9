using UnityEngine;

/// <summary>
/// A level marker on the map. nextLevel and previousLevel link the markers into a chain.
/// myLevelObject must be set before Init.
/// </summary>
public class LevelSelectObject : MonoBehaviour
{
	internal bool isBonus;
	
	
	public string levelName;
	private Vector3 playerPosition;

	internal LevelObject myLevelObject;
	
	private Transform starRoot;
	internal Renderer star1;
	private Material starOff;
	
	private FXFade clickFX;
	
	
	public LevelSelectObject nextLevel;
	public LevelSelectObject previousLevel;
	
	void OnDrawGizmos()
	{
		
		Gizmos.color = Color.green;
		// Needs a child named PlayerPosition, or the gizmo draw throws.
		Gizmos.DrawWireCube(transform.FindChild("PlayerPosition").position, Vector3.one * 0.1f);
	}

	
	void OnDrawGizmosSelected()
	{
		// Draw a link between this object and it's next
		// level select object
		if (nextLevel)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position, nextLevel.transform.position);
			
			Gizmos.DrawWireCube(nextLevel.transform.position, Vector3.one * 0.15f);
		}
		
		// Draw a link to the previous level
		if (previousLevel)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(transform.position, previousLevel.transform.position);
			Gizmos.DrawWireCube(previousLevel.transform.position, Vector3.one * 0.15f);
		}
	}

	private void DrawGizmoConnection(Vector3 // Directional vector
		direction, LevelSelectObject connection)
	{

	}
	
	internal void Init()
	{
		isBonus = false;
		
		// Bonus levels have the word 'Bonus' somewhere in the filename
		if (levelName.Contains("Bonus"))
			isBonus = true;

		if (isBonus)
			InitBonus();
		else
			InitNormal();
	}
	

	internal void InitBonus()
	{
		// The position is cached once, so moving the marker later does not change
		// GetPlayerPosition.
		playerPosition = transform.FindChild("PlayerPosition").position;
		
		clickFX = transform.FindChild("LevelSelectClickFX").GetComponent<FXFade>();
		clickFX.SetState(false);
		
		starRoot = transform.FindChild("LevelStars");
		star1 = starRoot.FindChild("star1").renderer;
		
		// turn on the star if it's already been collected
		
		// If the level is locked, dont show any stars
		if (myLevelObject.isLocked == true)
		{
			// turn everything off
			star1.enabled = false;
		}
		else
		{
			star1.enabled = true;
		}
		
		// turn the star off if we have not met the parameters
		starOff = Resources.Load("Materials/LevelSelectStarOff") as Material;
		
		// A bonus level counts as complete on its frenzy alone.
		if (myLevelObject.frenzyComplete == false)
		{
			star1.sharedMaterial = starOff;
		}
	}
	
	internal void InitNormal()
	{
		playerPosition = transform.FindChild("PlayerPosition").position;
		
		starRoot = transform.FindChild("LevelStars");
		star1 = starRoot.FindChild("star1").renderer;
		
		// Load the material we want for when we are off
		starOff = Resources.Load("Materials/LevelSelectStarOff") as Material;
		
		// If the level is locked, dont show any stars
		if (myLevelObject.isLocked == true)
		{
			// turn everything off
			star1.enabled = false;
		}
		else
		{
			star1.enabled = true;
		}
		
		// The star is lit only when frenzy, time and tokens are all complete.
		bool allCompleted = true;
		
			if (CompleteFrenzy() == false)
			{
				allCompleted = false;
			}
		
		if (CompleteTime() == false)
		{
			allCompleted = false;
		}
				
		{
			if (CompleteTokens() == false)
			{
				allCompleted = false;
			}
		}
		
		if (allCompleted == false)
		{
			star1.sharedMaterial = starOff;
		}
		
		// Set up our member variables
		clickFX = transform.FindChild("LevelSelectClickFX").GetComponent<FXFade>();
		clickFX.SetState(false);
	}
	
	
	internal bool CompleteTokens()
	{
		if (myLevelObject.tokensCollected < myLevelObject.numTokens)
		{	
			return false;
		}
		
		return true;
	}
	
	internal bool CompleteTime()
	{
		// A bestTime of -1 means no time is recorded. A time equal to par counts as complete.
		if (myLevelObject.bestTime > myLevelObject.parTime || myLevelObject.bestTime == -1)
		{
			return false;
		}
		
		return true;
	}
	
	internal bool CompleteFrenzy()
	{
		// A hasFrenzy of -1 means the level has no frenzy: it counts as complete but never as
		// unlocked.
		if (myLevelObject.hasFrenzy == -1)
			return true;

		return myLevelObject.frenzyComplete;
	}

	internal bool UnlockedFrenzy()
	{
		if (myLevelObject.hasFrenzy == -1)
			return false;

		return myLevelObject.frenzyUnlocked;
	}

	internal bool Locked()
	{
		return myLevelObject.isLocked;
	}
	
	
	internal void ClickedMe()
	{
		clickFX.Activate();
	}
	
	internal void NotActive()
	{
		clickFX.SetState(false);
	}
	
	internal Vector3 GetPlayerPosition()
	{
		return playerPosition;
	}
	
	/// <summary>
	/// true walks to nextLevel and false to previousLevel. Either may be null at the ends of the
	/// chain.
	/// </summary>
	internal LevelSelectObject GetNextObject(bool up)
	{
		if (up)
			return nextLevel;
		
		return previousLevel;
	}
	
}
