/*
 * Completes on any frame in which every enemy in whichEnemies reports isDead. An empty array
 * counts as all dead.
 */
using UnityEngine;

public class ObjectiveDestroyEnemies : Objective {
	
	public Enemy[] whichEnemies;
	
	void OnDrawGizmos () {
			Gizmos.DrawIcon(transform.position, "DestroyEnemies.png");
	}
	
	void Update () {
		if (!isActive) return;
		bool allEnemiesDead = true;
		foreach (Enemy enemy in whichEnemies)
		{
			if (!enemy.isDead)
			{
				allEnemiesDead = false;
			}
		}
		if (allEnemiesDead)
		{
			CompletedMe();
		}
	}
}
