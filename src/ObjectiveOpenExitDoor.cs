/*
 * Opens the exit door as a one-step objective. If myDoor is set, it opens the door, activates
 * every ExitPlate with a light at its position, runs the door effect and lightning, and switches
 * the switch display to exit mode. It then completes.
 */
using UnityEngine;


public class ObjectiveOpenExitDoor : Objective
{
	public MazeDoor myDoor;
	private FXFade mazeDoorFX;
	
	private ExitPlate[] exitPlates;
	private Color exitFXColor;
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "OpenDoor.png");
	}
	void Awake()
	{
		mazeDoorFX = myDoor.transform.FindChild("MazeDoorFX").GetComponent< FXFade>();
		exitPlates = (ExitPlate[]) FindObjectsOfType(typeof(ExitPlate));
		exitFXColor = new Color(0.639215695858002f, 1.0f, 0.639215695858002f);
	}
	
	internal override void Init()
	{
		base.Init();
		
		if(myDoor) {
			myDoor.Open();
			foreach(ExitPlate e in exitPlates) {
				e.Activate();
				missionManager.TurnOnFXLight(exitFXColor, 4.0f, 1.0f, e.transform.position);
			}
			mazeDoorFX.Activate();
			missionManager.FlashLightning();
			gameControl.switchesActive.Activate(SwitchesActiveMode.Exit);
		}
		
		CompletedMe();
	}
}
