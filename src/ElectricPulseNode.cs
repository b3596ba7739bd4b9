/*
 * Shows an editor icon at each pulse node's position.
 */
using UnityEngine;

public class ElectricPulseNode : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "ElectricPulse.png");
    }
}
