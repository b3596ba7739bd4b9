/*
 * Saves a screenshot at four times the screen resolution a few frames after K is pressed.
 */
using UnityEngine;
 
public class TakeScreenShot :  ObjectBase {
    private bool pressedKey = false;
    private bool takeHiResShot = false;
	
	internal int resWidth = 1920;
	internal int resHeight = 1280;
	
	int frameCounter = 3;
	
    private string ScreenShotName() {
        return string.Format("{0}/ScreenShots/{1}{2}.png", 
                             Application.dataPath, Application.loadedLevelName, Time.time);
    }
	
    void Update() {

        // You could change this input ('k' by default).
        pressedKey = Input.GetKeyDown("k") || pressedKey;
		
		if(pressedKey) {
			// Counts three frames, including the press frame, then flags the capture for
			// LateUpdate of that third frame.
			frameCounter--;
			if(frameCounter == 0) {
				frameCounter = 3;
				pressedKey = false;
				takeHiResShot = true;				
			}
		}
    }
	
    void LateUpdate() {
        if (takeHiResShot) {
			// For example, level Menu at time 12.5 writes ScreenShots/Menu12.5.png under the data
			// path.
			Application.CaptureScreenshot(ScreenShotName(),4);
            takeHiResShot = false;
        }

    }
}
