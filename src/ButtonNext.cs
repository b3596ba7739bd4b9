/*
 * Leaves a finished level by freeing memory, refreshing prize data and choosing the next scene
 * from prize, token and time results.
 */
using UnityEngine;

public class ButtonNext : ButtonBase
{

    internal override void ClickedButton ()
    {
        LevelList levelList = Camera.main.GetComponent <LevelList> ();
        GameControl gameControl = Camera.main.GetComponent <GameControl> ();
        MissionManager missionManager = gameControl.missionManager;
        System.GC.Collect ();
        Resources.UnloadUnusedAssets ();
        levelList.InitPrizeData ();
        levelList.CheckNewPrizes ();
        // This is checked first and only once. It marks the grand prize shown, sets prize 59 and
        // returns before the achievements check.
        if (levelList.currentLevel.levelNumber == 39 &&
            PlayerPrefs.GetInt ("ShownSS_GrandPrize") == 0) {
            PlayerPrefs.SetInt ("ShownSS_GrandPrize", 1);
            PlayerPrefs.SetInt ("Prize" + 59, 1);
            fadePlane.LoadLevel ("FinalPrize");
            return;
        }
        print ("NUM PRIZES: " + levelList.newPrizeList.Count);
        // No new prizes and no tokens go to SSTime the first time the time is within par, and to
        // LevelSelect otherwise. Tokens go to Bonus, and new prizes go to Prizes.
        if (levelList.newPrizeList.Count == 0) {
            if (missionManager.numTokensCollected == 0) {
                if (missionManager.timeTaken <= missionManager.timePar &&
                    PlayerPrefs.GetInt ("ShownTimeSS") == 0) {
                    PlayerPrefs.SetInt ("ShownTimeSS", 1);
                    fadePlane.LoadLevel ("SSTime");
                    return;
                } else
                    fadePlane.LoadLevel ("LevelSelect");
            } else {
                fadePlane.LoadLevel ("Bonus");
            }
        } else {
            fadePlane.LoadLevel ("Prizes");
        }
        // The SSTime and FinalPrize branches return before this check.
        gameControl.achievementsControl.CheckAchievements ();
    }

    /// <summary>
    /// Re-enables input and shows every child mesh.
    /// </summary>
    public override void Activate ()
    {
        isActive = true;
        MeshRenderer[] renderers = GetComponentsInChildren <MeshRenderer> ();
        foreach (MeshRenderer renderer in renderers)
            renderer.enabled = true;
    }
}
