/*
 * Shows a prize icon that rises one unit above where it started and then hides itself. Activate
 * resets it, picks the material for the prize and sets a 0.2 second delay, then Update moves it up
 * over two seconds at speed 0.5. Start must run before Activate so that the start position is
 * recorded.
 */
using UnityEngine;

public class BonusWheelPowerup : MonoBehaviour {

	public Material prizeBall;
	public Material prizeFreeze;
	public Material prizeCloak;
	public Material prizeMine;

	private bool isOn;
	private float lerp;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float startDelay;

	private float speed = 0.5f;

	void Start () {
		startPosition = transform.position;
		endPosition = startPosition + new Vector3(0,1,0);
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (isOn == false) {
			return;
		}

		if (startDelay > 0) {
			startDelay -= Time.deltaTime;
			return;
		}

		// Clamping to 1 lets the exact equality test below succeed.
		lerp = Mathf.Clamp(lerp + Time.deltaTime * speed, 0f, 1f);
		
		transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
		
		if (lerp == 1) {
			renderer.enabled = false;
			isOn = false;
		}

	}

	internal void Activate(PrizeTypeList whichPrize)
	{
		isOn = true;
		lerp = 0;
		transform.position = startPosition;
		startDelay = 0.2f;

		renderer.enabled = true;
		animation.Play();

		// A prize type with no match here keeps the material it had before.
		if (whichPrize == PrizeTypeList.ballreturn) {
			renderer.sharedMaterial = prizeBall;
		}

		if (whichPrize == PrizeTypeList.cloak) {
			renderer.sharedMaterial = prizeCloak;
		}
		if (whichPrize == PrizeTypeList.mine) {
			renderer.sharedMaterial = prizeMine;
		}
		if (whichPrize == PrizeTypeList.freeze) {
			renderer.sharedMaterial = prizeFreeze;
		}

	}
}
