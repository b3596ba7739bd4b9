/*
 * Completes once as many enemies have been destroyed as the mission manager lists. Init collects
 * the enemies flagged startsInactive into a respawn queue. Each DestroyedEnemy call lowers the
 * live count and, while enemies remain, spawns the next queued enemy in list order.
 */
using UnityEngine;

public class ObjectiveDestroyAllEnemies : Objective {
	
	Enemy[] enemyList;
	public Enemy[] respawnList;
	int currentRespawnPos;
	int totalEnemiesAlive;
	
	internal override void Init() {
		enemyList = missionManager.enemyList;
		System.Collections.Generic.List<Enemy> inactiveEnemies = new System.Collections.Generic.List<Enemy>();
		for (int i = 0; i < enemyList.Length; i++)
		{
			if (enemyList[i].startsInactive)
			{
				inactiveEnemies.Add(enemyList[i]);
			}
		}
		respawnList = inactiveEnemies.ToArray();
		if (respawnList == null)
		{
			respawnList = new Enemy[0];
		}
		
		// The count includes the inactive enemies. For example, 3 active and 2 inactive gives 5,
		// so the queued respawns must also be destroyed.
		totalEnemiesAlive = enemyList.Length;
	}
	
	internal void DestroyedEnemy()
	{
			totalEnemiesAlive--;
		if (totalEnemiesAlive <= 0)
		{
			CompletedMe();
			return;
		}
		
		if (currentRespawnPos < respawnList.Length)
		{
			missionManager.SpawnEnemy(respawnList[currentRespawnPos]);
			currentRespawnPos++;
		}
	}
	
	void OnDrawGizmos () {
			Gizmos.DrawIcon(transform.position, "DestroyAllEnemies.png");
	}
}
