using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveSetPlayerPrefFlags
//
// This script lets you turn on and off scripts for the LevelObject file
//---------------------------------------------------------------------------- 
public class ObjectiveSetPlayerPrefFlags : Objective
{
	public string[] preferenceName;
	public int[] preferenceFlag;
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "SetPlayerPrefs.png");
	}
	/// <summary>
	/// preferenceFlag needs at least as many entries as preferenceName.
	/// </summary>
	internal override void Init()
	{
		for(int i = 0; i < preferenceName.Length; i ++) {
			PlayerPrefs.SetInt(preferenceName[i], preferenceFlag[i]);
		}
		CompletedMe();
	}
}
