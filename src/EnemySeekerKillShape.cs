/*
 * Trigger that makes its parent enemy kill the player when a layer-11 collider enters, unless the
 * enemy is frozen.
 */
using UnityEngine;

public class EnemySeekerKillShape : MonoBehaviour {
	
	public EnemyType enemyType = EnemyType.Seeker;
	private Enemy enemy;
	
    private void Awake() {
		// Needs a parent that holds an Enemy component.
		enemy = transform.parent.GetComponent<Enemy>();
	}
	
	private void OnTriggerEnter(Collider other) {
		if (enemy.isFrozen == true) {
			return;
		}
		
		if (other.gameObject.layer == 11) {
			enemy.KillPlayer(enemyType);
		}
	}
}
