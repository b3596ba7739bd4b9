/*
 * Completes as soon as the stage boss's life count differs from the value recorded in Init or
 * reaches zero, so losing a single life is enough.
 */
using UnityEngine;

public class ObjectiveDamageBoss : Objective {
	
	public EnemyStageBoss enemyStageBoss;
	int startLives;
	
	internal override void Init() {
		startLives = enemyStageBoss.numLives;
	}
	
	void OnDrawGizmos () {
			Gizmos.DrawIcon(transform.position, "DamageBoss.png");
	}
	
	void Update () {
		if (!isActive) return;
		if (startLives != enemyStageBoss.numLives)
		{
			CompletedMe();
		}
		if (enemyStageBoss.numLives == 0)
		{
			CompletedMe();
		}
	}
}
