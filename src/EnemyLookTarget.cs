/*
 * Drives a look pivot and its child target point, which callers read through GetPosition and
 * GetDirection. In SCAN mode the pivot sweeps its local yaw between +10 and -10 degrees; TRACK
 * moves the child to follow a given transform at the child's own height; SPIN turns the pivot one
 * full turn and then returns to SCAN. TrackObject, Spin and Scan switch modes and Update does the
 * per-frame work, easing the child over one second whenever a switch sets changePosition.
 */
using UnityEngine;

public class EnemyLookTarget : ObjectBase
{
	private Transform lookTarget;

	private float lookLerp;

	private float lookSpeed;

	private int lookDirection;

	private Vector3 lookTargetDefaultPosition;

	private Quaternion lookUp;

	private Quaternion lookDown;

	private Transform trackObject;

	private EnemyLookTargetMode currentBehaviour;

	private float lerpPositionTimer;

	private float lerpPositionSpeed;

	private bool changePosition;

	private Vector3 startPosition;

	private float spinSpeed;

	private float spinTimer;

	public EnemyLookTarget()
	{
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(base.transform.position, "Generic.tga");
		Gizmos.DrawIcon(base.transform.FindChild("EnemyLookTarget").position, "Generic.tga");
	}

	private void Awake()
	{
		this.lookDirection = 1;
		this.lookLerp = 0f;
		this.lookSpeed = 0.5f;
		this.lookTarget = base.transform.FindChild("EnemyLookTarget");
		this.lookTargetDefaultPosition = this.lookTarget.localPosition;
		this.lookUp = Quaternion.Euler(0f, 10f, 0f);
		this.lookDown = Quaternion.Euler(0f, -10f, 0f);
		this.currentBehaviour = EnemyLookTargetMode.SCAN;
		this.lerpPositionSpeed = 1f;
		this.lerpPositionTimer = 0f;
		// Default spin is 1440 degrees per second for 0.25 s, one full turn, the same amount
		// Spin(numSeconds) produces.
		this.spinSpeed = 1440f;
		this.spinTimer = 0.25f;
	}

	private void Update()
	{
		if (this.currentBehaviour == EnemyLookTargetMode.SCAN)
		{
			if (this.changePosition)
			{
				// Returning to scan eases the child's local position back to its default over 1 s
				// (lerpPositionSpeed 1) before sweeping resumes.
				this.lerpPositionTimer += Time.deltaTime * this.lerpPositionSpeed;
				if (this.lerpPositionTimer >= 1f)
				{
					this.lerpPositionTimer = 1f;
					this.changePosition = false;
				}
				this.lookTarget.localPosition = Vector3.Lerp(this.startPosition, this.lookTargetDefaultPosition, this.lerpPositionTimer);
			}
			else
			{
				// lookSpeed 0.5 makes each sweep take 2 s; at the end lookLerp resets and the
				// sweep reverses.
				this.lookLerp += Time.deltaTime * this.lookSpeed;
				if (this.lookLerp >= 1f)
				{
					this.lookLerp = 0f;
					this.lookDirection *= -1;
				}
				if (this.lookDirection == 1)
				{
					base.transform.localRotation = Quaternion.Lerp(this.lookUp, this.lookDown, this.lookLerp);
				}
				else
				{
					base.transform.localRotation = Quaternion.Lerp(this.lookDown, this.lookUp, this.lookLerp);
				}
			}
		}
		if (this.currentBehaviour == EnemyLookTargetMode.TRACK)
		{
			if (this.changePosition)
			{
				this.lerpPositionTimer += Time.deltaTime * this.lerpPositionSpeed;
				if (this.lerpPositionTimer >= 1f)
				{
					this.lerpPositionTimer = 1f;
					this.changePosition = false;
				}
				// The target's own height is kept so only x and z follow the tracked object;
				// startPosition is in world space here, matching TrackObject.
				Vector3 position = this.trackObject.position;
				position.y = this.lookTarget.position.y;
				this.lookTarget.position = Vector3.Lerp(this.startPosition, position, this.lerpPositionTimer);
			}
			else
			{
				Vector3 position2 = this.trackObject.position;
				position2.y = this.lookTarget.position.y;
				this.lookTarget.position = position2;
			}
		}
		if (this.currentBehaviour == EnemyLookTargetMode.SPIN)
		{
			base.transform.Rotate(0f, this.spinSpeed * Time.deltaTime, 0f);
			this.spinTimer -= Time.deltaTime;
			if (this.spinTimer <= 0f)
			{
				this.currentBehaviour = EnemyLookTargetMode.SCAN;
			}
		}
	}

	internal Vector3 GetPosition()
	{
		return this.lookTarget.position;
	}

	internal Vector3 GetDirection()
	{
		return (this.lookTarget.position - base.transform.position).normalized;
	}

	internal void TrackObject(Transform theObject)
	{
		// Ignored during a spin, and a repeat call for the object already tracked does not restart
		// the one-second ease.
		if (this.currentBehaviour == EnemyLookTargetMode.SPIN)
		{
			return;
		}
		if (this.currentBehaviour == EnemyLookTargetMode.TRACK && theObject == this.trackObject)
		{
			return;
		}
		this.startPosition = this.lookTarget.position;
		this.lerpPositionTimer = 0f;
		this.trackObject = theObject;
		this.changePosition = true;
		this.currentBehaviour = EnemyLookTargetMode.TRACK;
	}

	internal void Spin(float numSeconds)
	{
		this.currentBehaviour = EnemyLookTargetMode.SPIN;
		this.spinTimer = numSeconds;
		// Speed is 360 / numSeconds so the spin covers one full turn: 0.5 s gives 720 degrees per
		// second.
		this.spinSpeed = 360f / numSeconds;
	}

	internal void Scan()
	{
		if (this.currentBehaviour == EnemyLookTargetMode.SCAN)
		{
			return;
		}
		if (this.currentBehaviour == EnemyLookTargetMode.SPIN)
		{
			return;
		}
		// Local position is stored because the scan ease lerps localPosition.
		this.startPosition = this.lookTarget.localPosition;
		this.lerpPositionTimer = 0f;
		this.changePosition = true;
		this.currentBehaviour = EnemyLookTargetMode.SCAN;
	}
}
