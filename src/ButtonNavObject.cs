/*
 * Lets the keyboard, a controller or the mouse move a highlight around a graph of menu buttons and
 * press the highlighted one. Each instance wraps the ButtonBase on the same object and links to
 * neighbours through eight direction slots, each with an alternate. Only the highlighted instance
 * reads directions and select input. The others watch the mouse and take the highlight when the
 * pointer ray hits their collider. Start writes default bindings to PlayerPrefs if they are
 * missing and loads them into parallel arrays, which InputSetBools refreshes every frame; two
 * reset flags make movement and selection wait for the input to be released.
 */
using UnityEngine;

public class ButtonNavObject : ObjectBase
{
    /// <summary>
    /// Each primary slot is tried before its Alt twin, and the Alt is used only when the primary is
    /// unset or SwitchButtons refuses it.
    /// </summary>
    public ButtonNavObject nextButtonUp;
    public ButtonNavObject nextButtonUpAlt;
    public ButtonNavObject nextButtonDown;
    public ButtonNavObject nextButtonDownAlt;
    public ButtonNavObject nextButtonLeft;
    public ButtonNavObject nextButtonLeftAlt;
    public ButtonNavObject nextButtonRight;
    public ButtonNavObject nextButtonRightAlt;
    public ButtonNavObject nextButtonUpLeft;
    public ButtonNavObject nextButtonUpLeftAlt;
    public ButtonNavObject nextButtonUpRight;
    public ButtonNavObject nextButtonUpRightAlt;
    public ButtonNavObject nextButtonDownLeft;
    public ButtonNavObject nextButtonDownLeftAlt;
    public ButtonNavObject nextButtonDownRight;
    public ButtonNavObject nextButtonDownRightAlt;
    public bool highlighted = false;
    public bool isActive = true;
    /// <summary>
    /// Set by every Highlighted call and by state changes. While set, Update does nothing until
    /// both axes read zero, so one held push moves the highlight only one step.
    /// </summary>
    bool requireAxisReset;
    ButtonBase myButton;
    [HideInInspector]
    public bool[] isInput;
    [HideInInspector]
    public bool[] isInputDown;
    [HideInInspector]
    public bool[] isInputUp;
    internal KeyCode[] inputKey;
    internal KeyCode[] inputKey2;
    /// <summary>
    /// Blocks select until a frame reaches the end of Update with no select input, so a press held
    /// across SetActiveState or TempDisable doesn't click.
    /// </summary>
    internal bool requireButtonReset;
    /// <summary>
    /// Filled once in Start, so only instances found at that moment are cleared when the mouse
    /// takes the highlight.
    /// </summary>
    ButtonNavObject[] buttonNavs;
    Vector2 mousePosition0;
    internal bool tempDisable;

    void Start ()
    {
        // Neighbours' myButton is assigned in their own Start, and SwitchButtons rejects targets
        // whose myButton is still unset.
        buttonNavs = (ButtonNavObject[]) FindObjectsOfType (typeof(ButtonNavObject));
        myButton = GetComponent <ButtonBase> ();
        if (highlighted)
            myButton.Highlighted (true);

        // Both binding strings must exist, since loadConfig indexes the second list with the first
        // list's length.
        if (!PlayerPrefs.HasKey ("KeyCodes") || !PlayerPrefs.HasKey ("KeyCodes2"))
            SetDefaultKeys ();

        loadConfig ();

        // Seeds the last pointer position so the first Update doesn't treat the cursor's current
        // position as a mouse move.
        mousePosition0.x = Input.mousePosition.x;
        mousePosition0.y = Input.mousePosition.y;
    }

    void Update ()
    {
        // The position is tracked even while disabled, so movement made during that time isn't
        // seen as a new mouse move when input resumes.
        if (!isActive) {
            mousePosition0 = Input.mousePosition;
            return;
        }
        if (tempDisable) {
            mousePosition0 = Input.mousePosition;
            return;
        }
        // An unhighlighted button only checks whether the pointer moved onto its collider, casting
        // at most 100 units. On a hit it clears the highlight on every collected button, itself
        // included, and then takes it.
        if (!highlighted) {
            if (mousePosition0.x != Input.mousePosition.x || mousePosition0.y != Input.mousePosition.y) {
                Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit hit;
                if (collider.Raycast (ray, out hit, 100.0f)) {
                    foreach (ButtonNavObject button in buttonNavs)
                        button.Highlighted (false);
                    Highlighted (true);
                }
            }
            mousePosition0 = Input.mousePosition;
            return;
        }
        mousePosition0 = Input.mousePosition;

        Vector2 m = new Vector2 (0, 0);
        m.x = Input.GetAxis ("ControlMovementX");
        m.y = Input.GetAxis ("ControlMovementY");
        bool selectPressed = false;

        InputSetBools ();
        // overide controller input with keyboard, if required
        if (isInput [0])
            m.y = -1;
        if (isInput [1])
            m.y = 1;
        if (isInput [2])
            m.x = -1;
        if (isInput [3])
            m.x = 1;


        // Index 8 counts while the key is held, but the named buttons and the Return and Space
        // keys count only on the frame they go down.
        if (isInput [8])
            selectPressed = true;
        if (Input.GetButtonDown ("Action"))
            selectPressed = true;
        if (Input.GetButtonDown ("ThrowBall"))
            selectPressed = true;
        if (Input.GetButtonDown ("Return"))
            selectPressed = true;
        if (Input.GetButtonDown ("Start"))
            selectPressed = true;
        if (Input.GetKeyDown (KeyCode.Return))
            selectPressed = true;
        if (Input.GetKeyDown (KeyCode.Space))
            selectPressed = true;
        

        if (requireAxisReset) {
            // Returning here also skips the requireButtonReset clear at the end of Update.
            if (m.x != 0 || m.y != 0)
                return;
        }
        requireAxisReset = false;
            
        // Select wins over movement in the same frame, and only when the wrapped ButtonBase is
        // active.
        if (!requireButtonReset && selectPressed && myButton.isActive) {
            myButton.ClickedButton ();
            return;
        }
                
        // Diagonals are tried before straight moves. For m = (-1, -1) the order is UpLeft,
        // UpLeftAlt, Left, LeftAlt, then Up and UpAlt below. A zero component skips its branch.
        if (m.x < 0) {
            if (m.y < 0) {
                if (nextButtonUpLeft && SwitchButtons (nextButtonUpLeft))
                    return;
                if (nextButtonUpLeftAlt && SwitchButtons (nextButtonUpLeftAlt))
                    return;
            }
            if (m.y > 0) {
                if (nextButtonDownLeft && SwitchButtons (nextButtonDownLeft))
                    return;
                if (nextButtonDownLeftAlt && SwitchButtons (nextButtonDownLeftAlt))
                    return;
            }
            if (nextButtonLeft && SwitchButtons (nextButtonLeft))
                return;
            if (nextButtonLeftAlt && SwitchButtons (nextButtonLeftAlt))
                return;
        }
        if (m.x > 0) {
            if (m.y < 0) {
                if (nextButtonUpRight && SwitchButtons (nextButtonUpRight))
                    return;
                if (nextButtonUpRightAlt && SwitchButtons (nextButtonUpRightAlt))
                    return;
            }
            if (m.y > 0) {
                if (nextButtonDownRight && SwitchButtons (nextButtonDownRight))
                    return;
                if (nextButtonDownRightAlt && SwitchButtons (nextButtonDownRightAlt))
                    return;
            }
            if (nextButtonRight) {
                print (nextButtonRight);
                if (SwitchButtons (nextButtonRight))
                    return;
            }
            if (nextButtonRightAlt && SwitchButtons (nextButtonRightAlt))
                return;
        }
        
        if (m.y < 0) {
            if (nextButtonUp && SwitchButtons (nextButtonUp))
                return;
            if (nextButtonUpAlt && SwitchButtons (nextButtonUpAlt))
                return;
        }
        if (m.y > 0) {
            if (nextButtonDown && SwitchButtons (nextButtonDown))
                return;
            if (nextButtonDownAlt && SwitchButtons (nextButtonDownAlt))
                return;
        }

        // Reached only when no move or click happened this frame.
        if (!selectPressed)
            requireButtonReset = false;
        
    }

    /// <summary>
    /// Returns false for a target with no ButtonBase or an inactive one, so the caller falls
    /// through to the next candidate.
    /// </summary>
    bool SwitchButtons (ButtonNavObject whichButton)
    {
        if (!whichButton.myButton)
            return false;
        if (!whichButton.myButton.isActive)
            return false;
        Highlighted (false);
        whichButton.Highlighted (true);
        return true;
    }

    internal void Highlighted (bool on)
    {
        // Both the old and the new button get this flag, so the new one waits for the axes to
        // return to zero before moving again.
        requireAxisReset = true;
        highlighted = on;
        myButton.Highlighted (on);
    }

    /// <summary>
    /// Reapplies the highlight look to the ButtonBase without touching any flags.
    /// </summary>
    internal void CheckHighlighted ()
    {
        if (highlighted)
            myButton.Highlighted (true);
    }

    void loadConfig ()
    {
        string descKeys1 = PlayerPrefs.GetString ("KeyCodes");
        string descKeys2 = PlayerPrefs.GetString ("KeyCodes2");
        // Stored lists end with '*', so "273*274*" splits into three entries. The last is empty,
        // TryParse fails, num becomes 0, and that slot holds KeyCode 0.
        string[] keySplit1 = descKeys1.Split ('*'); 
        string[] keySplit2 = descKeys2.Split ('*'); 
        // Every array takes the length of the first list, and the second list is read with the
        // same index.
        inputKey = new KeyCode[keySplit1.Length];
        inputKey2 = new KeyCode[keySplit1.Length];
        isInput = new bool[keySplit1.Length];
        isInputDown = new bool[keySplit1.Length];
        isInputUp = new bool[keySplit1.Length];
        for (int i=0; i<keySplit1.Length; i++) {
            int num;
            int.TryParse (keySplit1 [i], out num);
            inputKey [i] = (KeyCode) num;
            int.TryParse (keySplit2 [i], out num);
            inputKey2 [i] = (KeyCode) num;
        }
    }

    void InputSetBools ()
    {   
        for (int i=0; i<inputKey.Length; i++) {
            if (Input.GetKey (inputKey [i]) || Input.GetKey (inputKey2 [i]))
                isInput [i] = true;
            else
                isInput [i] = false;
            if (Input.GetKeyDown (inputKey [i]) || Input.GetKeyDown (inputKey2 [i]))
                isInputDown [i] = true;
            else
                isInputDown [i] = false;
            if (Input.GetKeyUp (inputKey [i]) || Input.GetKeyUp (inputKey2 [i]))
                isInputUp [i] = true;
            else
                isInputUp [i] = false;
        }
    }

    void SetDefaultKeys ()
    {
        // If the key arrays don't match the description count, they are replaced by default-valued
        // arrays of that length.
        string[] description = InputManager.GetDefaultDescriptions ();
        KeyCode[] defaultKeys = InputManager.GetDefaultKeys ();
        KeyCode[] defaultKeysAlt = InputManager.GetDefaultKeysAlt ();

        if (description.Length != defaultKeys.Length)
            defaultKeys = new KeyCode[description.Length];

        if (defaultKeysAlt.Length != defaultKeys.Length)
            defaultKeysAlt = new KeyCode[defaultKeys.Length];

        string desc = string.Empty;
        string descJoy = string.Empty;
        string descInput = string.Empty;
        string desc2 = string.Empty;
        string descJoy2 = string.Empty;
        string descInput2 = string.Empty;
        // Walks backwards and prepends, so the order is kept. Keys [a, b] give "a*b*", and each
        // key adds one "#*" to the joystick strings. The writes repeat every pass and the last
        // pass stores the full strings. With no descriptions nothing is written.
        for (int i=description.Length-1; i>-1; i--) {
            desc = ((int)defaultKeys [i]) + "*" + desc;
            descJoy += "#*";
            descInput = defaultKeys [i] + "*" + descInput;
            PlayerPrefs.SetString ("KeyCodes", desc);
            PlayerPrefs.SetString ("Joystick_input", descJoy);
            PlayerPrefs.SetString ("Names_input", descInput);

            desc2 = ((int)defaultKeysAlt [i]) + "*" + desc2;
            descJoy2 += "#*";
            descInput2 = defaultKeysAlt [i] + "*" + descInput2;
            PlayerPrefs.SetString ("KeyCodes2", desc2);
            PlayerPrefs.SetString ("Joystick_input2", descJoy2);
            PlayerPrefs.SetString ("Names_input2", descInput2);

            PlayerPrefs.SetInt ("KeyLength", description.Length);
        }
    }

    /// <summary>
    /// Both reset flags are raised so input still held at this change triggers neither a move nor a
    /// click.
    /// </summary>
    internal void SetActiveState (bool on)
    {
        isActive = on;
        requireAxisReset = true;
        requireButtonReset = true;
    }

    internal void TempDisable (bool on)
    {
        tempDisable = on;
        requireAxisReset = true;
        requireButtonReset = true;
    }

}
