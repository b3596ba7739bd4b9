/*
 * Shows an aiming guide made of two child lines. DrawLine stretches the first line between two
 * points and turns the second to face against a given direction. The second line is shown only if
 * the UpgradeBounce preference was non-zero at Init. Materials switch between standard, frost and
 * explosive, and explosive takes priority over frost.
 */
using UnityEngine;

public class BallThowLineControl : MonoBehaviour {
	
	Transform line1;
	Transform line2;
	
	bool isOn;
	bool hasUpgrade;
	
	Material standardMaterial;
	Material frostMaterial;
	Material explosiveMaterial;
	
	bool isFrost;
	bool isExplosive;
	
	void Awake () {
		
		line1 = transform.FindChild ("BallThrowLine1");
		line2 = transform.FindChild ("BallThrowLine2");
		
		line1.renderer.enabled = false;
		line2.renderer.enabled = false;
		
		// isOn starts true so that Init's SetState(false) passes the same-state check and leaves
		// isOn false, matching the hidden renderers.
		isOn = true;
		
		standardMaterial = line1.renderer.sharedMaterial;
		frostMaterial = Resources.Load ("BallThrowLineFrost") as Material;
		explosiveMaterial = Resources.Load ("BallThrowLineInvalid") as Material;
	}
	
	internal void Init () {
		SetState (false);
		if (PlayerPrefs.GetInt ("UpgradeBounce") == 0) {
			hasUpgrade = false;
		}
		else {
			hasUpgrade = true;
		}
	}
	
	internal void SetState (bool on) {
		if (on == isOn)
			return;
		
		line1.renderer.enabled = on;
		if (hasUpgrade) {
			line2.renderer.enabled = on;	
		}
		
		isOn = on;
		
	}
	
	internal void DrawLine (Vector3 line1Position, Vector3 line2Position, Vector3 line2Direction) {
		
		line1.position = line1Position;
		Vector3 tempDir = (line1Position - line2Position).normalized;
		line1.rotation = Quaternion.LookRotation (tempDir);
		float tempMag = (line1Position - line2Position).magnitude;
		// The line is stretched along local z by the distance between the points, so points 4
		// units apart give a z scale of 4.
		line1.localScale = new Vector3 (1.0f, 1.0f, tempMag);
		
		line2.position = line2Position;
		line2.rotation = Quaternion.LookRotation (line2Direction * -1.0f);
	}	
	
	internal void SetFrostState (bool on) {
		if (isFrost == on)
			return;
		isFrost = on;
		
		// While explosive, frost only records its flag. Turning explosive off then restores the
		// standard material even if isFrost is true.
		if (isExplosive)
			return;
		
		if (!on) {
			line1.renderer.sharedMaterial = standardMaterial;	
			line2.renderer.sharedMaterial = standardMaterial;
		}
		else {
			line2.renderer.sharedMaterial = frostMaterial;	
			line1.renderer.sharedMaterial = frostMaterial;
		}
	}
	
	internal void SetExplosiveState (bool on) {
		if (on == isExplosive)
			return;
		
		isExplosive = on;
		if (on) {
			line1.renderer.sharedMaterial = explosiveMaterial;
			line2.renderer.sharedMaterial = explosiveMaterial;
		}
		else {
			line1.renderer.sharedMaterial = standardMaterial;
			line2.renderer.sharedMaterial = standardMaterial;
		}
	}
}
