/*
 * Runs a pickup point that stays lit while charged and goes dark once used. Awake caches a lit and
 * an unlit material pair, finds four child FXFade effects and stretches a two-point line from the
 * charger to the object named PlayerBallIcon. While charged, any collider on layer 11 that enters
 * or stays in the trigger is handed to its Player component. Discharge switches the charger off
 * with sound and effects. When a Player-tagged collider leaves, Recharge turns the charger back on
 * if charges remain. Discharge and Recharge each return early when the state already matches, so
 * repeated calls replay no sound or effects.
 */
using UnityEngine;

public class PlayerBallCharger : MonoBehaviour
{
	internal bool isCharged;
	FXFade myGlow;
	Material[] offMaterials;
	Material[] onMaterials;
	FXFade myShockwave;
	FXFade myParticles;
	FXFade iconLine;
	public bool startsOff;
	public bool unlimitedCharges;
	public int numAdditionalCharges;
	AudioControl audioControl;
	internal IndicatorCircle indicatorCircle;

	void Awake ()
	{
		// Both material pairs share slot 0; only slot 1 swaps between the original lit material
		// and the loaded off material.
		offMaterials = new Material[2];
		offMaterials [0] = renderer.sharedMaterials [0];
		offMaterials [1] = Resources.Load ("Materials/PlayerBallChargerLightOff") as Material;
		onMaterials = new Material[2];
		onMaterials [0] = renderer.sharedMaterials [0];
		onMaterials [1] = renderer.sharedMaterials [1];

		isCharged = true;

		myGlow = transform.FindChild ("PlayerBallChargerGlow").GetComponent <FXFade> ();
		myShockwave = transform.FindChild ("PLayerBallChargerShockwave").GetComponent <FXFade> ();
		myParticles = transform.FindChild ("PlayerBallChargerParticles").GetComponent <FXFade> ();

		Vector3 playerBallIconPosition = GameObject.Find ("PlayerBallIcon").transform.position;

		iconLine = transform.FindChild ("PlayerBallChargerIconLine").GetComponent <FXFade> ();
		LineRenderer myLineRenderer = iconLine.GetComponent <LineRenderer> ();
		myLineRenderer.SetVertexCount (2);
		myLineRenderer.SetPosition (0, transform.position);
		myLineRenderer.SetPosition (1, playerBallIconPosition);
		float distance = (transform.position - playerBallIconPosition).magnitude;
		// Texture tiling follows the line length at one repeat per 8 units, so a 24-unit line
		// tiles three times.
		myLineRenderer.renderer.sharedMaterial.SetTextureScale ("_MainTex", new Vector2 (distance / 8f, 1f));

		audioControl = Camera.main.GetComponent <GameControl> ().GetAudioControl ();

		if (startsOff) {
			InstantOff ();
		}

		indicatorCircle = transform.FindChild ("IndicatorCircle").GetComponentInChildren <IndicatorCircle> ();
	}

	void OnTriggerEnter (Collider other)
	{
		// Entry passes true and stay passes false, so only the first contact frame carries
		// showWarning as true.
		TouchedMe (other, true);
	}

	void OnTriggerStay (Collider other)
	{
		TouchedMe (other, false);
	}

	void TouchedMe (Collider other, bool showWarning)
	{
		if (other.gameObject.layer == 11 && isCharged) {
			other.GetComponent <Player> ().TouchedBallCharger (this, showWarning);
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.CompareTag ("Player")) {
			if (unlimitedCharges) {
				Recharge (false);
			} else {
				// Each Player-tagged exit decrements numAdditionalCharges before calling Recharge;
				// once the count reaches zero, exits leave the charger as it is.
				if (numAdditionalCharges > 0) {
					numAdditionalCharges--;
					Recharge (false);
				}
			}
		}
	}

	internal void Discharge ()
	{
		if (!isCharged)
			return;
		isCharged = false;
		renderer.sharedMaterials = offMaterials;

		myGlow.repeat = false;
		myGlow.StartFade ();
		myShockwave.Activate ();
		myParticles.Activate ();
		iconLine.Activate ();
		audioControl.PlaySound (AudioAsset.ballCharge);
	}

	void InstantOff ()
	{
		isCharged = false;
		renderer.sharedMaterials = offMaterials;
		myGlow.Init ();
		myGlow.repeat = false;
		myGlow.SetState (false);
		myShockwave.Init ();
		myShockwave.SetState (false);
		myParticles.Init ();
		myParticles.SetState (false);
		iconLine.Init ();
		iconLine.SetState (false);
	}

	internal void Recharge (bool playFX)
	{
		if (isCharged) {
			return;
		}
		isCharged = true;
		renderer.sharedMaterials = onMaterials;
		myGlow.repeat = true;
		myGlow.Activate ();
		audioControl.PlaySound (AudioAsset.ballChargeOn, 0.2f, 1f, 0);
		if (playFX) {
			myParticles.Activate ();
			myShockwave.Activate ();
		}
	}
}
