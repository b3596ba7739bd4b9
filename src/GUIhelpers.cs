using UnityEngine;

/// <summary>
/// Static helpers that draw IMGUI controls and show a hover state driven by a GUIMap, so mouse,
/// keyboard and gamepad share one active control.
/// </summary>
public class GUIhelpers {

	/// <summary>
	/// Shared by every ResolutionArea call because it is static, so only one resolution list can
	/// scroll independently at a time.
	/// </summary>
	private static Vector2 scrollPosition;

	/// <summary>
	/// Set after a ThrowBall or Previous step so one held press scrolls one row; cleared only once
	/// both axes read zero.
	/// </summary>
	private static bool requireControllerReset = false;

	private int currentScrollPosition;

	//only supports vertical scroll list
	//set transform scale to 1

    public static bool Button(Rect rect, string text, string buttonName, GUIStyle style, GUIStyle styleActive, GUIMap guiMap)
    {
        // A button is highlighted when the map names it active, or when the mouse moved over it
        // this frame.
        bool showButtonActive = false;

        //if button correct
        if (guiMap.activeButton.buttonName == buttonName){
            showButtonActive = true;
		}
		//else if we have moved mouse, update active button
		else if (guiMap.movedMouse && ScreenSpaceRect(rect).Contains(Input.mousePosition)){
			// Mouse hover only takes focus on frames the mouse moved, so a still cursor does not
			// steal focus from the controller.
			showButtonActive = guiMap.FindAndSetControllerActive(buttonName);
		}

		//show hover
		if (showButtonActive){

			//perform click
			if (guiMap.pressAction){
				// A keyboard or gamepad press counts as a click without IMGUI seeing a mouse
				// event.
				return true;
			}

			//render hover
			else{
					return GUI.Button (rect, text, styleActive);
			}
		}
		//no hover
		else{
			return GUI.Button(rect, text, style);
		}
	}


	/// <summary>
	/// Returns the selected toolbar index; a controller press returns the highlighted segment
	/// instead of the IMGUI result.
	/// </summary>
	public static int Toolbar(Rect rect, int currentSelection, string[] buttonNames, string toolbarName, GUIMap guiMap, GUIStyle styleHover){

        bool showButtonActive = false;

        //if button correct
        if (guiMap.activeButton.buttonName == toolbarName){
            showButtonActive = true;
		}
		
		
		// Drawn before the hover check so the mouse result is known even when the controller press
		// overrides it.
		int sel = GUI.Toolbar (rect, currentSelection, buttonNames);
		//else if we have moved mouse, update active button
		if (guiMap.movedMouse){
			for (int x = 0; x < buttonNames.Length; x++){
				// Each segment is hit-tested on its own so toolBarPos follows the segment under
				// the cursor.
				if (ScreenSpaceRect(ToolBarRect(x, buttonNames.Length, rect)).Contains(Input.mousePosition)){
					showButtonActive = guiMap.FindAndSetControllerActive(toolbarName);
					guiMap.activeButton.toolBarPos = x;
				}
			}
		}

		//show hover
		if (showButtonActive){
			// The hover box is drawn over the toolbar segment at toolBarPos, which must stay
			// inside 0 to buttonNames.Length - 1.
			GUI.Box (ToolBarRect(guiMap.activeButton.toolBarPos, buttonNames.Length, rect), buttonNames[guiMap.activeButton.toolBarPos], styleHover);


			//perform click
			if (guiMap.pressAction){
				return guiMap.activeButton.toolBarPos;
			}

		}
		return sel;
	}

	//Returns if we are going to do something with this setting
	public static bool ResolutionArea(string[] resolutionList, ref int currentResolution, string areaName, GUIMap guiMap){

		bool showButtonActive = false;



        //if button correct
        if (guiMap.activeButton.buttonName == areaName){
            showButtonActive = true;
		}


		// Rows are 50 pixels and four are visible, so the box is 200 pixels tall; with 10
		// resolutions the list is 500 and maxscroll is 300, giving 6 snap steps.
		int buttonHeight = 50;
		int regularWidth = 320;
		int scrollWidth = regularWidth; //if scrollable then make a little wider to handle long names
		int visibleRows = 4; //number of rows that can be seen at a time
		int scrollBoxHeight = buttonHeight * visibleRows;
		int scrollListHeight = resolutionList.Length * buttonHeight;
		// Goes negative when there are fewer than four entries; numbreakups is then zero or less
		// and every snap lands on 0.
		float maxscroll = scrollListHeight - scrollBoxHeight; 
		int numbreakups = (int)(maxscroll / buttonHeight);

		// Keeps the content at least as tall as the box so the scroll view has nothing to scroll
		// on short lists.
		if (scrollListHeight < scrollBoxHeight){
			scrollListHeight = scrollBoxHeight;
		}
		Vector2 frameSnap = new Vector2 (0, buttonHeight);
		
		// The current position is snapped to a whole row before stepping, so a step from a
		// half-scrolled mouse position lands on a row boundary.
		int curscroll = GetSnappedScrollIncrement(maxscroll, frameSnap.y, numbreakups);


		//when controller let go - reset off switch
		if (Input.GetAxis("ThrowBall") == 0 && Input.GetAxis("Previous") == 0){
			requireControllerReset = false;
		}
		if (showButtonActive && !requireControllerReset){
			
			if (Input.GetAxis("ThrowBall") != 0){
				scrollPosition.y = SnapScrollPosition(curscroll, frameSnap.y);
				scrollPosition += frameSnap;

				// Clamped so stepping never scrolls past the last full page.
				if (scrollPosition.y > maxscroll){
					scrollPosition.y = maxscroll;
				}
				requireControllerReset = true;
			}
			if (Input.GetAxis("Previous") != 0){
				scrollPosition.y = SnapScrollPosition(curscroll, frameSnap.y);
				scrollPosition -= frameSnap;

				if (scrollPosition.y < 0){
					scrollPosition.y = 0;
				}
				requireControllerReset = true;
			}
		}
		//save last scroll position to check if it changes
		float lastscroll = scrollPosition.y;

		//draw scroll box
		scrollPosition = GUI.BeginScrollView (
			new Rect (600 - scrollWidth/2, 270, scrollWidth + 30, scrollBoxHeight), 
			scrollPosition, 
			new Rect (0, 0, scrollWidth, scrollListHeight),
			false,
			true);

		//get scroll area
		curscroll = GetSnappedScrollIncrement(maxscroll, frameSnap.y, numbreakups);
		// Every frame the mouse-driven position is also snapped, so the view always rests on a
		// whole row.
		scrollPosition.y = SnapScrollPosition(curscroll, frameSnap.y);
		

		//check if scrolling has changed
		if (scrollPosition.y != lastscroll){
			// Scrolling with the mouse gives the list focus, like hovering a button.
			guiMap.FindAndSetControllerActive(areaName);
			showButtonActive = true;
		}

		//draw scroll background
		GUI.Box (new Rect (0, 0, scrollWidth, scrollListHeight), string.Empty, "window");

		//draw buttons
		Rect resRect = new Rect(0, 0, regularWidth, buttonHeight);


		GUIStyle buttonStyle = GUI.skin.GetStyle("ButtonSlim");
		GUIStyle buttonStyleA = GUI.skin.GetStyle("ButtonSlimActive");
		GUIStyle buttonHover = GUI.skin.GetStyle("ButtonSlimHover");

		if (guiMap.movedMouse){

			// Rows are hit-tested in screen layout coordinates, not inside the scroll view, so x
			// is the visible row 0 to 3, not the list index.
			Rect scrollRect=  new Rect (600 - scrollWidth/2, 270, scrollWidth, buttonHeight);
			//draw scroll box
			for (int x = 0; x < visibleRows; x++){
				scrollRect.y = 270 + buttonHeight * x;
				if (ScreenSpaceRect(scrollRect).Contains(Input.mousePosition)){
					guiMap.FindAndSetControllerActive(areaName);
					showButtonActive = true;
					guiMap.activeButton.toolBarPos = x;
				}
			}
		}
		// The highlighted entry is the first visible row plus the focused row, clamped to the last
		// entry when the list is short.
		int curAct = curscroll + guiMap.activeButton.toolBarPos;
		if (curAct >= resolutionList.Length){
			curAct = resolutionList.Length -1;
		}



		//iterate through current results
		for (int x = 0; x < resolutionList.Length; x++){

			GUIStyle styleType = buttonStyle;



			if (x == currentResolution){
				styleType = buttonStyleA;
			}

			if (showButtonActive && curAct == x){
				styleType = buttonHover;
			}



			
			//if current selection
			if (x == currentResolution){
				// Clicking the entry already selected does nothing.
				if (GUI.Button(resRect, resolutionList[x], styleType)) {
					//we don't complet this action if active
				}
				
			}
			else{
				if (GUI.Button(resRect, resolutionList[x], styleType)){
					currentResolution = x;
				}
					
			}

			resRect.y += buttonHeight;
		}

		// A controller press picks the highlighted entry, which may differ from what the mouse
		// clicked this frame.
		if (showButtonActive && guiMap.pressAction){
			currentResolution = curAct;
		}

		GUI.EndScrollView();

		return showButtonActive;
	}

	private static void print (object log){
		Debug.Log (log);
	}

	private static float SnapScrollPosition(int scrollPosition, float increment){
		return scrollPosition * increment;
	}
	/// <summary>
	/// Maps the current scroll offset to the nearest whole step; 150 of 300 with 6 steps gives 3. A
	/// zero offset returns early, so scrollSize is never divided when the list is at the top.
	/// </summary>
	private static int GetSnappedScrollIncrement(float scrollSize, float increment, int numberOfIncrements){
		if (scrollPosition.y == 0){
			return 0;
		}
		else{
			float fraction = scrollPosition.y / scrollSize;
			return Mathf.RoundToInt(fraction * numberOfIncrements);
		}
	}

	//turns a GUI rect into a screen space rect
	private static Rect ScreenSpaceRect(Rect sourceRect){
		// y is taken from yMax for the minimum because GUI y grows downward while
		// Input.mousePosition y grows upward.
		Vector3 minScreenSpace = new Vector3(sourceRect.xMin, sourceRect.yMax, 1){};
		Vector3 maxScreenSpace = new Vector3(sourceRect.xMax, sourceRect.yMin, 1){};


		// Applies GUI.matrix so scaled GUI layouts still line up with the mouse; this assumes a
		// scale of 1 on the transform, as the class notes.
		minScreenSpace = GUI.matrix.MultiplyPoint3x4(minScreenSpace);
		maxScreenSpace = GUI.matrix.MultiplyPoint3x4(maxScreenSpace);
		minScreenSpace.y = Screen.height - minScreenSpace.y;
		maxScreenSpace.y = Screen.height - maxScreenSpace.y;

		Rect newRect = new Rect() {
			xMin = minScreenSpace.x,
			xMax = maxScreenSpace.x,
			yMin = minScreenSpace.y,
			yMax = maxScreenSpace.y,
		};
		return newRect;
	}


	//returns a Rect for toolbar positions
	private static Rect ToolBarRect(int position, int toolBarLength, Rect toolBarRect){

		//rect width 
		float segmentWidth = toolBarRect.width / toolBarLength;
		Rect pos;
		pos = new Rect ();
		pos.yMin = toolBarRect.yMin;
		pos.xMin = toolBarRect.xMin + (segmentWidth) * position;
		pos.xMax = pos.xMin + segmentWidth;
		pos.yMax = toolBarRect.yMax;

		return pos;
	}



}
