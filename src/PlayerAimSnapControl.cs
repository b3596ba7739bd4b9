/*
 * Turns the player to face a target while aiming, choosing among switch balls, enemies and crates.
 * SetAimSnap starts an aim: it clears every candidate's hasBeenSnapped flag and picks the best
 * target within a wide cone. While the player keeps turning, TestNewSnap is polled. It first snaps
 * to whatever tagged object lies along the forward ray. If the nearest ray hit is none of these,
 * it searches a narrow cone on the side the turn is heading. Each chosen object is flagged
 * hasBeenSnapped so the same aim does not pull back to it, and Init must run first because it
 * captures the scene's switch balls and crates once.
 */
using UnityEngine;

public class PlayerAimSnapControl : ObjectBase {
	private Player thePlayer;
	private SwitchBall[] switchBalls;
	private MissionManager missionManager;
	private Crate[] crates;
	private PlayerBall playerBall;
	Crate whichCrateSnapped;
	Enemy whichEnemySnapped;
	SwitchBall whichSwitchBallSnapped;
	BallSnapObjectHelper ballSnapObjectHelper;
	/// <summary>
	/// Facing recorded by SetAimSnap or by the last TestNewSnap call where the facing changed; it
	/// is compared with the current facing to find which way the player is turning.
	/// </summary>
	Vector3 forward0;
	/// <summary>
	/// Counts changed-facing calls so CheckAimSnap runs only on every second one; it starts at 0,
	/// so the first such call checks.
	/// </summary>
	int testNewSnapTimer;
	int testDirectionTimer;
	/// <summary>
	/// Set to +1 or -1 from the sign of Cross(forward, forward0).y, or 0 when the facing did not
	/// turn sideways; a direction-tested search skips every candidate while it is 0.
	/// </summary>
	int rotationDirection;
	/// <summary>
	/// The nearest tagged collider under the forward ray in the latest CheckAimSnap, and the one
	/// from the call before; a snap fires only when they differ.
	/// </summary>
	Collider aimTarget;
	Collider aimTarget0;

	internal void Init (MissionManager missionManager, PlayerBall playerBall){
		thePlayer = GetComponent<Player>();
	
		this.missionManager = missionManager;
		this.playerBall = playerBall;
		// These lists are captured once here, so switch balls or crates created later are never
		// considered.
		switchBalls = (SwitchBall[]) FindObjectsOfType (typeof(SwitchBall));
		crates = (Crate[]) FindObjectsOfType (typeof(Crate));
	}
	internal void SetAimSnap () {
		whichCrateSnapped = null;
		whichEnemySnapped = null;
		whichSwitchBallSnapped = null;
		forward0 = transform.forward;
		// A wide 90 degree cone is used normally; the DoubleTap style uses 22.5 degrees, and in
		// that style GetBestSnap also weighs the three kinds against each other by angle.
		float maxAngleToAutoAim = 90f;
		if (thePlayer.rightClickControl == RightClickStyle.DoubleTap){
			maxAngleToAutoAim = 22.5f;
		}

		// Clears all hasBeenSnapped flags and skips the direction test, since there is no turn
		// yet.
		GetBestSnap (maxAngleToAutoAim, true, false);
	}
	internal bool TestNewSnap () {
		rotationDirection = 0;
		Vector3 cross = Vector3.Cross(transform.forward, forward0);
		if (cross.y < 0){
			rotationDirection = -1;
		}
		if (cross.y > 0){
			rotationDirection = 1;
		}
		if (VertsEqualFast(transform.forward, forward0)){
			return false;
		}
		forward0 = transform.forward;
		testNewSnapTimer --;
		// An unchanged facing returns earlier and is not counted, so the ray test runs on every
		// second call in which the player actually turned.
		if (testNewSnapTimer <= 0){
			testNewSnapTimer = 2;
			if (CheckAimSnap()){
				return true;
			}
			else {
				// The fallback search runs only when the forward ray found no tagged target at
				// all; it uses 15 degrees, keeps the flags and accepts only targets ahead in the
				// turn.
				if (!aimTarget){
					return GetBestSnap (15, false, true);
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Casts 50 units forward on layers 9, 15 and 22 and keeps the nearest hit by squared distance.
	/// If that hit is tagged "c" or "sb", or sits on layer 15, it becomes aimTarget. The player is
	/// rotated toward its position, flattened to the player's height, only when it differs from the
	/// previous call's target and is not yet flagged; it is then flagged. Returns whether that
	/// rotation happened.
	/// </summary>
	private bool CheckAimSnap () {
		float dist0 = 1000000f;
		float dist;
		int layerMask = (1 << 9) | (1 << 15) | (1 << 22);
		Collider thisAimTarget = null;
		// Cleared here so that a missing or untagged hit leaves it null, which is what lets
		// TestNewSnap fall back to GetBestSnap.
		aimTarget = null;
		RaycastHit[] raycastHits = Physics.RaycastAll(transform.position, transform.forward, 50f, layerMask);
		foreach (RaycastHit raycastHit in raycastHits){
			dist = (transform.position - raycastHit.point).sqrMagnitude;
			if (dist < dist0){
				dist0 = dist;
				thisAimTarget = raycastHit.collider;
			}
		}
		Quaternion thisQ = transform.rotation;
		bool targetSnapped = false;
		if (thisAimTarget){
			Vector3 tempTargetPosition = Vector3.zero;
			if (thisAimTarget.CompareTag("c")){
				aimTarget = thisAimTarget;
				if (aimTarget != aimTarget0){
					Crate thisCrate = thisAimTarget.GetComponent<Crate>();
					if (thisCrate && !thisCrate.hasBeenSnapped){
						tempTargetPosition = thisCrate.centerPosition;
						tempTargetPosition.y = transform.position.y;
						thisQ = Quaternion.LookRotation (tempTargetPosition - transform.position);
						thisCrate.hasBeenSnapped = true;
						targetSnapped = true;
					}
				}
			}
			if (thisAimTarget.CompareTag("sb")){
				aimTarget = thisAimTarget;
				if (aimTarget != aimTarget0){
					SwitchBall switchBall = thisAimTarget.GetComponent<SwitchBall>();
					if (switchBall && !switchBall.hasBeenSnapped){
						tempTargetPosition = thisAimTarget.transform.position;
						tempTargetPosition.y = transform.position.y;
						thisQ = Quaternion.LookRotation (tempTargetPosition - transform.position);
						switchBall.hasBeenSnapped = true;
						targetSnapped = true;
					}
				}
			}
			if (thisAimTarget.gameObject.layer == 15){
				aimTarget = thisAimTarget;
				if (thisAimTarget != aimTarget0){
					Enemy enemyTemp = thisAimTarget.GetComponent<Enemy>();
					if (enemyTemp && !enemyTemp.hasBeenSnapped){
						tempTargetPosition = thisAimTarget.transform.position;
						tempTargetPosition.y = transform.position.y;
						thisQ = Quaternion.LookRotation (tempTargetPosition - transform.position);
						enemyTemp.hasBeenSnapped = true;
						targetSnapped = true;
					}
				}
			}
		}
		// aimTarget0 is updated on both paths, so holding the aim on the same target never snaps
		// to it again.
		if (targetSnapped && aimTarget && aimTarget != aimTarget0){
			aimTarget0 = aimTarget;
			transform.rotation = thisQ;
			return true;
		}
		else {
			aimTarget0 = aimTarget;
			return false;
		}
	}
	/// <summary>
	/// Accepts a target only when Cross(forward, toTarget).y has the opposite sign to
	/// Cross(forward, forward0).y. That means the target lies on the other side of the current
	/// facing from the previous facing, in the direction the turn is going. Returns false when
	/// rotationDirection is 0.
	/// </summary>
	private bool CheckCorrectRotation (Vector3 objectPosition) {
		Vector3 thisPos = objectPosition - transform.position;
		Vector3 cross = Vector3.Cross(transform.forward, thisPos);
		if (cross.y < 0 && rotationDirection > 0){
			return true;
		}
		if (cross.y > 0 && rotationDirection < 0){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Finds the smallest-angle candidate of each kind separately, since angle0 is reset for each
	/// kind. Angles are measured on the horizontal plane, must be within maxAngleToAutoAim, and the
	/// path must be clear on layer 9. One kind is then chosen by control style and ball mode, the
	/// player is rotated to it, and the result says whether anything was chosen.
	/// </summary>
	private bool GetBestSnap (float maxAngleToAutoAim, bool resetSnapFlags, bool testRotationDirection) {
		int layerMask = 1 << 9;
		
		Quaternion q_switchBallSnapped = transform.rotation;
		bool boolSwitchBallSnapped = false;
		float angleSwitchBall = 1000;

		Quaternion q_enemySnapped = transform.rotation;
		bool boolEnemySnapped = false;
		float angleEnemy = 1000;

		Quaternion q_crateSnapped = transform.rotation;
		bool boolCrateSnapped = false;
		float angleCrate = 1000;

		// The helper is a struct field, so the Set calls below change it in place; Reset clears
		// only the use flags, not the object references.
		ballSnapObjectHelper.Reset();
		
		float angle0 = 1000;
		float angle;
		float sqrDistance;

		//SnapAim to best switchBall.isActive && !switchBall.isOn
		foreach (SwitchBall switchBall in switchBalls){
			if (switchBall.isActive && !switchBall.isOn){
				// With resetSnapFlags every candidate's flag is cleared; without it, objects
				// already snapped during this aim are skipped.
				if (resetSnapFlags){
					switchBall.hasBeenSnapped = false;
				}
				else if (switchBall.hasBeenSnapped){
					continue;
				}
				Vector3 targetPosition = switchBall.transform.position;
				targetPosition.y = transform.position.y;
				if (testRotationDirection){
					if (rotationDirection == 0){
						continue;
					}
					if (!CheckCorrectRotation(targetPosition)){
						continue;
					}
				}
				angle = Vector3.Angle (transform.forward, targetPosition - transform.position);
				if (angle <= maxAngleToAutoAim){
					// The path is blocked if anything on layer 9 lies on the straight line to the
					// switch ball's real position, not its flattened one.
					if (!Physics.Linecast (transform.position, switchBall.transform.position, layerMask)){
						if (angle < angle0){
							angle0 = angle;
							angleSwitchBall = angle;
							q_switchBallSnapped = Quaternion.LookRotation (targetPosition - transform.position);
							boolSwitchBallSnapped = true;
							whichSwitchBallSnapped = switchBall;
						}
					}
				}
			}
		}

		//SnapAim to best enemy and prefer seeker
		angle0 = 1000;
		foreach (Enemy enemy in missionManager.enemyList){
			if (enemy.isActive && !enemy.isDead){
				if (resetSnapFlags){
					enemy.hasBeenSnapped = false;
				}
				else if (enemy.hasBeenSnapped){
					continue;
				}
				Vector3 targetPosition = enemy.transform.position;
				targetPosition.y = transform.position.y;
				if (testRotationDirection){
					if (rotationDirection == 0){
						continue;
					}
					if (!CheckCorrectRotation(targetPosition)){
						continue;
					}
				}
				angle = Vector3.Angle (transform.forward, targetPosition - transform.position);
				if (angle <= maxAngleToAutoAim){
					if (!Physics.Linecast (transform.position, enemy.transform.position, layerMask)){
						if (angle < angle0){
							angle0 = angle;
							angleEnemy = angle;
							q_enemySnapped = Quaternion.LookRotation (targetPosition - transform.position);
							// A seeker that can see the player and beats the current best ends the
							// search, so later enemies cannot replace it even with a smaller
							// angle. A seeker that cannot see the player is treated like any other
							// enemy.
							if (enemy is EnemySeeker){
								if (enemy.canSeePlayer){
									boolEnemySnapped = true;
									whichEnemySnapped = enemy;
									break;
								}
							}
							whichEnemySnapped = enemy;
							boolEnemySnapped = true;
						}
					}
				}
			}
		}

		//SnapAim to best crate
		RaycastHit[] raycastHits;
		Vector3 hitPosition;
		Vector3 crateVector = Vector3.zero;
		Vector3 tempVector;
		float tempSqrDist;
		bool aimableCrate;
		angle0 = 1000;
		foreach (Crate crate in crates){
			if (!crate.isDestroyed) {
				if (resetSnapFlags){
					crate.hasBeenSnapped = false;
				}
				else if (crate.hasBeenSnapped){
					continue;
				}
				if (testRotationDirection){
					if (rotationDirection == 0){
						continue;
					}
					if (!CheckCorrectRotation(crate.centerPosition)){
						continue;
					}
				}
				crateVector = crate.centerPosition;
				crateVector.y = transform.position.y;
				tempVector = crateVector - transform.position;
				sqrDistance = tempVector.sqrMagnitude;
				aimableCrate = false;
				angle = Vector3.Angle (transform.forward, tempVector);
				// The cheap angle test runs first, so the ray cast is made only for crates that
				// could beat the current best.
				if (angle <= maxAngleToAutoAim && angle < angle0){
					aimableCrate = true;
				}
				if (aimableCrate){
					// Any layer-9 hit not tagged "c" that is nearer on the flat plane than the
					// crate's center blocks the crate; hits on crates themselves are ignored.
					raycastHits = Physics.RaycastAll(transform.position, tempVector, 50f, layerMask);
					foreach (RaycastHit raycastHit in raycastHits){
						if (raycastHit.collider.CompareTag("c")){
							continue;
						}
						hitPosition = raycastHit.point;
						hitPosition.y = transform.position.y;
						tempSqrDist = (transform.position - hitPosition).sqrMagnitude;
						if (tempSqrDist < sqrDistance){
							aimableCrate = false;
							break;
						}
					}
				}
				if (aimableCrate){
					angle0 = angle;
					angleCrate = angle;
					q_crateSnapped = Quaternion.LookRotation (tempVector);
					whichCrateSnapped = crate;
					boolCrateSnapped = true;
				}
			}
		}

		// Later Set calls override earlier ones, so within each branch the last kind with a
		// candidate wins. With Button or TwinStick, a normal ball prefers switch ball, then crate,
		// then enemy. An explosive ball prefers enemy, then crate, then switch ball. A freeze ball
		// prefers switch ball, then enemy, then crate.
		Quaternion q = transform.rotation;
		if (thePlayer.rightClickControl == RightClickStyle.Button || thePlayer.rightClickControl == RightClickStyle.TwinStick){
			if (!playerBall.isFreeze && !playerBall.isExplosive){
				if (boolEnemySnapped){
					q = q_enemySnapped;
					ballSnapObjectHelper.SetEnemy(whichEnemySnapped);
				}
				if (boolCrateSnapped){
					q = q_crateSnapped;
					ballSnapObjectHelper.SetCrate(whichCrateSnapped);
				}
				if (boolSwitchBallSnapped){
					q = q_switchBallSnapped;
					ballSnapObjectHelper.SetSwitch(whichSwitchBallSnapped);
				}
			}
			else if (playerBall.isExplosive){
				if (boolSwitchBallSnapped){
					q = q_switchBallSnapped;
					ballSnapObjectHelper.SetSwitch(whichSwitchBallSnapped);
				}
				if (boolCrateSnapped){
					q = q_crateSnapped;
					ballSnapObjectHelper.SetCrate(whichCrateSnapped);
				}
				if (boolEnemySnapped){
					q = q_enemySnapped;
					ballSnapObjectHelper.SetEnemy(whichEnemySnapped);
				}
			}
			else {
				if (boolCrateSnapped){
					q = q_crateSnapped;
					ballSnapObjectHelper.SetCrate(whichCrateSnapped);
				}
				if (boolEnemySnapped){
					q = q_enemySnapped;
					ballSnapObjectHelper.SetEnemy(whichEnemySnapped);
				}
				if (boolSwitchBallSnapped){
					q = q_switchBallSnapped;
					ballSnapObjectHelper.SetSwitch(whichSwitchBallSnapped);
				}
			}
		}
		// DoubleTap picks by smallest angle, with the enemy as the default; a kind with no
		// candidate keeps angle 1000. Example: switch ball 10, enemy 5, crate 3 degrees selects
		// the crate; with no enemy, any switch ball beats the 1000.
		if (thePlayer.rightClickControl == RightClickStyle.DoubleTap){
			if (boolEnemySnapped){
				q = q_enemySnapped;
				ballSnapObjectHelper.SetEnemy(whichEnemySnapped);
			}
			if (boolSwitchBallSnapped && angleSwitchBall < angleEnemy){
				q = q_switchBallSnapped;
				ballSnapObjectHelper.SetSwitch(whichSwitchBallSnapped);
			}
			if (boolCrateSnapped && angleCrate < angleEnemy && angleCrate < angleSwitchBall){
				q = q_crateSnapped;
				ballSnapObjectHelper.SetCrate(whichCrateSnapped);
			}
		}
		
		// Other control styles choose nothing, and q stays the current rotation.
		transform.rotation = q;
		return ballSnapObjectHelper.SetSnapData();
	}
}
/// <summary>
/// Records which one of the three kinds was chosen; each Set call clears the other two use flags,
/// so at most one flag is true.
/// </summary>
public struct BallSnapObjectHelper {
	public Enemy whichEnemySnapped;
	public SwitchBall whichSwitchBallSnapped;
	public Crate whichCrateSnapped;
	public bool useEnemy, useCrate, useSwitch;

	public void Reset (){
		useEnemy = false;
		useCrate = false;
		useSwitch = false;
	}
	public void SetEnemy (Enemy whichEnemy) {
		useEnemy = true;
		useCrate = false;
		useSwitch = false;
		whichEnemySnapped = whichEnemy;
	}
	public void SetCrate (Crate whichCrate) {
		useCrate = true;
		useEnemy = false;
		useSwitch = false;
		whichCrateSnapped = whichCrate;
	}
	public void SetSwitch (SwitchBall whichSwitch) {
		useSwitch = true;
		useCrate = false;
		useEnemy = false;
		whichSwitchBallSnapped = whichSwitch;
	}
	/// <summary>
	/// Flags the chosen object hasBeenSnapped so later searches in the same aim skip it. Returns
	/// true whenever a kind was chosen, even if its reference is null.
	/// </summary>
	public bool SetSnapData () {
		if (useSwitch){
			if (whichSwitchBallSnapped){
				whichSwitchBallSnapped.hasBeenSnapped = true;
			}
			return true;
		}
		if (useCrate){
			if (whichCrateSnapped){
				whichCrateSnapped.hasBeenSnapped = true;
			}
			return true;
		}
		if (useEnemy){
			if (whichEnemySnapped){
				whichEnemySnapped.hasBeenSnapped = true;
			}
			return true;
		}
		return false;
	}
}
