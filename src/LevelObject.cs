/*
 * Plain data for one level: name, token counts, par and best times, completion, lock and frenzy
 * flags, number, and info text.
 */
using UnityEngine;

public class LevelObject {

	public string levelname;
	public int numTokens;
	public int tokensCollected;
	public int whichTokensCollected;
	public int parTime;
	public int bestTime;
	public bool isComplete;
	public bool isStarted;
	public bool isLocked;
	public bool isLocked0;
	public int hasFrenzy;
	public bool frenzyComplete;
	public bool frenzyUnlocked;
	public int levelNumber;
	public string[] levelInfo;
	public string[] frenzyInfo;
	
	public LevelObject() {
	}
}
