/*
 * A door that blocks or clears a patch of the path grid. Init picks a footprint volume, records
 * the grid nodes inside it and starts with a solid collider. Activate(true) opens the door at
 * once. Activate(false) closes it only when DoorCollision reports nothing inside; otherwise Update
 * retries every frame until the doorway is empty. Each open or close changes the collider,
 * occluder and grid nodes together, with the nodes set to true while open.
 */
using UnityEngine;


public class Door : ObjectBase {
	bool isActuallyOpen;
	bool isOpen;
	
	Occluder occluder;
	
	Int2[] gridAABB;
	PathGrid pathGrid;
	
	MissionManager missionManager;
	
	FXTrigger myFX;
	
	public DoorWaypointVolume myWaypointVolume;
	
	bool hasObjectInCollider;
	Collider doorCollider;
	
	DoorCollision doorCollision;
	
	AudioControl audioControl;
	
	bool isEditor;
	
	internal void Init (MissionManager theMissionManager) 
	{
		missionManager = theMissionManager;
		
		isEditor = IsEditor();
		if(isEditor == true) {
			transform.FindChild("DoorShadow").renderer.enabled = false;
		}
		
		occluder = GetComponentInChildren<Occluder>();
		doorCollider = GetComponentInChildren<Collider>();
		doorCollision = GetComponentInChildren<DoorCollision>();
		
		doorCollider.enabled = true;
		SetCollision(true);
		
		// Both transition clips play at double speed.
		animation["DoorOpen"].speed = 2.0f;
		animation["DoorClose"].speed = 2.0f;
		
		// These starting corners are handed by ref to FindNodesInVolume, which fills in the node
		// range the footprint covers.
		gridAABB = new Int2[] {new Int2(-1, -1), new Int2(-1, -1)};
		
		pathGrid = missionManager.gameControl.pathGrid;
		
		// Passing true deactivates the footprint objects after their bounds have been read.
		Bounds gridBounds = SetMyWaypointVolume(true);
		pathGrid.FindNodesInVolume(gridBounds, ref gridAABB);
		
		myFX = transform.FindChild("DoorFX").GetComponent<FXTrigger>();
		
		audioControl = Camera.main.GetComponent<GameControl>().GetAudioControl();
	}
	
	/// <summary>
	/// Returns the footprint bounds chosen by myWaypointVolume, read before the child objects are
	/// hidden.
	/// </summary>
	Bounds SetMyWaypointVolume ( bool deactivateChildren )
	{
		GameObject footprintObject = transform.FindChild("DoorPathFootprint").gameObject;
		GameObject footprintFullObject = transform.FindChild("DoorPathFootprintFull").gameObject;
		GameObject footprintLeftObject = transform.FindChild("DoorPathFootprintLeft").gameObject;
		GameObject footprintRightObject = transform.FindChild("DoorPathFootprintRight").gameObject;
		
		Bounds returnBounds = footprintObject.renderer.bounds;
		
		if(myWaypointVolume == DoorWaypointVolume.Full ) {
			returnBounds = footprintFullObject.renderer.bounds;
		}
		
		if(myWaypointVolume == DoorWaypointVolume.Left ) {
			returnBounds = footprintLeftObject.renderer.bounds;
		}
		
		if(myWaypointVolume == DoorWaypointVolume.Right ) {
			returnBounds = footprintRightObject.renderer.bounds;
		}
		
		if(deactivateChildren) {
			footprintObject.SetActive(false);
			footprintFullObject.SetActive(false);
			footprintLeftObject.SetActive(false);
			footprintRightObject.SetActive(false);
		}
	
		return returnBounds;
	}
	
	void Update ()
	{
		// Only a refused close can leave these unequal for long; once DoorCollision is empty,
		// Activate completes it.
		if(isOpen != isActuallyOpen) {
			//If deactivating door
			if(!isOpen) {
				if(!doorCollision.HasContacts()) {
					Activate(isOpen);
				}
			}
			//If activating door
			else {
				Activate(true);
			}
		}
	}
	
	void SetCollision ( bool on )
	{
		// Closed means solid on layer 9; open means a trigger on layer 0.
		if(on) {
			doorCollider.isTrigger = false;
			doorCollider.gameObject.layer = 9;
		} else {
			doorCollider.isTrigger = true;
			doorCollider.gameObject.layer = 0;
		}
	}
	
	internal void Activate ( bool open )
	{
		// The request is stored first, so a close refused below stays pending for Update.
		isOpen = open;
		
		if(isActuallyOpen == isOpen) {
			return;
		}
		
		if(isOpen) {
			isActuallyOpen = true;
			// Opening zeroes the contact count; DoorCollision keeps later exits from taking it
			// below zero.
			doorCollision.ResetMe();
			// Here the "DoorClose" clip plays for opening, and "DoorOpen" plays for closing.
			animation.Play("DoorClose");
			occluder.deactivated = true;
			SetCollision(false);
			pathGrid.SetNodesInVolumeToState(gridAABB, true);
			audioControl.PlaySound(AudioAsset.mazeDoorOpen, 0.5f, 1.0f, 0);
		} else {
			if(!doorCollision.HasContacts()) {
				isActuallyOpen = false;
				animation.Play("DoorOpen");
				occluder.deactivated = false;
				SetCollision(true);
				pathGrid.SetNodesInVolumeToState(gridAABB, false);
				audioControl.PlaySound(AudioAsset.mazeDoorClose, 0.5f, 1.0f, 0);
			}
		}
		// This line runs even when a close was refused because of contacts, so every call that
		// reaches it refreshes enemy paths and the FX.
		missionManager.ForceEnemyPathUpdate();
		myFX.Activate();
	}
	
	internal void SetOpenState ()
	{
		// The instant setters make the same collider, occluder and grid changes, but play no sound
		// or FX and force no enemy path update.
		isOpen = true;
		isActuallyOpen = true;
		occluder.deactivated = true;
		SetCollision(false);
		pathGrid.SetNodesInVolumeToState(gridAABB, true);
		
		animation.Play("DoorOpenInstant");
	}
	
	internal void SetCloseState ()
	{
		isOpen = false;
		isActuallyOpen = false;
		occluder.deactivated = false;
		SetCollision(true);
		pathGrid.SetNodesInVolumeToState(gridAABB, false);
		
		animation.Play("DoorCloseInstant");
	}
	
	void OnDrawGizmosSelected ()
	{
		// Passing false keeps the footprint objects active while the chosen volume is drawn.
		DrawAABB(SetMyWaypointVolume(false));
	}
}
