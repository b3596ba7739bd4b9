/*
 * Credits screen that waits for a fresh press and then fades to a level chosen by PlayerPrefs
 * flags. In the editor a press is the left mouse button, Return or Start; elsewhere it is any
 * touch. mouseDown0 keeps last frame's state so only an up-to-down change counts. It is seeded in
 * Awake, so a press already held when the scene loads does not fire.
 */
using UnityEngine;

public class CreditsControl : ObjectBase {
	
	
	bool isEditor;
	bool mouseDown, mouseDown0;
	TransitionWipe fadePlane;
	bool disable;
	
	void Awake()
	{
		isEditor = IsEditor();
		SetMouseStatus();
		mouseDown0 = mouseDown;
		fadePlane = GetComponentInChildren<TransitionWipe>();
	}
	
	void Update ()
	{
		if (disable)
			return;
		
		if (fadePlane.isOn)
			return;

		SetMouseStatus();

	
		// Setting disable stops all later input, so LoadLevel is called once. The LevelSelect flag
		// wins over the Start flag, each is cleared before loading, and Options is the default.
		if (mouseDown && !mouseDown0) {
			disable = true;
			if (PlayerPrefs.GetInt("CreditsLoadLevelSelect") == 1) {
				PlayerPrefs.SetInt("CreditsLoadLevelSelect", 0);
				fadePlane.LoadLevel("LevelSelect");
			}
			else if (PlayerPrefs.GetInt("CreditsLoadStart") == 1) {
				PlayerPrefs.SetInt("CreditsLoadStart", 0);
				PlayerPrefs.SetInt("ShowAdditionalCredits", 1);
				fadePlane.LoadLevel("Start");
			}
			else
				fadePlane.LoadLevel("Options");


		}
		
		mouseDown0 = mouseDown;	
	}
	
	void SetMouseStatus()
	{
		mouseDown = false;
		
		if (isEditor) {
			mouseDown = Input.GetMouseButton(0);
			if (Input.GetButtonDown("Return")) {
				mouseDown = true;
			}
			if (Input.GetButtonDown("Start")) {
				mouseDown = true;
			}
		}
		
		else if (Input.touches.Length > 0) {
			mouseDown = true;
		}
	}
}
