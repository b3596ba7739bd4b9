/*
 * Slides this object's transform from a start marker to an end marker for either the bonus view or
 * the prizes view. Activate picks the pair and resets progress to 0, then Update advances it each
 * frame and stops once it reaches 1. Init must run first, because until then the speed is 0 and
 * the object stays at the start marker. OnDrawGizmos draws the markers in the editor, blue for
 * bonus and red for prizes.
 */
using UnityEngine;

public class BonusPrizesCamera : MonoBehaviour {
	
	public Transform bonusPosition;
	public Transform bonusStartPosition;
	private float bonusStartSpeed;
	public Transform prizesPosition;
	public Transform prizesStartPosition;
	private float lerp;
	private float currentSpeed;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private bool isActive;
	internal enum BonusCameraMovement
	{
		BonusBegin,
		PrizesBegin,
		BonusToPrizes,
		PrizesToBonus
	}
	
	void OnDrawGizmos () {
		Gizmos.color = Color.blue;
		if (bonusPosition) {
			Gizmos.DrawWireCube(bonusPosition.position, Vector3.one * 0.1f);
		}
		if (bonusStartPosition) {
			Gizmos.DrawWireCube(bonusStartPosition.position, Vector3.one * 0.1f);
		}
		if (bonusPosition && bonusStartPosition) {
			Gizmos.DrawLine(bonusStartPosition.position, bonusPosition.position);
		}
		Gizmos.color = Color.red;
		if (prizesPosition) {
			Gizmos.DrawWireCube(prizesPosition.position, Vector3.one * 0.1f);
		}
		if (prizesStartPosition) {
			Gizmos.DrawWireCube(prizesStartPosition.position, Vector3.one * 0.1f);
		}
		if (prizesPosition && prizesStartPosition) {
			Gizmos.DrawLine(prizesStartPosition.position, prizesPosition.position);
		}
	}
	
	// Use this for initialization
	internal void Init () {
		bonusStartSpeed = 0.2f;	
	}
	
	// Update is called once per frame
	void Update () {
		if (!isActive) {
			return;	
		}
		
		// At the speed of 0.2 per second that Init sets, progress runs from 0 to 1 over five
		// seconds, and the clamp stops it from overshooting the end marker.
		lerp = Mathf.Clamp(lerp + Time.deltaTime * currentSpeed, 0.0f, 1.0f);
		transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
		
		// The exact comparison works because the clamp returns exactly 1 once the sum passes it.
		if (lerp == 1) {
			isActive = false;
		}
	
	}
	/// <summary>
	/// Both marker positions are read once here, so moving a marker afterwards does not change a
	/// move already under way.
	/// </summary>
	internal void Activate (BonusCameraMovement whichMovement) {
		if (whichMovement == BonusCameraMovement.BonusBegin) {
			startPosition = bonusStartPosition.position;
			endPosition = bonusPosition.position;
			lerp = 0.0f;
			isActive = true;
			currentSpeed = bonusStartSpeed;
		}
		if (whichMovement == BonusCameraMovement.PrizesBegin) {
			startPosition = prizesStartPosition.position;
			endPosition = prizesPosition.position;
			lerp = 0.0f;
			isActive = true;
			currentSpeed = bonusStartSpeed;
		}
	}
}
