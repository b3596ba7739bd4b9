/*
 * Marks one turret muzzle point; the turret fires only from active ones, which draw cyan in the
 * editor, while inactive ones draw red and are hidden.
 */
using UnityEngine;

public class EnemyPlasmaTurretGun : MonoBehaviour {

	public bool isActive = true;
	
	private void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		if (isActive == false)
			Gizmos.color = Color.red;
		
		Gizmos.DrawCube(transform.position, Vector3.one * 0.05f);
	}
	
	private void Awake() {
		// renderer
		if (isActive == false)
			renderer.enabled = false;
	}
}
