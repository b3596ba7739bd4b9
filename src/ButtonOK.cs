/*
 * OK button that finishes the current prompt by feeding the player mouse flags, resetting its path
 * and turning off touch controls, then hiding itself.
 */
using UnityEngine;

public class ButtonOK : ButtonBase
{
    internal bool hasBeenClicked;

    Player thePlayer;

    internal override void CustomInit ()
    {
        thePlayer = Camera.main.GetComponent <GameControl> ().thePlayer;
    }

    /// <summary>
    /// Clears the click marker so the next prompt can tell when it is dismissed.
    /// </summary>
    internal void PrepareForSpeech ()
    {
        hasBeenClicked = false;
    }

    void Update ()
    {
        
    }

    internal override void ClickedButton (int touchID)
    {
        thePlayer.rightMouseUpFlag = true;
        thePlayer.rightMouseDown = true;
        thePlayer.mouseUpFlag = true;
        thePlayer.mouseDown = true;
        thePlayer.ResetPathPosition ();
        thePlayer.touchZone.Deactivate ();
        thePlayer.myTouchPad.Deactivate ();
        thePlayer.RegisterButtonPressed (touchID, transform.position);
        hasBeenClicked = true;
        // The button turns itself off after one press, and Activate has to be called before it can
        // be used again.
        Deactivate ();
    }

    public override void Activate ()
    {
        isActive = true;
        // Also sets mouseUpFlag so a press still held from before doesn't count as a new click.
        mouseUpFlag = true;
        MeshRenderer[] renderers = GetComponentsInChildren <MeshRenderer> ();
        foreach (MeshRenderer renderer in renderers)
            renderer.enabled = true;
    }
}
