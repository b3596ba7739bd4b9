/*
 * Every frame, turns this object's first child so that its forward points from the player toward
 * this object's spot, with that spot held at the player's starting height. On low-quality iPhone
 * settings the component switches itself off before any setup, so Update never runs.
 */
using UnityEngine;


public class MazeCamera : ObjectBase
{
    Transform head;
    Player thePlayer;
    Vector3 myPosition;

    void Start()
    {
        if (IsIphoneLowQuality())
        {
            enabled = false;
            return;
        }

        head = transform.GetChild(0);

        GameControl gameControl = Camera.main.GetComponent<GameControl>();

        thePlayer = gameControl.thePlayer;

        myPosition = transform.position;
        myPosition.y = thePlayer.transform.position.y;
    }
    void Update()
    {
        Vector3 direction = myPosition - thePlayer.transform.position;
        head.transform.rotation = Quaternion.LookRotation(direction);
    }
}
