using UnityEngine;

///
/// Bending piece.
///
/// This class holds all the information required to create smooth bending effect along the current chain.
///
[System.Serializable]
public class BendingSegment {
	///
	/// The bending multiplier - how much bend - per axix - each segment will be subject to.
	///
	public float bendingMultiplier = .6f;
	
	///
	/// The max angle difference before bending is effective. (Along the chain)
	///
	public float thresholdAngleDifference = 0;
	
	///
	/// The max angle difference. (Along the chain)
	///
	public float maxAngleDifference = 30.0f;
	
	///
	/// The max bending angle the chain can reach.
	///
	public float maxBendingAngle = 80;

	///
	/// The responsiveness how smooth will the segment bend.
	///
	public float responsiveness =  5.0f;
	
	///
	/// The first transform in the chain segment.
	///
	public Transform firstTransform;

	///
	/// The last transform in the chain segment.
	///
	public Transform lastTransform;
	
	///
	/// In chain angle - on the horizontal axis - between first target and last transform.
	///
	internal float angleH;
	
	///
	/// In chain angle - on the vertical axis - between first target and last transform.
	///
	internal float angleV;
	
	///
	/// The direction which is reference for It's look - Up
	///
	internal Vector3 dirUp;
	
	///
	/// The direction which is reference for It's desired look direction.
	///
	internal Vector3 referenceLookDir;

	///
	/// The direction which is reference for It's desired up direction.
	///
	internal Vector3 referenceUpDir;

	///
	/// The chain length.
	///
	internal int chainLength;
	
	///
	/// The array of original rotations that will serve as references 
	/// to how are chain joints oriented in the beginning.
	///
	internal Quaternion[] origRotations;
}

///
/// Non affected joints.
///
/// Used so that we can exclude some joints from the IK process in the inspector.
///
[System.Serializable]
public class NonAffectedJoints {
	///
	/// The joint we want to exclude.
	///
	public Transform joint;
	
	///
	/// The effect is how much will this specific
	/// joint bend if it is a part of the bending segment, from 0 to 1.
	///
	public float effect;
}
