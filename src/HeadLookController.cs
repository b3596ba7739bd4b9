using UnityEngine;
using System.Collections;

/// <summary>
/// Turns a character's bone chains (spine, neck, head) toward target, each segment within its own
/// limits. The bend is added on top of the pose the animation gave this frame, or on top of the
/// pose at Start when overrideAnimation is set.
/// </summary>
public class HeadLookController : MonoBehaviour
{
	// The character's root; headLookVector and headUpVector are in its space.
	public Transform rootNode;
	public BendingSegment[] segments = new BendingSegment[0];
	public NonAffectedJoints[] nonAffectedJoints = new NonAffectedJoints[0];
	public Vector3 headLookVector = Vector3.forward;
	public Vector3 headUpVector = Vector3.up;
	// World point to look at.
	public Vector3 target = Vector3.zero;
	// 0 leaves the pose alone, 1 bends fully.
	public float effect = 1;
	public bool overrideAnimation = false;
	
	void Start()
	{
		if (rootNode == null)
			rootNode = transform;
		
		foreach (BendingSegment segment in segments)
		{
			// Reference directions are kept in the space of the chain's parent, as they are at
			// Start.
			Quaternion parentRotInv = Quaternion.Inverse(segment.firstTransform.parent.rotation);
			segment.referenceLookDir = parentRotInv * rootNode.rotation * headLookVector.normalized;
			segment.referenceUpDir = parentRotInv * rootNode.rotation * headUpVector.normalized;
			segment.dirUp = segment.referenceUpDir;
			segment.angleH = 0;
			segment.angleV = 0;
			
			// Chain from firstTransform down to lastTransform, both included.
			segment.chainLength = 1;
			Transform t = segment.lastTransform;
			while (t != segment.firstTransform)
			{
				segment.chainLength++;
				t = t.parent;
			}
			
			// origRotations[0] is firstTransform's local rotation, the last one lastTransform's.
			Transform[] chain = GetChain(segment);
			segment.origRotations = new Quaternion[segment.chainLength];
			for (int i = 0; i < chain.Length; i++)
			{
				segment.origRotations[i] = chain[i].localRotation;
			}
		}
	}
	
	void LateUpdate()
	{
		if (Time.deltaTime == 0)
			return;
		
		// The non-affected joints as they are before any bending.
		Quaternion[] jointRotations = new Quaternion[nonAffectedJoints.Length];
		for (int i = 0; i < nonAffectedJoints.Length; i++)
		{
			jointRotations[i] = nonAffectedJoints[i].joint.rotation;
		}
		
		foreach (BendingSegment segment in segments)
		{
			Transform[] chain = GetChain(segment);
			
			if (overrideAnimation)
			{
				for (int i = 0; i < chain.Length; i++)
				{
					chain[i].localRotation = segment.origRotations[i];
				}
			}
			
			Quaternion parentRot = segment.firstTransform.parent.rotation;
			Quaternion parentRotInv = Quaternion.Inverse(parentRot);
			Vector3 up = segment.referenceUpDir;
			
			// The target's direction from the end of the chain, in the parent's space.
			Vector3 lookDirGoal = parentRotInv * (target - segment.lastTransform.position).normalized;
			
			// Horizontal: signed angle around up between the two directions flattened; vertical:
			// how much higher the target is than the reference (positive is up).
			Vector3 refFlat = segment.referenceLookDir - up * Vector3.Dot(segment.referenceLookDir, up);
			Vector3 goalFlat = lookDirGoal - up * Vector3.Dot(lookDirGoal, up);
			float hAngle = Vector3.Angle(refFlat, goalFlat);
			if (Vector3.Dot(Vector3.Cross(refFlat, goalFlat), up) < 0)
				hAngle = -hAngle;
			float vAngle = Vector3.Angle(up, segment.referenceLookDir) - Vector3.Angle(up, lookDirGoal);
			
			float hBend = GetBend(segment, hAngle);
			float vBend = GetBend(segment, vAngle);
			
			segment.angleH = Mathf.Lerp(segment.angleH, hBend, Time.deltaTime * segment.responsiveness);
			segment.angleV = Mathf.Lerp(segment.angleV, vBend, Time.deltaTime * segment.responsiveness);
			
			// Turn around up, then tilt around the side axis (a negative angle about it lifts the
			// look).
			Quaternion turn = Quaternion.AngleAxis(segment.angleH, up);
			Vector3 side = Vector3.Cross(up, turn * segment.referenceLookDir);
			Quaternion bend = Quaternion.AngleAxis(-segment.angleV, side) * turn;
			segment.dirUp = bend * up;
			
			// The whole bend in world space, shared evenly by the joints of the chain.
			Quaternion bendWorld = Quaternion.Slerp(Quaternion.identity, parentRot * bend * parentRotInv, effect);
			Quaternion step = Quaternion.Slerp(Quaternion.identity, bendWorld, 1.0f / segment.chainLength);
			for (int i = 0; i < chain.Length; i++)
			{
				chain[i].rotation = step * chain[i].rotation;
			}
		}
		
		// Joints left out keep their rotation from before the bending, as far as their effect says.
		for (int i = 0; i < nonAffectedJoints.Length; i++)
		{
			Transform joint = nonAffectedJoints[i].joint;
			joint.rotation = Quaternion.Slerp(jointRotations[i], joint.rotation, nonAffectedJoints[i].effect);
		}
	}
	
	/// <summary>
	/// The share of angle this segment bends: nothing inside the threshold, bendingMultiplier of
	/// the rest, but trailing it by no more than maxAngleDifference and never past maxBendingAngle.
	/// </summary>
	float GetBend(BendingSegment segment, float angle)
	{
		if (Mathf.Abs(angle) <= segment.thresholdAngleDifference)
			return 0;
		if (angle > 0)
			angle -= segment.thresholdAngleDifference;
		else
			angle += segment.thresholdAngleDifference;
		
		float bend = angle * segment.bendingMultiplier;
		bend = Mathf.Clamp(bend, angle - segment.maxAngleDifference, angle + segment.maxAngleDifference);
		return Mathf.Clamp(bend, -segment.maxBendingAngle, segment.maxBendingAngle);
	}
	
	/// <summary>
	/// The segment's joints, firstTransform first.
	/// </summary>
	Transform[] GetChain(BendingSegment segment)
	{
		Transform[] chain = new Transform[segment.chainLength];
		Transform t = segment.lastTransform;
		for (int i = chain.Length - 1; i >= 0; i--)
		{
			chain[i] = t;
			t = t.parent;
		}
		return chain;
	}
}
