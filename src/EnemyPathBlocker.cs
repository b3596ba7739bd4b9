/*
 * Draws an editor gizmo: a translucent yellow wire box over its collider bounds, plus an icon.
 */
using UnityEngine;

public class EnemyPathBlocker : MonoBehaviour
{
	public EnemyPathBlocker()
	{
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(1f, 1f, 0f, 0.4f);
		Gizmos.DrawWireCube(base.collider.bounds.center, base.collider.bounds.extents * 2f);
		Gizmos.DrawIcon(base.transform.position, "PathBlocker.png");
	}
}
