using UnityEngine;

public class DoubleGunLookController : MonoBehaviour {
	
	public Transform Target;
	public Transform Neck;
	public Transform rootNode;
	public BendingSegment[] segments;					// Array of bending segments
	public NonAffectedJoints[] nonAffectedJoints;		// Array of joint transforms that are completely unaffected by the look at IK.
	public bool overrideAnimation = false;					// Check this only if you really want to override your animations at all times
	private bool init = false;
	private Vector3[] jointDirections;
	private Vector3 lookDirWorld = Vector3.zero;
    public float effect = 1.0f;
    public Vector3 headLookVector = Vector3.forward;//头看前的矢量
    public Vector3 headUpVector = Vector3.up;//头看上矢量

    #region Method
    void Start()
    {
        Init();
    }

	public void Init() {
		init = true; 
		// Cache rootNode
		if (rootNode == null)
			rootNode = this.transform;
		
		foreach (BendingSegment segment in segments) {
			// Reference directions are stored in the first joint's parent frame, as it is at Init.
			// Later bending is measured against that pose.
			Quaternion inverseStartRot = Quaternion.Inverse(segment.firstTransform.parent.rotation);
            segment.referenceLookDir = inverseStartRot * rootNode.rotation * headLookVector.normalized;
            segment.referenceUpDir = inverseStartRot * rootNode.rotation * headUpVector.normalized;
			segment.angleH = 0.0f;
			segment.angleV = 0.0f;
			segment.dirUp = segment.referenceUpDir;
			
			// Cache chainLength
			segment.chainLength = 1;
			Transform trans = segment.lastTransform;
			// This counts joints from lastTransform up to firstTransform, inclusive. If
			// firstTransform is not an ancestor, it stops at the root.
			while (trans != segment.firstTransform && trans != trans.root) {
				segment.chainLength++;
				trans = trans.parent;
			}
			
			// Cache original local rotations
			segment.origRotations = new Quaternion[segment.chainLength];
			trans = segment.lastTransform;
			// Index 0 is the joint nearest firstTransform, and chainLength−1 is lastTransform.
			for (int i = segment.chainLength - 1; i >= 0; i--) {
				segment.origRotations[i] = trans.localRotation;
				trans = trans.parent;
			}
		}
		
		jointDirections = new Vector3[nonAffectedJoints.Length];
	}

	// Update after the animation
	void LateUpdate() {
		// Do not update if timeScale == 0
		if (Time.deltaTime == 0 || !init || Target == null) return;
		
		for (int i = 0; i < nonAffectedJoints.Length; i++) {
			// Iterating a Transform yields its children, and the break keeps only the first child.
			// A joint with no children keeps its previous direction, which is zero at first.
			foreach (Transform t in nonAffectedJoints[i].joint) {
				jointDirections[i] = t.position - nonAffectedJoints[i].joint.position;
				break;
			}
		}
		
		// Do the bending calculations for each segment
		foreach (BendingSegment segment in segments) {
			Transform trans = segment.lastTransform;
			
			// Override the animation by putting the actually animated joints into their original local rotations
			if (overrideAnimation) {
				for (int i = segment.chainLength - 1; i >= 0; i--) {
					trans.localRotation = segment.origRotations[i];
					trans = trans.parent;
				}
			}
			
			// Calculate direction to look at in the segment's reference frame
			Quaternion parentRot = segment.firstTransform.parent.rotation;
			Quaternion inverseStartRot = Quaternion.Inverse(parentRot);
            // Every segment aims along the Neck-to-Target direction, not from its own position.
            lookDirWorld = (Target.position - Neck.position).normalized;
			Vector3 lookDirLocal = inverseStartRot * lookDirWorld;
			
			// Split up look direction into look direction projected onto the plane defined by referenceUpDir
			// and look direction projected onto the plane defined by the vector orthogonal to referenceUpDir
			// Then calculate the angles to look in those directions separately from the reference direction
			float angleHorIdeal = AngleAroundAxis(segment.referenceLookDir, lookDirLocal, segment.referenceUpDir);
			Vector3 rotationOrtho = Vector3.Cross(segment.referenceUpDir, lookDirLocal);
			Vector3 lookDirProjectedVert = lookDirLocal - Vector3.Project(lookDirLocal, segment.referenceUpDir);
			float angleVertIdeal = AngleAroundAxis(lookDirProjectedVert, lookDirLocal, rotationOrtho);
			
			// Undershoot is too small and overshoot too big to reach our ideal look direction, so we introduce a factor here
			{
				// Angles inside thresholdAngleDifference become zero before bendingMultiplier
				// applies. Then the result never trails the ideal by more than maxAngleDifference.
				// For example, with ideal 60, threshold 10, multiplier 0.5 and max difference 30,
				// this gives max(25, 30) = 30.
				float tmpAngleHorIdeal = Mathf.Max(0.0f, Mathf.Abs(angleHorIdeal) - segment.thresholdAngleDifference) * Mathf.Sign(angleHorIdeal);
				float tmpAngleVertIdeal = Mathf.Max(0.0f, Mathf.Abs(angleVertIdeal) - segment.thresholdAngleDifference) * Mathf.Sign(angleVertIdeal);
				angleHorIdeal = Mathf.Max(Mathf.Abs(tmpAngleHorIdeal) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleHorIdeal) - segment.maxAngleDifference) * Mathf.Sign(angleHorIdeal) * Mathf.Sign(segment.bendingMultiplier);
				angleVertIdeal = Mathf.Max(Mathf.Abs(tmpAngleVertIdeal) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleVertIdeal) - segment.maxAngleDifference) * Mathf.Sign(angleVertIdeal) * Mathf.Sign(segment.bendingMultiplier);
				
				angleHorIdeal = Mathf.Clamp(angleHorIdeal, -segment.maxBendingAngle, segment.maxBendingAngle);
				angleVertIdeal = Mathf.Clamp(angleVertIdeal, -segment.maxBendingAngle, segment.maxBendingAngle);
			}
			
			Vector3 rotAngles = Vector3.Cross(segment.referenceUpDir, segment.referenceLookDir);	// Vector orthogonal to the referenceUpDir and referenceLookDir planes
			// The factor deltaTime·responsiveness is clamped by Lerp, so values at or above 1 jump
			// straight to the target.
			segment.angleH = Mathf.Lerp(segment.angleH, angleHorIdeal, Time.deltaTime * segment.responsiveness);			// Smoothing
			segment.angleV = Mathf.Lerp(segment.angleV, angleVertIdeal, Time.deltaTime * segment.responsiveness);
			lookDirLocal = Quaternion.AngleAxis(segment.angleH, segment.referenceUpDir) *
				Quaternion.AngleAxis(segment.angleV, rotAngles) * segment.referenceLookDir;			// New look direction
			Vector3 dirUpLocal = segment.referenceUpDir;
			Vector3.OrthoNormalize(ref lookDirLocal, ref dirUpLocal);											// Up dir is orthonormal on look dir now
			
			Vector3 lookAtDirCorrectedUp = lookDirLocal;
			segment.dirUp = Vector3.Slerp(segment.dirUp, dirUpLocal, Time.deltaTime * 5.0f);					// Slerp local up dir for smoothing
			Vector3.OrthoNormalize(ref lookAtDirCorrectedUp, ref segment.dirUp);								// Up dir is orthonormal on look dir now
			
			// Calculate rotation amount
			Quaternion rotation = parentRot * Quaternion.LookRotation(lookAtDirCorrectedUp, segment.dirUp)
				* Quaternion.Inverse(parentRot * Quaternion.LookRotation(segment.referenceLookDir, segment.referenceUpDir));
			// Each joint gets effect/chainLength of the full rotation, so the bend is spread along
			// the chain.
			Quaternion calculatedRotation = Quaternion.Slerp(Quaternion.identity, rotation, effect / segment.chainLength);
			
			// Apply rotation over chain
			trans = segment.lastTransform;
			for (int i = 0; i < segment.chainLength; i++) {
				// This multiplies in world space from the last joint up. Parents rotated later
				// also carry the joints below them, so lower joints accumulate more turn.
				trans.rotation = calculatedRotation * trans.rotation;
				trans = trans.parent;
			}
		}
		
		// This turns each non-affected joint back toward its pre-bend child direction. An effect
		// of 1 fully restores it, and 0 leaves the bend.
		for (int i = 0; i < nonAffectedJoints.Length; i++) {
			Vector3 tmpVec = Vector3.zero;
			foreach (Transform t in nonAffectedJoints[i].joint) {
				tmpVec = t.position - nonAffectedJoints[i].joint.position;
				break;
			}
			Vector3 tmpVec2 = Vector3.Slerp(jointDirections[i], tmpVec, nonAffectedJoints[i].effect);
			nonAffectedJoints[i].joint.rotation = Quaternion.FromToRotation(tmpVec, tmpVec2) * nonAffectedJoints[i].joint.rotation;
		}
	}

	// Helper function, angle is only around the 'axis'. axis has to be normalized
	public static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {
		// Project A and B onto the plane orthogonal target axis
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);
		// Find (positive) angle between A and B
		float angle = Vector3.Angle(dirA, dirB);
		// Return angle multiplied with 1 or -1
		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}
	#endregion

}
