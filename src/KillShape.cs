/*
 * Trigger volume that, while switched on through SetState, kills a Player on layer 11 and destroys
 * an Enemy on layer 15 every physics step they stay inside, and marks layer-15 enemies as inside
 * or outside it on entry and exit.
 */
using UnityEngine;

public class KillShape : MonoBehaviour {
	internal bool isOn;
	/// <summary>
	/// Passed to Player.KillMe with the shape's position; LaserBeam.Init sets it to 2.
	/// </summary>
	internal int deathType = 1;
	
	internal void SetState(bool on)  {
		isOn = on;
	}
	
	void OnTriggerStay (Collider other) {
		
		if (!isOn) return;
		if (other.gameObject.layer == 11) {
			Player player = other.GetComponent<Player>();
			if (player) {player.KillMe(transform.position, deathType);} 
		}
		if (other.gameObject.layer == 15) {
			Enemy blob = other.GetComponent<Enemy>();
			blob.DestroyMe(true, other.transform.position);
		}
	}
	
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.layer == 15) {
			Enemy blob = other.GetComponent<Enemy>();
			blob.inKillShapeVolume = true;
		}
	
	}
	
	void OnTriggerExit (Collider other) {
		if (other.gameObject.layer == 15) {
			Enemy blob = other.GetComponent<Enemy>();
			blob.inKillShapeVolume = false;
		}
	
	}
}
