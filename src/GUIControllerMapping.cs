using UnityEngine;

/// <summary>
/// One focusable control and the names of its neighbours for directional navigation.
/// </summary>
public class GUIControllerMapping {

	public GUICustomControl controlType;

	public string buttonName;

	public string buttonUp;
	public string buttonDown;
	public string buttonLeft;
	public string buttonRight;

	//helper for toolbar/scroll area movement
	public int toolBarPos;
	public int toolBarLength;

	/// <summary>
	/// Initializes a new instance of the <see cref="GUIControllerMapping"/> class.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="up">Up.</param>
	/// <param name="down">Down.</param>
	/// <param name="left">Left.</param>
	/// <param name="right">Right.</param>
	public GUIControllerMapping (string name, string up, string down, string left, string right, GUICustomControl controlType){
		buttonName = name;
		buttonUp = up;
		buttonDown = down;
		buttonLeft = left;
		buttonRight = right;
		this.controlType = controlType;
		toolBarPos = 0;
		toolBarLength = 0;
	}

	//if no controlType use default button
	public GUIControllerMapping (string name, string up, string down, string left, string right){
		buttonName = name;
		buttonUp = up;
		buttonDown = down;
		buttonLeft = left;
		buttonRight = right;
		controlType = GUICustomControl.Button;
		toolBarPos = 0;
		toolBarLength = 0;
	}
}
