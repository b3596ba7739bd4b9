/*
 * Records the final boss's continueBossMission counter in Init and completes on the first frame
 * that counter differs, in either direction.
 */
using UnityEngine;

public class ObjectiveDamageBossFinal : Objective {
	
	public EnemyBoss enemyBoss;
	int startLives;
	
	internal override void Init() {
		startLives = enemyBoss.continueBossMission;
	}
	
	void OnDrawGizmos () {
			Gizmos.DrawIcon(transform.position, "DamageBoss.png");
	}
	
	void Update () {
		if (!isActive) return;
		if (startLives != enemyBoss.continueBossMission)
		{
			CompletedMe();
		}
	}
}
