/*
 * Shows an info popup on the child "SwitchesActive" renderer with a material picked by mode, then
 * plays this object's animation. Awake caches both child renderers, the material the child starts
 * with, and two positions: the starting position and the same point moved along z by
 * offsetDistance. Activate uses the player's screen height to choose between those two positions.
 * Finished hides both renderers, and PlaySound plays the info-text sound through the AudioControl
 * taken from GameControl.
 */
using UnityEngine;

public class SwitchesActive : MonoBehaviour {

    Renderer render;
    Renderer blurRender;
    public Material chargesMaterial;
    public Material exitMaterial;
    /// <summary>
    /// Holds the child's starting material so that Switches mode can put it back after Chargers or
    /// Exit has swapped it out.
    /// </summary>
    Material switchesMaterial;

    
    public float offsetDistance;
    
    Vector3 normalPosition;
    Vector3 offsetPosition;

    GameControl gameControl;
    AudioControl audioControl;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;

        Vector3 offsetPos = transform.position;
        offsetPos.z += offsetDistance;

        Gizmos.DrawLine(transform.position, offsetPos);

        Gizmos.DrawWireCube(offsetPos, Vector3.one * 0.1f);
    }

	void Awake () {
        render = transform.FindChild("SwitchesActive").renderer;
        switchesMaterial = render.sharedMaterial;
        blurRender = transform.FindChild("SwitchesActiveBlurred").renderer;

        render.enabled = false;
        blurRender.enabled = false;

        normalPosition = transform.position;

        offsetPosition = normalPosition;
        // Both positions are fixed in Awake, so moving the object later does not change where
        // Activate puts it.
        offsetPosition.z += offsetDistance;

        gameControl = Camera.main.GetComponent<GameControl>();
        audioControl = gameControl.GetAudioControl();

	}

    internal void Activate(SwitchesActiveMode mode)
    {
        Vector3 playerPosition = gameControl.thePlayer.transform.position;
        Vector3 playerPositionScreenPosition = Camera.main.WorldToScreenPoint(playerPosition);
        
        float screenHeight =  Camera.main.GetScreenHeight();
        
        bool isMoveDown = false;

        // Screen y grows upward from the bottom. For example, with a screen height of 800, a
        // player at screen y 300 is in the lower half, so the popup goes to offsetPosition.
        if (playerPositionScreenPosition.y < screenHeight / 2)
        {
            isMoveDown = true;
        }

        // If the mode matches none of the three checks, the renderer keeps whatever material it
        // had before.
        if (mode == SwitchesActiveMode.Chargers)
        {
            render.sharedMaterial = chargesMaterial;
        }

        if (mode == SwitchesActiveMode.Switches)
        {
            render.sharedMaterial = switchesMaterial;
        }

        if (mode == SwitchesActiveMode.Exit)
        {
            render.sharedMaterial = exitMaterial;
        }

        if (isMoveDown)
        {
            transform.position = offsetPosition;
        }
        else
        {
            transform.position = normalPosition;
        }

        // Activate does not enable either renderer; it only sets the material and position and
        // then plays the animation.
        animation.Play();
    }

    public void Finished()
    {
        render.enabled = false;
        blurRender.enabled = false;
    }

    public void PlaySound()
    {
        audioControl.PlaySound(AudioAsset.showInfoText);
    }
}
