/*
 * Moves the player into and out of a manhole and shows which holes can be picked. Enter starts a
 * 0.3 second slide to the hole at ground height, then a 0.3 second sink and shrink. When that
 * ends, the player's hole lights green and the others blue through SetClickIndication. Exit runs
 * the rise in reverse and then calls the player's ExitManhole. While a sequence runs, every other
 * hole in the shared level array is flagged disabled so its Update does nothing, trigger contacts
 * on layer 19 tell the player which hole it stands on, and the four public links give neighbours
 * by direction.
 */
using UnityEngine;
public class ManHole : MonoBehaviour
{
    Player thePlayer;
    float transitionMoveLerp;
    float transitionMoveSpeed;
    bool transitionMove;
    Vector3 transitionMoveStart;
    Vector3 transitionMoveEnd;
    float descendLerp;
    float descendSpeed;
    bool descend;
    Vector3 descendEnd;
    Vector3 descendScaleStart;
    Vector3 descendScaleEnd;
    bool ascend;
    float ascendLerp;
    float ascendSpeed;
    ManHole[] manHoles;
    internal bool isOn;
    bool isDisabled;
    internal bool requireExitToActivate;

    public Material clickerMaterialBlue, clickerMaterialYellow;
    Material clickerMaterialGreen;
    GameObject manHoleClicker;
    FXTrigger fx;
    internal int arrayPos;
    AudioControl audioControl;
    bool touchDisplay;

    // World pickup nav properties
    public ManHole manholeLeft;
    public ManHole manholeRight;
    public ManHole manholeUp;
    public ManHole manholeDown;


    // For testing nav
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;

        DrawConnectionGizmos(Vector3.forward, manholeUp);
        DrawConnectionGizmos(Vector3.back, manholeDown);
        DrawConnectionGizmos(Vector3.left, manholeLeft);
        DrawConnectionGizmos(Vector3.right, manholeRight);
    }
    void DrawConnectionGizmos(Vector3 direction, ManHole connection)
    {
        Vector3 position = transform.position + direction * .25f;
        Gizmos.DrawWireCube(position, Vector3.one * .1f);

        if(connection)
        {
            Debug.DrawLine(position, connection.transform.position);
        }
    }

    /// <summary>
    /// Must run before Update, Enter or Exit, since it fills the player, audio and clicker
    /// references they use. Each speed of 1/.3 makes its lerp go from 0 to 1 in 0.3 seconds, about
    /// 18 frames at 60 frames per second. The normal scale that the rise restores is the player's
    /// scale at the time of this call.
    /// </summary>
    internal void Init(ManHole[] levelHoles, int pos)
    {
        GameControl gameControl = Camera.main.GetComponent<GameControl>();
        arrayPos = pos;
        thePlayer = gameControl.thePlayer;
        transitionMoveSpeed = 1f/.3f;
        transitionMoveEnd = transform.position;
        transitionMoveEnd.y = thePlayer.groundPosition;

        descendSpeed = 1f/.3f;
        descendEnd = transform.position;
        descendEnd.y = -0.7f;
        descendScaleStart = thePlayer.transform.localScale;
        descendScaleEnd = new Vector3(.5f, .8f, .5f);

        ascendSpeed = 1f / .3f;

        manHoles = levelHoles;

        // The clicker starts hidden, and the material it has in the scene is kept as the green one
        // that marks the player's hole.
        manHoleClicker = transform.FindChild("ManHoleClicker").gameObject;
        manHoleClicker.renderer.enabled = false;
        clickerMaterialGreen = manHoleClicker.renderer.sharedMaterial;

        fx = GetComponentInChildren<FXTrigger>();

        audioControl = gameControl.GetAudioControl();

    }


    void Update()
    {
        if (!isOn)
        {
            return;
        }

        if(isDisabled)
        {
            return;
        }

        // The phases run in this order within one frame, so when the slide finishes, the descend
        // block below takes its first step in that same frame.
        if (transitionMove)
        {
            transitionMoveLerp += Time.deltaTime * transitionMoveSpeed;

            if (transitionMoveLerp >= 1)
            {
                transitionMoveLerp = 1;
                transitionMove = false;
                descend = true;
            }

            thePlayer.transform.position = Vector3.Lerp(transitionMoveStart, transitionMoveEnd, transitionMoveLerp);
        }

        if (descend)
        {
            descendLerp += Time.deltaTime * descendSpeed;

            // Finishing the descent leaves the player below ground at scale .5/.8/.5, frees the
            // other holes and shows the pick indicators.
            if (descendLerp >= 1)
            {
                descendLerp = 1;
                descend = false;
                isOn = false;
                EnableOtherManholes();
                SetClickIndication();
            }
            thePlayer.transform.position = Vector3.Lerp(transitionMoveEnd, descendEnd, descendLerp);
            thePlayer.transform.localScale = Vector3.Lerp(descendScaleStart, descendScaleEnd, descendLerp);

        }

        if (ascend)
        {
            ascendLerp += Time.deltaTime * ascendSpeed;

            // Finishing the rise hands control back to the player and frees the other holes; Exit
            // has already hidden the indicators.
            if (ascendLerp >= 1)
            {
                ascendLerp = 1;
                ascend = false;
                isOn = false;
                thePlayer.ExitManhole();
                EnableOtherManholes();
            }
            thePlayer.transform.position = Vector3.Lerp(descendEnd, transitionMoveEnd, ascendLerp);
            thePlayer.transform.localScale = Vector3.Lerp(descendScaleEnd, descendScaleStart, ascendLerp);

        }
    }


    internal void SetClickIndication()
    {
        audioControl.PlaySound(AudioAsset.manHoleSelect);
        // The hole holding the player gets the green clicker with the "ManHoleClicker" clip, and
        // every other entry in the array gets the blue one with "ManHoleClickerSpawn".
        foreach(ManHole mh in manHoles)
        {
                        
            if(mh == this)
            {
                mh.IndicateActive(true);
            }
            else
                mh.IndicateActive(false);
        }

    }

    /// <summary>
    /// Only sets the flag. The other holes keep their isOn state, and only their Update reads it.
    /// </summary>
    void DisableOtherManholes()
    {
        foreach (ManHole manHole in manHoles)
        {
            if (manHole != this)
            {
                
                manHole.isDisabled = true;
            }
        }
    }

    void EnableOtherManholes()
    {
        foreach (ManHole manHole in manHoles)
        {
            if (manHole != this)
            {
                manHole.isDisabled = false;
            }
        }
    }

    /// <summary>
    /// Ignored while a sequence on this hole is already running. The slide starts from wherever the
    /// player currently stands.
    /// </summary>
    internal void Enter()
    {
        if (isOn)
        {
            return;
        }
        isOn = true;
        transitionMove = true;
        transitionMoveLerp = 0;
        transitionMoveStart = thePlayer.transform.position;
        descend = false;
        descendLerp = 0;
        ascend = false;
        requireExitToActivate = true;
        DisableOtherManholes();
        audioControl.PlaySound(AudioAsset.manHoleEnter);
        // Clearing this lets the next DisplayTouchIndicator(true) call show the indicator instead
        // of returning early.
        touchDisplay = false;
    }

    /// <summary>
    /// Starts only the rise, from the sunk point below this hole back up to its ground point, so
    /// the player comes up here whichever hole it went down. All clickers are hidden and the exit
    /// effect plays.
    /// </summary>
    internal void Exit()
    {
        if (isOn)
        {
            return;
        }
        isOn = true;
        transitionMove = false;
        descend = false;
        ascend = true;
        ascendLerp = 0;
        requireExitToActivate = true;
        touchDisplay = false;
        DisableOtherManholes();
        foreach(ManHole mh in manHoles)
        {
            mh.IndicateInActive();
        }
        audioControl.PlaySound(AudioAsset.manHoleExit);
        fx.Activate();
    }

    /// <summary>
    /// Reports this hole on every physics step while a layer-19 collider stays inside; leaving
    /// clears the registration with null.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.layer == 19)//Layer is trigger
        {
            thePlayer.RegisterManholeCollision(this);

        }
    }


    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.layer == 19)//Layer is trigger
        {
            thePlayer.RegisterManholeCollision(null);
        }
    }

    internal void IndicateActive(bool hasPlayer)
    {
        manHoleClicker.renderer.enabled = true;
        if (hasPlayer)
        {
            manHoleClicker.animation.Play("ManHoleClicker");
            manHoleClicker.renderer.sharedMaterial = clickerMaterialGreen;
        }
        else
        {
            manHoleClicker.animation.Play("ManHoleClickerSpawn");
            manHoleClicker.renderer.sharedMaterial = clickerMaterialBlue;
        }
    }

    internal void IndicateInActive()
    {
        manHoleClicker.animation.Stop();
        manHoleClicker.renderer.enabled = false;
    }


    /// <summary>
    /// Returns early when the state already matches. Turning on resets the clicker scale to one and
    /// switches it to yellow. Turning off only hides it, and the yellow material stays until
    /// IndicateActive sets green or blue again.
    /// </summary>
    internal void DisplayTouchIndicator(bool on)
    {
        if(touchDisplay == on)
        {
            return;
        }
        touchDisplay = on;
        manHoleClicker.transform.localScale = Vector3.one;
        manHoleClicker.renderer.sharedMaterial = clickerMaterialYellow;
        manHoleClicker.renderer.enabled = on;
    }

    /// <summary>
    /// Returns null when the link for that direction is unset or the direction is not one of the
    /// four.
    /// </summary>
    internal ManHole GetConnectingManhole(Direction whichDirection)
    {
        switch (whichDirection)
        {
            case Direction.Up: return manholeUp;
            case Direction.Down: return manholeDown;
            case Direction.Right: return manholeRight;
            case Direction.Left: return manholeLeft;
            default: return null;
        }
    }
    

}
