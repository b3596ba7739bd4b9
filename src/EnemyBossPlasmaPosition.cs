/*
 * Draws an editor icon marking each point where boss plasma spawns.
 */
using UnityEngine;

public class EnemyBossPlasmaPosition : MonoBehaviour 
{
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position,"Generic.tga");
	}
}
