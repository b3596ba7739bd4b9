/*
 * Draws blue editor lines from each spawn-position child to its matching target under ExitMenu, so
 * the gem, token and time spawn points can be lined up by eye; it has no effect at runtime.
 */
using UnityEngine;

public class FinishedLevelGroup : MonoBehaviour {
	
	
	void OnDrawGizmos () {//Just a visual aide for position matching
		
		Vector3 gemSpawn = transform.FindChild("GemSpawnPosition").position;
		Vector3 tokenSpawn = transform.FindChild("TokenSpawnPosition").position;
		Vector3 timeSpawn = transform.FindChild("TimeSpawnPosition").position;
		
		GameObject exitMenu = transform.FindChild("ExitMenu").gameObject;
		Vector3 gemSpot = exitMenu.transform.FindChild("GemHud").position;
		Vector3 tokenSpot = exitMenu.transform.FindChild("Token").position;
		Vector3 timeSpot = exitMenu.transform.FindChild("Clock").position;
		
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(gemSpawn, gemSpot);
		Gizmos.DrawLine(tokenSpawn, tokenSpot);
		Gizmos.DrawLine(timeSpawn, timeSpot);
	}
	
}
