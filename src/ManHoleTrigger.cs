/*
 * Disables its collider when IsEditor reports true; otherwise finds the ManHole on its parent.
 */
using UnityEngine;

public class ManHoleTrigger : ObjectBase
{
    internal ManHole myManhole;

    void Awake()
    {
        if (IsEditor())
        {
            collider.enabled = false;
        }
        else
        {
            myManhole = transform.parent.GetComponent<ManHole>();
        }
    }

}
