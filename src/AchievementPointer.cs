/*
 * Pairs one achievement kind with two completion flags, both false until set elsewhere.
 */
using UnityEngine;

public class AchievementPointer {
	
	public WhichAchievement achievementType;
	public bool gameCenterComplete;
	public bool facebookComplete;
	
	public AchievementPointer( WhichAchievement type ) {
		achievementType = type;
		gameCenterComplete = false;
		facebookComplete = false;
	}
}
