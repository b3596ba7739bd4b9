/*
 * Shows a text bubble that follows a parent object and is hidden by a tap or click. Awake caches
 * the child parts and hides every renderer, and Init must then supply the parent and a phone
 * scaling flag. Activate sizes the body, borders and corners to the text's bounds in the x-z
 * plane, works out a safe zone from the screen size and shows the bubble. While it is shown,
 * Update moves it toward a spot beside the parent that SetPositions flips to keep inside the safe
 * zone, and a fresh press-and-release hides it again.
 */
using UnityEngine;

public class SpeechBubble : ObjectBase
{
	TextMesh myText;

	Transform myParent;
	
	
	GameObject speechPointer;
	
	float width;
	
	float height;
	
	Vector3 position;
	
	Vector3 offset;
	
	Vector3 offsetPosition;
	
	Bounds screenBounds;
	
	Bounds safeZone;
	
	Bounds renderBounds;
	
	float pointerZ;

    /// <summary>
    /// Collected once in Awake, including the text and pointer renderers, so SetState hides or
    /// shows the whole bubble.
    /// </summary>
    Renderer[] renders;

    internal bool isActive;

    float sizeFudgeFactor = 1f;

    GameObject speechRoot;
    GameObject speechBody;
    GameObject speechBorderB;
    GameObject speechBorderT;
    GameObject speechBorderL;
    GameObject speechBorderR;
    GameObject speechCornerBL;
    GameObject speechCornerBR;
    GameObject speechCornerTR;
    GameObject textContinue;
    bool isEditor;

    bool mouseDown;
    bool mouseDown0;
    bool hitMe;

    bool requireMouseUp;
    bool spawnClickCheck;

    void Awake()
    {
        speechRoot = transform.FindChild("SpeechBubble").gameObject;
        speechBody = speechRoot.transform.FindChild("SpeechBubbleBody").gameObject;
        speechBorderB = speechRoot.transform.FindChild("SpeechBubbleBorderB").gameObject;
        speechBorderT = speechRoot.transform.FindChild("SpeechBubbleBorderT").gameObject;
        speechBorderL = speechRoot.transform.FindChild("SpeechBubbleBorderL").gameObject;
        speechBorderR = speechRoot.transform.FindChild("SpeechBubbleBorderR").gameObject;
        speechCornerBL = speechRoot.transform.FindChild("SpeechBubbleCornerBL").gameObject;
        speechCornerBR = speechRoot.transform.FindChild("SpeechBubbleCornerBR").gameObject;
        speechCornerTR = speechRoot.transform.FindChild("SpeechBubbleCornerTR").gameObject;
        textContinue = transform.FindChild("SpeechBubbleContinue").gameObject;

        speechPointer = transform.FindChild("SpeechBubblePointer").gameObject;

        renders = GetComponentsInChildren<Renderer>();
        SetState(false);

        myText = transform.FindChild("SpeechBubbleText").GetComponent<TextMesh>();

        isEditor = IsEditor();
    }

    internal void Init(bool iPhoneSpeechBubble, Transform parent)
    {
        // Doubles the text and continue-label scale for the phone layout, and makes Activate cut
        // the measured height by 10 percent.
        if (iPhoneSpeechBubble)
        {
            myText.transform.localScale = new Vector3(2f, 2f, 2f);
            textContinue.transform.localScale = new Vector3(2f,2f,2f);
            sizeFudgeFactor = 0.9f; // don't know why, but the height calcs are all screwed
        }


		myParent = parent;
	}
	
	/// <summary>
	/// isActive also gates Update, so a hidden bubble neither moves nor reads input.
	/// </summary>
	void SetState(bool on)
	{
        foreach (Renderer r in renders)
        {
            r.enabled = on;
        }
        isActive = on;
	}

    internal void Activate(string whatSpeech)
    {
        spawnClickCheck = false;

        myText.text = whatSpeech;
        myText.text += "\n\n";

        // get the bounds of the text
        Bounds TBounds = myText.renderer.bounds;

        width = TBounds.max.x - TBounds.min.x;
        // Height is taken from z because the bubble is laid out in x and z; a sizeFudgeFactor of
        // 0.9 turns a 2-unit text height into 1.8.
        height = (TBounds.max.z - TBounds.min.z) * sizeFudgeFactor;

        TBounds.extents = new Vector3(width / 2, TBounds.extents.y, height / 2);

        Vector3 tempScale = Vector3.one;
        Vector3 tempScaleY = Vector3.one;
        Vector3 PaddedBorderScale = new Vector3(width, height, 1);

        tempScale.x = width;
        tempScaleY.y = height;

        speechBorderT.transform.localScale = tempScale;
        speechBorderB.transform.localScale = tempScale;

        speechBorderL.transform.localScale = tempScaleY;
        speechBorderR.transform.localScale = tempScaleY;

        speechBody.transform.localScale = PaddedBorderScale;

        // Corners are placed by world position: the root at min x and max z, then max x for top
        // right, min z for bottom right (where the right and bottom borders also start), then min
        // x for bottom left.
        Vector3 vecCornerPos = TBounds.min;
        vecCornerPos.z = TBounds.max.z;
        speechRoot.transform.position = vecCornerPos; 

        vecCornerPos.x = TBounds.max.x;
        speechCornerTR.transform.position = vecCornerPos;

        vecCornerPos.z = TBounds.min.z;
        speechCornerBR.transform.position = vecCornerPos;

        speechBorderR.transform.position = vecCornerPos;
        speechBorderB.transform.position = vecCornerPos;

        vecCornerPos.x = TBounds.min.x;
        speechCornerBL.transform.position = vecCornerPos;

        // get the bounds of the screen
        Vector3 screenCentre = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2, Camera.main.transform.position.y - 1));
        // xA and xB are the world points under the screen's top-right and bottom-left pixels at
        // the centre's depth, so their x and z gaps give the visible area.
        Vector3 xA = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, Camera.main.transform.position.y - 1));
        Vector3 xB = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, Camera.main.transform.position.y - 1));

        // "continue" text is generated at the end of the TextMesh string to indicate that this is a scrolling dialogue sequence.
        // We don't want to add to the width of the bubble but instead align it to the inside-right edge, the center of "continue text" left to right.
        textContinue.transform.localPosition = new Vector3(width / 2.2f, 0,-height / 1.8f); // position relative to parent (TextContainer).

        // add close button offsets before doing screen position checks
        width = width + (speechCornerTR.renderer.bounds.extents.x * 4);

        height = height + (speechCornerTR.renderer.bounds.extents.z * 4);

        // Taken from the padded height before the later halving and the added 0.75, so the pointer
        // sits half the padded height from the bubble centre.
        pointerZ = (height / 2);

        screenBounds = new Bounds();
        screenBounds.center = screenCentre;
        screenBounds.extents = new Vector3(Mathf.Abs(xA.x - xB.x) / 2, 0, Mathf.Abs(xA.z - xB.z) / 2);

        safeZone = new Bounds();
        safeZone.center = screenCentre;
        Vector3 di = new Vector3(Mathf.Abs(xA.x - xB.x) / 2, 0, Mathf.Abs(xA.z - xB.z) / 2);
        // The safe zone is the screen shrunk on each side by two thirds of the padded size; a
        // half-width of 10 with a width of 6 leaves 6.
        di.x -= width / 1.5f;
        di.z -= height / 1.5f;
        safeZone.extents = di;

        renderBounds = new Bounds();
        renderBounds.center = screenCentre;
        renderBounds.extents = new Vector3(width / 2, 0, height / 2);

        offset = new Vector3(0, 0, 1);

		width = width/2;
        height = height / 2;

		// From here width and height are the centre offsets SetPositions uses, with 0.75 added to
		// the z offset.
		height = height + 0.75f;

        SetState(true);

        SetPositions();

        transform.position = position + offsetPosition;

        // pointerZ times -offset.z puts the pointer on the side of the bubble that faces the
        // parent, 0.1 above it.
        Vector3 pnt = new Vector3(0f, 0.1f, pointerZ * -offset.z); // get the offset (it have x index ONLY, so when rotatng make sure it works vertically first).

        speechPointer.transform.position = transform.position + pnt;

        speechPointer.transform.rotation = Quaternion.LookRotation(speechPointer.transform.position - myParent.position);

        // A press already held when the bubble opens must be released before a click can close it.
        requireMouseUp = true;

        myText.transform.localPosition = new Vector3(0, 0.05f, -0.15f);
    }

    private void DrawEdge(Edge theEdge, Color color)
    {
        // Debug.DrawLine draws the Edge for one frame in the editor views only.
        Debug.DrawLine(theEdge.edgeStart, theEdge.edgeEnd, color);
    }

    void Update()
    {
        if (isActive )
        {
            SetPositions();
            transform.position = Vector3.Lerp(transform.position, position + offsetPosition, Time.deltaTime * 5);

            mouseDown = IsMouseDown();

            if (!spawnClickCheck)
            {
                spawnClickCheck = true;
                if (mouseDown)
                {
                    requireMouseUp = true;
                }
            }

            // A click is a release after a held frame; it is checked before requireMouseUp clears
            // below, so the release that clears it does not itself close the bubble.
            if (!mouseDown && mouseDown0 && !requireMouseUp)
            {
                ClickedMe();
            }

            if (requireMouseUp && !mouseDown)
            {
                requireMouseUp = false;
            }

            mouseDown0 = mouseDown;
        }
    }

    void ClickedMe()
    {
        SetState(false);
    }

    void SetPositions()
    {
        position = myParent.position;
        position.y = 1.5f; // The height the Speech Bubble appears when spawning.

        offsetPosition = new Vector3(width * offset.x, 0, height * offset.z);

        // offset persists between frames, so the side only changes when the spot crosses a
        // safe-zone edge; with safe max z 5, parent z 4 and z offset 2, the sum 6 is past the edge
        // and offset.z becomes -1.
        if (position.z + offsetPosition.z < safeZone.min.z)
        {
            offset.z = 1;
            offsetPosition.z = height * offset.z;

        }

        if (position.z + offsetPosition.z > safeZone.max.z)
        {
            offset.z = -1;
            offsetPosition.z = height * offset.z;
        }

        if (position.x + offsetPosition.x < safeZone.min.x)
        {
            offset.x = 1;
            offsetPosition.x = width * offset.x;
        }

        if (position.x + offsetPosition.x > safeZone.max.x)
        {
            offset.x = -1;
            offsetPosition.x = width * offset.x;
        }

        // When the parent x minus the current x offset lies inside the safe x range, the
        // horizontal offset is cleared and the bubble centres over the parent.
        if ((position.x - offsetPosition.x > safeZone.min.x) && (position.x - offsetPosition.x < safeZone.max.x))
        {
            offset.x = 0;
            offsetPosition.x = 0;
        }
    }

    bool IsMouseDown()
    {

        // In the editor the left mouse button or the Action input counts as a press; elsewhere any
        // touch does.
        if (isEditor)
        {// editor callback
            if (Input.GetMouseButton(0))
                return true;
            if (Input.GetButton("Action"))
                return true;
        }
        else
            if (Input.touchCount > 0)
            {
                return true;
            }

        return false;
    }
}
