/*
 * Runs once in Init. It gives every charger unlimited charges and a recharge and sets every enemy
 * spawner's masterTimeBeforeSpawns to SetNewSpawnTime. It then completes at once.
 */
using UnityEngine;

public class ObjectiveUnlockBallChargers : Objective
{
	public float SetNewSpawnTime = 5f;
	
	void OnDrawGizmos(){
        Gizmos.DrawIcon(transform.position,"ChargeSpawn.png");
    }
    
    internal override void Init(){
		foreach	(PlayerBallCharger c in missionManager.playerBallChargers){
			c.unlimitedCharges = true;
			c.Recharge(true);
		}
		
		foreach (EnemySpawner c in missionManager.enemySpawners){
			c.masterTimeBeforeSpawns = SetNewSpawnTime;
		}
		
		CompletedMe();
    }
}
