/*
 * Starts a level by placing the player at startPosition and walking them, with input off, toward
 * that object's first child. Init sets that target, opens the door instantly and finds its entry
 * effect. Update starts the effect after 0.2 s and steers the player each frame. Within about 0.14
 * units horizontally, it restores input, closes the door and completes.
 */
using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveSpawnPlayer
//
// This script controls the start of the player.
//---------------------------------------------------------------------------- 
public class ObjectiveSpawnPlayer : Objective
{
	public SpawnPlayerPosition startPosition;
	public Transform endPosition;
	public MazeDoor myDoor;
	private FXFade mazeDoorFX;
	private float fxTimer;
	private bool playFX;
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "SpawnPlayer.png");
		Vector3 pos= transform.position;
		if(startPosition) {
			pos = startPosition.transform.position;
		}
		Gizmos.DrawLine(transform.position,pos);
		if(!startPosition) return;
		
		// endPosition is also set here so the editor can draw the walk line before Init runs.
		endPosition = startPosition.transform.GetChild(0);
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(startPosition.transform.position, endPosition.position);
		Gizmos.DrawIcon(endPosition.position, "PlayerStartEndPos.png");
	}
	internal override void Init()
	{
		endPosition = startPosition.transform.GetChild(0);
		gameControl.thePlayer.transform.position = startPosition.transform.position;
		gameControl.thePlayer.SetActiveState(true);
		gameControl.thePlayer.SetInput(false);
		if(myDoor) {
			myDoor.OpenInstant();
			mazeDoorFX = myDoor.transform.FindChild("MazeDoorFXEnter").GetComponent< FXFade>();
		}
		Camera.main.GetComponent< GuiControl>().SetBlackBar(true);
	}
	
	private void Update()
	{
		if(!isActive) return;
		
		if(!playFX) {
			fxTimer += Time.deltaTime;
			// The door entry effect starts 0.2 s after the walk begins. It is skipped when myDoor
			// is not set, because mazeDoorFX is only assigned then.
			if(fxTimer > 0.2f) {
				if(mazeDoorFX) mazeDoorFX.Activate();
				playFX = true;
			}
		}
		
		// Zeroing y keeps the walk on the ground plane.
		Vector3 moveDirection = endPosition.position - thePlayer.transform.position;
		moveDirection.y = 0.0f;
		moveDirection.Normalize();
		thePlayer.Walk(moveDirection);
		
		// Only x and z are compared, so a height difference cannot block completion. A
		// sqrMagnitude below 0.02 means within about 0.14 units.
		if((new Vector3(thePlayer.transform.position.x, 0.0f, thePlayer.transform.position.z) - new Vector3(endPosition.position.x, 0.0f, endPosition.position.z)).sqrMagnitude < 0.02f) {
			thePlayer.SetInput(true);
			if(myDoor) {
				myDoor.Close();
			}
			CompletedMe();
			thePlayer.ResetGesture();
		}
	}
}
