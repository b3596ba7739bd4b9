/*
 * Marks a point in the scene with the PlayerStart.png gizmo icon.
 */
using UnityEngine;

public class SpawnPlayerPosition : MonoBehaviour
{

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "PlayerStart.png");
    }

}
