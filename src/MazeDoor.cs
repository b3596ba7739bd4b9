/*
 * Opens and closes a maze door and keeps the path grid in step with it. Init finds the grid nodes
 * inside the door's path volume once. Each open or close then plays a clip and toggles the
 * collider. It also sets those nodes to true on open and false on close, and sets the occluder and
 * dynamic collision to match. The animated versions also play a sound; the instant ones do not.
 */
using UnityEngine;

public class MazeDoor :  MonoBehaviour
{

    public bool startsOpen;
    Int2[] gridAABB;
    PathGrid pathGrid;
    GameObject arrow;
    Renderer arrowRender;
    AudioControl audioControl;
    Occluder myOccluder;
    DynamicCollision dynamicCollision;


    /// <summary>
    /// Needs gameControl.pathGrid to be ready, since the node box computed here is reused by every
    /// later open or close. The volume object is then deactivated. OpenInstant runs before the
    /// arrow lookup, so a door that starts open is already open when Init returns.
    /// </summary>
    internal void Init(GameControl gameControl)
    {
        Bounds bounds = transform.FindChild("MazeDoor_PathVolume").renderer.bounds;
        
        pathGrid = gameControl.pathGrid;
        gridAABB = new Int2[] { new Int2(-1, -1), new Int2(-1, -1) }; //First holds lower left corner, second holds upperRight
        pathGrid.FindNodesInVolume(bounds, ref gridAABB);
        audioControl = gameControl.GetAudioControl();
        transform.FindChild("MazeDoor_PathVolume").gameObject.SetActive(false);

        myOccluder = GetComponentInChildren<Occluder>();

        if (myOccluder)
        {
            myOccluder.renderer.enabled = false;
        }

        dynamicCollision = GetComponent<DynamicCollision>();

        if (startsOpen)
        {
            OpenInstant();
        }

        arrow = transform.FindChild("MazeDoorArrow").gameObject;
        arrowRender = arrow.GetComponentInChildren<Renderer>();
        arrowRender.enabled = false;

    }

    internal void OpenInstant()
    {
        animation.Play("MazeDoor_open");
        collider.enabled = false;
        pathGrid.SetNodesInVolumeToState(gridAABB, true);
        if (myOccluder)
        {
            myOccluder.deactivated = true;
        }
        if (dynamicCollision)
        {
            dynamicCollision.SetMyNodes(true);
        }
    }
    internal void CloseInstant()
    {
        animation.Play("MazeDoor_close");
        collider.enabled = true;
        if (myOccluder)
        {
            myOccluder.deactivated = false;
        }
        pathGrid.SetNodesInVolumeToState(gridAABB, false);
        if (dynamicCollision)
        {
            dynamicCollision.SetMyNodes(false);
        }
    }

    internal void Close()
    {
        animation.Play("MazeDoor_closeAnim");
        collider.enabled = true;
        pathGrid.SetNodesInVolumeToState(gridAABB, false);
        audioControl.PlaySound(AudioAsset.doorClose);
        if (myOccluder)
        {
            myOccluder.deactivated = false;
        }
        if (dynamicCollision)
        {
            dynamicCollision.SetMyNodes(false);
        }


    }

    internal void Open()
    {
        animation.Play("MazeDoor_openAnim");
        collider.enabled = false;
        pathGrid.SetNodesInVolumeToState(gridAABB, true);
        audioControl.PlaySound(AudioAsset.doorOpen);
        if (myOccluder)
        {
            myOccluder.deactivated = true;
        }
        if (dynamicCollision)
        {
            dynamicCollision.SetMyNodes(true);
        }

    }

    /// <summary>
    /// Shows the arrow, plays Spawn, and queues Loop to start once Spawn finishes.
    /// </summary>
    internal void ActivateArrow()
    {
        arrowRender.enabled = true;
        arrow.animation.Play("Spawn");
        arrow.animation.PlayQueued("Loop");
    }
}
