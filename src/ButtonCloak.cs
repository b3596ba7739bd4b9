using UnityEngine;

public class ButtonCloak : ButtonBase {
	Player thePlayer;
	Renderer timer;
	Vector2 textureOffset;
	// Use this for initialization
	internal override void CustomInit () {
		thePlayer = Camera.main.GetComponent<GameControl>().thePlayer;
		timer = renderer;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Every press is reported to the player; with no cloaks left it only sounds and flashes.
	/// </summary>
	internal override void ClickedButton(int touchID) {
		
		thePlayer.RegisterButtonPressed(touchID, transform.position);
		if (thePlayer.numCloaks <= 0) {
			audioControl.PlaySound(AudioAsset.buttonClick);
			FlashMe();
		} else {
			// The flash and the mouse-up flag are set only when cloaking succeeds.
			if (thePlayer.CloakMe()) {
				thePlayer.rightMouseUpFlag = true;
				FlashMe();
			}
		}
	}
	
	/// <summary>
	/// No material swap on roll-off or roll-over, so the button keeps its look.
	/// </summary>
	internal override void RollOff () {
		rolledOver = false;
	}
	
	internal override void RollOver (int buttonID) {
		rolledOver = true;
	}
	
	/// <summary>
	/// Slides the button's texture across once over the cloak, as time runs from 0 to 1.
	/// </summary>
	internal void SetTimer (float time) {
		textureOffset.x = time;
		timer.material.SetTextureOffset("_MainTex", textureOffset);
	}
}
