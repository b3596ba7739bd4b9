/*
 * Spawns the gem group unless dontSpawnGems is set. It then completes at once when onlySpawnGems
 * is set, when the group has cascaded if continueAfterCascade is set, or when every gem is
 * collected. Applause plays only on the collected path.
 */
using UnityEngine;

public class ObjectiveCollectGems : Objective {
	
	public GemGroup myGemGroup;
	public bool onlySpawnGems;
	public bool dontSpawnGems;
	public bool continueAfterCascade;
	
	internal override void Init() {
		if (!dontSpawnGems)
		{
			myGemGroup.Activate();
		}
		gameControl.guiControl.CheckInfoStatus();
		if (onlySpawnGems)
		{
			CompletedMe();
		}
	}
	
	void OnDrawGizmos () {
			Gizmos.DrawIcon(transform.position, "GemsMission.png");
			Gizmos.color = new Color(1,1,1,0.4f);
			if (myGemGroup)
			{
				Gizmos.DrawLine(transform.position, myGemGroup.transform.position);
			}
	}
	
	void Update () {
		if (!isActive) return;
		if (continueAfterCascade)
		{
			if (myGemGroup.HasCascaded())
			{
				CompletedMe();
			}
		}
		if (myGemGroup.allGemsCollected)
		{
			audioControl.PlayApplause(false);
			CompletedMe();
		}
	}
}
