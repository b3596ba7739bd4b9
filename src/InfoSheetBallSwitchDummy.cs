/*
 * Marks a point for info sheets, drawn as a small white cube in the scene view.
 */
using UnityEngine;

public class InfoSheetBallSwitchDummy : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawCube(transform.position, Vector3.one * 0.1f);
    }
}
