/*
 * Completes on the first active frame in which the game's fade plane is no longer on.
 */
using UnityEngine;

public class ObjectiveWaitFadePlane : Objective
{

    void OnDrawGizmos(){
        Gizmos.DrawIcon(transform.position,"FadePlane.png");
    }
    
    void Update () {
		if (!isActive) return;
        if (!gameControl.fadePlane.isOn) CompletedMe();    
    }
}
