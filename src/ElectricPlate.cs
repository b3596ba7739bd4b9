/*
 * Switches one electric floor plate between off and on. Init must run first: it caches the named
 * child objects, hides the glow and looping particles, remembers the shared material as the off
 * look and disables the kill shape. SetState switches the kill shape, the visuals and the path
 * filter on the plate's DynamicCollision nodes together. TriggerMe adds the activation effect and
 * asks the mission manager to refresh enemy paths.
 */
using UnityEngine;

public class ElectricPlate : MonoBehaviour
{
    public Material materialOn;

    private Material materialOff;
    private Renderer glow;
    private FXTrigger myActivateFX;
    private ParticleEmitter myFXLoop;
    private Renderer myRender;
    private DynamicCollision myDynamicCollision;
    private GameControl gameControl;
    private KillShape myKillShape;

    internal void Init()
    {
        glow = transform.FindChild("ElectricPlateGlow").renderer;
        glow.enabled = false;
        myActivateFX = transform.FindChild("ElectricPlateFX").GetComponent<FXTrigger>();
        myFXLoop = transform.FindChild("ElectricPlateFXLoop").GetComponent<ParticleEmitter>();
        myFXLoop.emit = false;
        myFXLoop.renderer.enabled = false;
        myRender = transform.FindChild("ElectricPlateRender").renderer;
        myDynamicCollision = GetDynamicCollision();
        // Captured before any swap, so SetState(false) can restore it.
        materialOff = myRender.sharedMaterial;

        gameControl = Camera.main.GetComponent<GameControl>();
        myKillShape = GetKillShape();
        myKillShape.SetState(false);
    }

    internal void TriggerMe(bool on)
    {
        SetState(on);

        if (on)
        {
            myActivateFX.Activate();
        }

        // Runs for both on and off, so enemy routes always follow the changed filter state.
        gameControl.missionManager.ForceEnemyPathUpdate();
    }

    internal void SetState(bool on)
    {
        GetKillShape().SetState(on);
        if (on)
        {
            glow.enabled = true;
            myRender.sharedMaterial = materialOn;
            myFXLoop.emit = true;
            myFXLoop.renderer.enabled = true;
            myDynamicCollision.SetMyNodesFilterPath(true);
        }
        else
        {
            glow.enabled = false;
            myRender.sharedMaterial = materialOff;
            myFXLoop.emit = false;
            myFXLoop.renderer.enabled = false;
            myDynamicCollision.SetMyNodesFilterPath(false);
        }
    }

    internal void InitCollision()
    {
        GetDynamicCollision().SetMyNodes(true);
        collider.isTrigger = true;
    }

    private DynamicCollision GetDynamicCollision()
    {
        // Unity treats a missing or destroyed component as false here, so the lookup is retried
        // until a component is found.
        if (!myDynamicCollision)
        {
            myDynamicCollision = GetComponent<DynamicCollision>();
        }
        return myDynamicCollision;
    }

    private KillShape GetKillShape()
    {
        if (myKillShape)
            return myKillShape;
        myKillShape = transform.FindChild("ElectricPlateKillShape").GetComponent<KillShape>();
        return myKillShape;
    }
}
