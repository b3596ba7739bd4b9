/*
 * Spawns each listed enemy that is not already active, then completes at once.
 */
using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveSpawnEnemy
//
// This script spawns enemies, either to last or to never return.
//---------------------------------------------------------------------------- 
public class ObjectiveSpawnEnemy : Objective
{
	public Enemy[] whichEnemies;
	public EnemySpawnerRevenge[] whichSpawners;
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "SpawnEnemy.png");
		Gizmos.color = Color.grey;
		if(whichSpawners.Length != 0) {
			foreach(EnemySpawnerRevenge e in whichSpawners) {
				Gizmos.DrawLine(transform.position, e.transform.position);
			}
		}
	}
	internal override void Init()
	{
		base.Init();
		for(int i = 0; i < whichEnemies.Length; i ++) {
			if(whichEnemies[i].isActive) continue;
			// When spawners are listed, enemy i uses spawner i, so whichSpawners needs at least as
			// many entries as whichEnemies. With none listed, the one-argument SpawnEnemy is used.
			if(whichSpawners.Length != 0) {
				missionManager.SpawnEnemy(whichEnemies[i], whichSpawners[i]);
			} else {
				missionManager.SpawnEnemy(whichEnemies[i]);
			}
		}
		CompletedMe();
	}
}
