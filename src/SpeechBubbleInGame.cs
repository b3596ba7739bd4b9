/*
 * Places a world-space speech bubble over a parent transform, sizes its frame to fit the text,
 * shows or hides it, and dismisses it on input or after a countdown. Init must run first, because
 * every other method uses the child references, renderers, camera GUI and scale that it caches.
 * SetSpeech sets the text, moves the bubble to the parent's screen point, chooses a side with
 * GetAlignment and lays out the body, corners, borders and pointer. The TurnOn variants set
 * isActive, which lets Update run. Update calls DismissMe, which hides the bubble and stops the
 * face and the talk animation.
 */
using UnityEngine;

public class SpeechBubbleInGame : ObjectBase
{
	/// <summary>
	/// Set in Init; SetSpeech projects its position to the screen to anchor the bubble.
	/// </summary>
	Transform myParent;
	float width;
	float height;
	/// <summary>
	/// Only the y component is read, as a height added to the parent's y when working out the depth
	/// in SetSpeech.
	/// </summary>
	Vector3 offsetPosition;
	/// <summary>
	/// Every renderer under this object, gathered once in Init and switched together by SetStateOn
	/// and SetStateOff.
	/// </summary>
	Renderer[] renders;
    
    /// <summary>
    /// Applied as a uniform scale at the end of SetSpeech; Init raises it to 1.8 on a non-editor
    /// iPhone.
    /// </summary>
    internal float finalScale = 1f;
    
    internal bool isActive;
	
    TextMesh myText;
    
    GameObject speechPointer;
    GameObject speechRoot;
    GameObject speechBody;
    GameObject speechBorderB;
    GameObject speechBorderT;
    GameObject speechBorderL;
    GameObject speechBorderR;
    GameObject speechCornerBL;
    GameObject speechCornerBR;
    GameObject speechCornerTR;
    GameObject speechCornerTL;
    
    public SpeechBubblePosition speechBubblePosition;
    /// <summary>
    /// The local x scale captured in Init; SetSpeech resets to it before measuring, so world text
    /// bounds divided by it give local sizes.
    /// </summary>
    float scaleFactor;
    
    internal bool canBeDismissed;
    /// <summary>
    /// Editor-only latch: it is set only after a frame with no press, so the press that opened the
    /// bubble cannot also close it.
    /// </summary>
    bool isReadyToBeDismissed;
    bool mouseDown;
    
    bool isEditor;
    bool isIphone;
    
    GuiControl guiControl;
    TextMesh clickText;
    
    internal bool useClickHint;
    
    bool isTimed;
    float timer;
    /// <summary>
    /// The full duration, kept so Update can stop the face talking at the halfway point.
    /// </summary>
    float totalTime;


    internal PlayerFaceControl myFaceControl;
    internal Animation myAnimationNode;
    internal string talkAnimation;
    internal string stopTalkAnimation;
    
	public Character whichCharacter;
	
    public void SetStateOff()
    {
        foreach (Renderer rend in renders)
        {
            rend.enabled = false;
        }
        
        isActive = false;
    }
    
    /// <summary>
    /// All renderers are enabled first, including the click text, so the click hint is switched
    /// again afterwards: it stays visible only in the editor with useClickHint set.
    /// </summary>
    public void SetStateOn()
    {
        foreach (Renderer rend in renders)
        {
            rend.enabled = true;
        }
        
        if(useClickHint)
        {
            if(isEditor)
            {
                clickText.renderer.enabled = true;
            }
            else
            {
                clickText.renderer.enabled = false;
            }
        }
        else
        {
            clickText.renderer.enabled = false;
        }
        
        isActive = true;
    }
    
    /// <summary>
    /// Chooses a side from where the bubble projects on screen; the same fraction is used for both
    /// axes. At threshold 0.25 on a 1000x800 screen, y above 600 picks the bottom row, and x below
    /// 250 or above 750 picks the right or left variant; anything else is Centre. The iPhone value
    /// 0.4 widens these bands.
    /// </summary>
    SpeechBubblePosition GetAlignment()
    {
        SpeechBubblePosition tempAlign = SpeechBubblePosition.Centre;
        
        Vector3 tempPosition = Camera.main.WorldToScreenPoint(transform.position);
        
        float tempScreenWidth = Camera.main.GetScreenWidth();
        float tempScreenHeight = Camera.main.GetScreenHeight();
        
        float tempXthreshold = 0.25f;
        
        if(!isEditor && isIphone)
        {
            tempXthreshold = 0.4f;
        }
        
        if(tempPosition.y > tempScreenHeight - tempScreenHeight*tempXthreshold)
        {
            tempAlign = SpeechBubblePosition.BottomCentre;
            
            if(tempPosition.x < tempScreenWidth*tempXthreshold)
            {
                tempAlign = SpeechBubblePosition.BottomRight;
            }
            
            // With a threshold below 0.5 the two x bands cannot overlap, so at most one of these
            // tests matches.
            if(tempPosition.x > tempScreenWidth - tempScreenWidth*tempXthreshold)
            {
                tempAlign = SpeechBubblePosition.BottomLeft;
            }
        }
        else
        {
            if(tempPosition.x < tempScreenWidth*tempXthreshold)
            {
                tempAlign = SpeechBubblePosition.Right;
            }
            
            if(tempPosition.x > tempScreenWidth - tempScreenWidth*tempXthreshold)
            {
                tempAlign = SpeechBubblePosition.Left;
            }
        }
        
        return tempAlign;
    }
    
    /// <summary>
    /// Untimed bubble that only input closes; isReadyToBeDismissed starts false so the editor latch
    /// in Update must see a release first. Outside the editor the OK button is armed, and Update
    /// polls its hasBeenClicked.
    /// </summary>
    internal void TurnOnTapped()
    {
        SetStateOn();
        
        isActive = true;
        
        isTimed = false;
        
        canBeDismissed = true;
        isReadyToBeDismissed = false;
        
        if(!isEditor)
        {
            guiControl.buttonOK.Activate();
            guiControl.buttonOK.FlashMe();
            guiControl.buttonOK.PrepareForSpeech();
        }
    }
    
    /// <summary>
    /// Update counts timer down from timeOn, stops the face at half time and dismisses at zero;
    /// canBeTapped also allows input to close it early. Unlike TurnOn, this does not check
    /// isActive.
    /// </summary>
    internal void TurnOnTimed(float timeOn, bool canBeTapped)
    {
        isTimed = true;
        
        timer = timeOn;
        totalTime = timeOn;
        
        if(myFaceControl)
        {
            myFaceControl.StartTalking();
        }
        
        if(myAnimationNode)
        {
            myAnimationNode.CrossFade(talkAnimation, 0.5f);
        }
        
        SetStateOn();
        
        isActive = true;
        
        canBeDismissed = canBeTapped;
        isReadyToBeDismissed = false;
    }
    
    /// <summary>
    /// Ignored when already active, and it leaves the timing and dismissal flags as they were.
    /// </summary>
    internal void TurnOn()
    {
        if(isActive)
        {
            return;
        }
        
        SetStateOn();
        
        isActive = true;
    } 
    
    internal void TurnOff()
    {
        if(!isActive)
        {
            return;
        }
        
        SetStateOff();
        
        isActive = false;
    }
    
    /// <summary>
    /// Each child named below must exist, or FindChild returns null and reading gameObject throws.
    /// </summary>
    internal void Init(bool iPhoneSpeechBubble, Transform parent, Vector3 offsetSize)
    {
        isEditor = IsEditor();
	    isIphone = IsIphone();
	    
	    if(!isEditor && isIphone)
	    {
		    finalScale = 1.8f;
	    }
    
        speechRoot = transform.FindChild("SpeechBubble").gameObject;
        speechBody = speechRoot.transform.FindChild("SpeechBubbleBody").gameObject;
        speechBorderB = speechRoot.transform.FindChild("SpeechBubbleBorderB").gameObject;
        speechBorderT = speechRoot.transform.FindChild("SpeechBubbleBorderT").gameObject;
        speechBorderL = speechRoot.transform.FindChild("SpeechBubbleBorderL").gameObject;
        speechBorderR = speechRoot.transform.FindChild("SpeechBubbleBorderR").gameObject;
        speechCornerBL = speechRoot.transform.FindChild("SpeechBubbleCornerBL").gameObject;
        speechCornerBR = speechRoot.transform.FindChild("SpeechBubbleCornerBR").gameObject;
        speechCornerTR = speechRoot.transform.FindChild("SpeechBubbleCornerTR").gameObject;
        speechCornerTL = speechRoot.transform.FindChild("SpeechBubbleCornerTL").gameObject;
        
        
        clickText = transform.FindChild("ClickText").GetComponent<TextMesh>();
        
        speechPointer = transform.FindChild("SpeechBubblePointer").gameObject;
        
        renders = GetComponentsInChildren<Renderer>();
        myText = transform.FindChild("SpeechBubbleText").GetComponent<TextMesh>();
        
        offsetPosition = offsetSize;
        myParent = parent;
        
        // Hidden right after setup, so the bubble stays invisible until a TurnOn variant runs.
        SetStateOff();
        
        scaleFactor = transform.localScale.x;
        
        guiControl = Camera.main.GetComponent<GuiControl>();
        
        // If there is an audio source, it is set to half volume with a higher pitch for two
        // characters: 1.75 for Audrey and 1.25 for Vitelli.
        if(audio)
        {
        	audio.volume = 0.5f;
        	
        	if(whichCharacter == Character.Audrey)
        	{
        		audio.pitch = 1.75f;
        	}
        	
        	if(whichCharacter == Character.Vitelli)
        	{
        		audio.pitch = 1.25f;
        	}
        }
    }

    /// <summary>
    /// Scale and rotation are reset before anything is measured, so the bounds read below are
    /// unrotated and at scaleFactor.
    /// </summary>
    internal void SetSpeech(string whatSpeech)
    {
        transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
        transform.localRotation = Quaternion.Euler(0,0,0);
        myText.transform.localRotation = Quaternion.Euler(0,0,0);
        
        if(useClickHint && isEditor)
        {
            whatSpeech += "\n\n";
        }
        
        myText.text = whatSpeech;
        
        // The vertical gap between the camera and the parent plus offset becomes the screen depth.
        // With a camera looking straight down, this puts the bubble at that height over the
        // parent.
        Vector3 tempParentPos = Camera.main.WorldToScreenPoint(myParent.transform.position);
        
        float tempDifference = Camera.main.transform.position.y - (myParent.transform.position.y + offsetPosition.y);
        
        Vector3 tempFinalPosition = Camera.main.ScreenToWorldPoint( new Vector3(tempParentPos.x, tempParentPos.y, tempDifference));
        
        transform.position = tempFinalPosition;
                
       
        // Must follow the move, because GetAlignment reads transform.position.
        speechBubblePosition = GetAlignment();
        
        // World bounds divided by scaleFactor give local units: text 2 units wide at scale 0.5
        // gives a width of 4.
        Bounds tempBounds = myText.renderer.bounds;
        
        width = tempBounds.max.x - tempBounds.min.x;
        width /= scaleFactor;
        
        height = tempBounds.max.y - tempBounds.min.y;
        height /= scaleFactor;
        
        Vector3 textPos = Vector3.zero;
        
        myText.transform.localPosition = textPos;
        speechBody.transform.localPosition = textPos;
       
        // The body is stretched in x by the width and in z by the height.
        Vector3 tempLocalScale = Vector3.one;
        tempLocalScale.z = height;
        tempLocalScale.x = width;
        
        speechBody.transform.localScale = tempLocalScale;
        
        //TopLeft
        textPos = Vector3.zero;
        // Each corner sits half a width and half a height from the centre, with signs set per
        // corner.
        textPos.y -= height/2;
        textPos.x += width/2;

        
        speechCornerTL.transform.localPosition = textPos;

        //TopRight
        textPos = Vector3.zero;
        textPos.y -= height/2;
        textPos.x -= width/2;
        
        speechCornerTR.transform.localPosition = textPos;

        //BottomLeft
        textPos = Vector3.zero;
        textPos.y += height/2;
        textPos.x += width/2;
        
        speechCornerBL.transform.localPosition = textPos;

        //BottomRight
        textPos = Vector3.zero;
        textPos.y += height/2;
        textPos.x -= width/2;
        
        speechCornerBR.transform.localPosition = textPos;

        // Each border takes a corner's position and is stretched along one axis: the bottom and
        // right borders start at the BR corner, the top and left at the TL corner.
        speechBorderB.transform.localPosition = speechCornerBR.transform.localPosition;
        tempLocalScale = Vector3.one;
        tempLocalScale.x = width;
        
        speechBorderB.transform.localScale = tempLocalScale;

        speechBorderR.transform.localPosition = speechCornerBR.transform.localPosition;
        tempLocalScale = Vector3.one;
        tempLocalScale.z = height;
        
        speechBorderR.transform.localScale = tempLocalScale;

        speechBorderT.transform.localPosition = speechCornerTL.transform.localPosition;
        tempLocalScale = Vector3.one;
        tempLocalScale.x = width;
        
        speechBorderT.transform.localScale = tempLocalScale;

        speechBorderL.transform.localPosition = speechCornerTL.transform.localPosition;
        tempLocalScale = Vector3.one;
        tempLocalScale.z = height;
        
        speechBorderL.transform.localScale = tempLocalScale;
        
        // Measured in world space after the borders move; 0.8 of it, in local units, lifts the
        // text and frame above the anchor point.
        float tempHeight = speechBorderB.renderer.bounds.max.y - speechBorderT.renderer.bounds.min.y;
        
        textPos = Vector3.zero;
        
        textPos.y = tempHeight*0.8f/scaleFactor;
        
        // Each branch shifts the bubble 0.3 world units in x and/or z, then tilts it 90 degrees
        // about x. The bottom variants also turn it 180 degrees about z and turn the text back so
        // it still reads upright.
        if(speechBubblePosition == SpeechBubblePosition.Centre)
        {	
        	transform.position = transform.position + new Vector3(0,0,0.3f);
        	transform.Rotate(90, 0,0);
        }

        if(speechBubblePosition == SpeechBubblePosition.Right)
        { 
            // The bubble is pushed sideways by the frame's measured width, positive here and
            // negative for Left, and the pointer is angled 30 degrees toward the speaker.
            float tempWidth = speechBorderL.renderer.bounds.max.x - speechBorderR.renderer.bounds.min.x;
            
            speechPointer.transform.localRotation = Quaternion.Euler(-90 + 360,0,0);
            speechPointer.transform.Rotate(0,30,0);
            
            textPos.x = tempWidth;
            
            transform.position = transform.position + new Vector3(0.3f,0,0.3f);
            transform.Rotate(90, 0,0);
        }
        
        if(speechBubblePosition == SpeechBubblePosition.Left)
        {
        	float tempWidth = speechBorderL.renderer.bounds.max.x - speechBorderR.renderer.bounds.min.x;
        	
        	speechPointer.transform.localRotation = Quaternion.Euler(-90 + 360,0,0);
            speechPointer.transform.Rotate(0,-30,0);
            
            textPos.x = -tempWidth;
            
            transform.position = transform.position + new Vector3(-0.3f,0,0.3f);
            transform.Rotate(90, 0,0);
        }
        
        if(speechBubblePosition == SpeechBubblePosition.BottomRight)
        {
        	float tempWidth = speechBorderL.renderer.bounds.max.x - speechBorderR.renderer.bounds.min.x;
        	
        	speechPointer.transform.localRotation = Quaternion.Euler(-90 + 360,0,0);
            speechPointer.transform.Rotate(0,-30,0);
            
            textPos.x = -tempWidth;
            
            transform.position = transform.position + new Vector3(0.3f,0,-0.3f);
            transform.Rotate(90, 0,180);
            myText.transform.Rotate(0,0,180);
        }
        
        if(speechBubblePosition == SpeechBubblePosition.BottomCentre)
        {
        	transform.position = transform.position + new Vector3(0,0,-0.3f);
        	transform.Rotate(90, 0,180);
        	myText.transform.Rotate(0,0,180);
        }
        
        if(speechBubblePosition == SpeechBubblePosition.BottomLeft)
        {
        	float tempWidth = speechBorderL.renderer.bounds.max.x - speechBorderR.renderer.bounds.min.x;
        	
        	speechPointer.transform.localRotation = Quaternion.Euler(-90 + 360,0,0);
            speechPointer.transform.Rotate(0,30,0);
            
            textPos.x = tempWidth;
            
            transform.position = transform.position + new Vector3(-0.3f,0,-0.3f);
            transform.Rotate(90, 0,180);
            myText.transform.Rotate(0,0,180);
        }
        
        // The text sits 0.1 in z from the frame root so the two are drawn at different depths.
        myText.transform.localPosition = textPos - new Vector3(0,0,0.1f);
        speechRoot.transform.localPosition = textPos;
        
        // Applied only after all measurements, which relied on scaleFactor.
        transform.localScale = new Vector3(finalScale,finalScale,finalScale);
        
        if(useClickHint && isEditor)
        {
            // The hint is placed at the world position of the TL corner, within the two blank
            // lines added to the text earlier.
            clickText.transform.position = speechCornerTL.transform.position;
            clickText.text = "Click!";
        }
    }
    
    void Update()
    {
        if(!isActive)
        {
            return;
        }
        
        // In the editor, a press closes the bubble only after the latch has seen a frame with no
        // press. Elsewhere the OK button's click flag is used.
        if(canBeDismissed)
        {
            if(isEditor)
            {
                SetMouseStatus();
                
                if(isReadyToBeDismissed && mouseDown)
                {
                    DismissMe();
                    
                    return;
                }
                else if(!mouseDown)
                {
                    isReadyToBeDismissed = true;
                }
            }
            else
            {
                if(guiControl.buttonOK.hasBeenClicked)
                {
                    DismissMe();
                    
                    return;
                }
            }
        }
        
        if(!isTimed)
        {
            return;
        }
        
        timer -= Time.deltaTime;
        
        // StopTalking is called on every frame after the halfway point; with timeOn 4, the face
        // stops at 2 seconds left and the bubble closes at 0.
        if(timer <= totalTime/2)
        {
            if(myFaceControl)
            {
                myFaceControl.StopTalking();
            } 
        }
        
        if(timer <= 0)
        {
            DismissMe();
        }
    }
    
    /// <summary>
    /// The isActive guard stops repeated calls from replaying the stop-talk crossfade.
    /// </summary>
    internal void DismissMe()
    {
        if(!isActive)
        {
            return;
        }
        
        TurnOff();
        
        isActive = false;
        isTimed = false;
        
        if(myFaceControl)
        {
            myFaceControl.StopTalking();
        }
        
        if(myAnimationNode)
        {
            myAnimationNode.CrossFade(stopTalkAnimation, 0.5f);
        }
    }
    
    /// <summary>
    /// Counts a held left mouse button, or Action or Return pressed on this frame; touches count
    /// only outside the editor.
    /// </summary>
    void SetMouseStatus()
    {
        mouseDown = false;

        if (isEditor)
        {
            if (Input.GetMouseButton(0) || Input.GetButtonDown("Action") || Input.GetButtonDown("Return"))
            {
                mouseDown = true;
            }
        }
        else
        {
            if (Input.touches.Length > 0)
            {
                mouseDown = true;
            }
        }
    }
}
