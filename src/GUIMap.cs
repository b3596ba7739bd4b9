using UnityEngine;


/// <summary>
/// Tracks which named control has keyboard or gamepad focus and turns raw input into one-shot move
/// and press events each frame.
/// </summary>
public class GUIMap {

	public GUIControllerMapping activeButton;

	public GUIControllerMapping[] allButtons;


	private bool requireControllerReset = false;

	protected bool requireButtonReset = false;


	private Vector3 mousePosition0;

	public bool pressAction;

	public bool movedMouse;

	/// <summary>
	/// Call once per frame before drawing; pressAction and movedMouse are only valid for that
	/// frame.
	/// </summary>
	public void UpdateMe(){
		//get controller move
		Vector2 controllerMove = GetControllerMove();

		//reset values
		pressAction = false;
		movedMouse = false;

		//test mouse movement
		if (Input.mousePosition != mousePosition0){
			movedMouse = true;
		}
		// Stored after the comparison so movedMouse means moved since the last UpdateMe.
		mousePosition0 = Input.mousePosition;


		//if we've moved, find other things
		if (controllerMove.sqrMagnitude != 0){
			FindNewActiveController(activeButton, controllerMove);
		}

		//test for button input
		bool buttonPressed = false;
		if (Input.GetButton("Return")) {
			buttonPressed = true;
		}
		if (Input.GetKey(KeyCode.Return)) {
			buttonPressed = true;
		}
		if (Input.GetKey(KeyCode.Space)) {
			buttonPressed = true;
		}
		
		//reset button value
		if(!buttonPressed){
			requireButtonReset = false;
		}
		
		//if button has been pressed and the button has been reset
		if (buttonPressed && !requireButtonReset){
			//then do the action
			pressAction = true;

			//make sure we only do this once
			requireButtonReset = true;
		}		

	}



    /// <summary>
    /// Blocks a press still held from the previous screen from firing here.
    /// </summary>
    internal virtual void Activate (){
		//handle the press action
		requireButtonReset = true;
		pressAction = false;
	}


	//if true if we have a new button, or false if we haven't
	internal bool FindNewActiveController(GUIControllerMapping theCurrentActiveButton, Vector2 controllerMove){
		if (theCurrentActiveButton.controlType == GUICustomControl.Button){
			return FindNewActiveButton(theCurrentActiveButton, controllerMove);
		}
		else if (theCurrentActiveButton.controlType == GUICustomControl.Toolbar){
			return FindNewActiveToolbar(theCurrentActiveButton, controllerMove);
		}
		else if (theCurrentActiveButton.controlType == GUICustomControl.ScrollArea){
			return FindNewActiveScrollArea(theCurrentActiveButton, controllerMove);
		}
		return false;
	}


	/// <summary>
	/// When axes combine, vertical wins over horizontal because it is checked last.
	/// </summary>
	private bool FindNewActiveButton(GUIControllerMapping theCurrentActiveButton, Vector2 controllerMove){
		string newbuttonname = string.Empty;
		if (controllerMove.x < 0){
			//check left
			newbuttonname = activeButton.buttonLeft;
		}
		
		if (controllerMove.x > 0){
			//check right
			newbuttonname = activeButton.buttonRight;
		}
		if (controllerMove.y < 0){
			//check down
			newbuttonname = activeButton.buttonDown;
		}
		
		
		if (controllerMove.y > 0){
			//check up
			newbuttonname = activeButton.buttonUp;
		}
		
		// An empty neighbour name means no link in that direction, so focus stays.
		if (newbuttonname == string.Empty){
			return false;
		}
		
		else{
			return FindAndSetControllerActive(newbuttonname);
		}
		

	}

	/// <summary>
	/// Left and right move within the toolbar and leave it only past either end; up and down always
	/// leave it.
	/// </summary>
	private bool FindNewActiveToolbar(GUIControllerMapping theCurrentActiveButton, Vector2 controllerMove){
		string newbuttonname = string.Empty;
		if (controllerMove.x < 0){
			//check left
			theCurrentActiveButton.toolBarPos--;
			if (theCurrentActiveButton.toolBarPos < 0){
				theCurrentActiveButton.toolBarPos = 0;
				newbuttonname = theCurrentActiveButton.buttonLeft;
			}
			
		}
		
		if (controllerMove.x > 0){
			//check right
			theCurrentActiveButton.toolBarPos++;
			if (theCurrentActiveButton.toolBarPos >= theCurrentActiveButton.toolBarLength){
				theCurrentActiveButton.toolBarPos = theCurrentActiveButton.toolBarLength -1;
				newbuttonname = theCurrentActiveButton.buttonRight;
			}
			
		}
		if (controllerMove.y < 0){
			//check down
			newbuttonname = activeButton.buttonDown;
		}
		
		
		if (controllerMove.y > 0){
			//check up
			newbuttonname = activeButton.buttonUp;
		}
		
		if (newbuttonname != string.Empty){
			return FindAndSetControllerActive(newbuttonname);
		}
		return false;
	}
	/// <summary>
	/// Positive y here is menu up (the Y axis is inverted in GetControllerMove), moving the row
	/// toward 0 and leaving through buttonUp at the top.
	/// </summary>
	private bool FindNewActiveScrollArea(GUIControllerMapping theCurrentActiveScrollArea, Vector2 controllerMove){
		string newbuttonname = string.Empty;
		if (controllerMove.x < 0){
			//check left
			newbuttonname = theCurrentActiveScrollArea.buttonLeft;
		}
		
		if (controllerMove.x > 0){
			//check right
			newbuttonname = theCurrentActiveScrollArea.buttonRight;
		}
		if (controllerMove.y > 0){
			//check down
			theCurrentActiveScrollArea.toolBarPos--;
			if (theCurrentActiveScrollArea.toolBarPos < 0){
				theCurrentActiveScrollArea.toolBarPos = 0;
				newbuttonname = theCurrentActiveScrollArea.buttonUp;
			}
		}
		
		
		if (controllerMove.y < 0){
			//check up
			theCurrentActiveScrollArea.toolBarPos++;
			// toolBarLength must be set for scroll areas; at its default 0 the first down move
			// leaves through buttonDown.
			if (theCurrentActiveScrollArea.toolBarPos >= theCurrentActiveScrollArea.toolBarLength){
				theCurrentActiveScrollArea.toolBarPos = theCurrentActiveScrollArea.toolBarLength -1;
				newbuttonname = theCurrentActiveScrollArea.buttonDown;
			}

		}
		
		if (newbuttonname != string.Empty){			
			return FindAndSetControllerActive(newbuttonname);
		}
	//else keep the same
		return false;

	}

	/// <summary>
	/// Focus goes to the first mapping with that name; a name not found leaves focus as it was and
	/// returns false.
	/// </summary>
	internal bool FindAndSetControllerActive(string controllerName){
		//get it and set it
		foreach (GUIControllerMapping button in allButtons){
			if (controllerName == button.buttonName){
				activeButton = button;
				return true;
			}
		}
		return false;
	}

	//returns a direction for buttons
	private Vector2 GetControllerMove(){

		Vector2 controllerMove = new Vector2(0, 0);

		if (Input.GetAxis("ControlMovementX") < 0){
			//check left
			controllerMove.x = -1;
		}
		if (Input.GetAxis("ControlMovementX") > 0){
			//check right
			controllerMove.x = 1;
		}
		// The Y axis is inverted here, so a negative axis gives +1; menu code treats positive y as
		// up.
		if (Input.GetAxis("ControlMovementY") < 0){
			//check down
			controllerMove.y = 1;
		}
		
		
		if (Input.GetAxis("ControlMovementY") > 0){
			//check up
			controllerMove.y = -1;
		}

		//stop movement until we let go off controller
		if (requireControllerReset){
			if (controllerMove.x == 0 && controllerMove.y == 0){
				requireControllerReset = false;
			}
			else{
				return Vector2.zero;
			}
		}
		if (controllerMove.x != 0 || controllerMove.y != 0){
			requireControllerReset = true;
		}

			
		//return move
		return controllerMove;
	}

	private static void print (string log){
		Debug.Log (log);
	}


}
