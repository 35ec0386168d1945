/*
 * Bends chains of bones after animation so a character looks along a world direction. Init
 * measures each BendingSegment's chain and its reference look and up directions in the space of
 * the first bone's parent. LateUpdate turns each chain by horizontal and vertical angles, limited
 * by the segment's settings and smoothed over frames, and then turns NonAffectedJoints back toward
 * their direction from before the bend. SetCurrentGunLookState and UpdateLookState fade the
 * overall strength, effect, in or out over time. HeadLookController adds two empty segments and
 * two empty joints only when none are set.
 */
using UnityEngine;

/// <summary>
/// 一段弯曲的骨骼链(从firstTransform到lastTransform)以及它的限制参数.
/// </summary>
[System.Serializable]
public class BendingSegment
{
	public Transform firstTransform;
	public Transform lastTransform;
	/// <summary>
	/// Dead zone in degrees: angles up to this size cause no bending.
	/// </summary>
	public float thresholdAngleDifference = 0;
	/// <summary>
	/// The share of the angle that the chain turns; a negative value turns it the other way.
	/// </summary>
	public float bendingMultiplier = 0.6f;
	/// <summary>
	/// The most the look direction may stay ahead of the bent chain; larger angles bend more than
	/// the multiplier alone would give.
	/// </summary>
	public float maxAngleDifference = 30;
	/// <summary>
	/// Hard limit on each of the two bend angles.
	/// </summary>
	public float maxBendingAngle = 80;
	/// <summary>
	/// Smoothing rate: each frame the angles move Time.deltaTime * responsiveness of the way to
	/// their target, about 0.08 at 60 fps with the default of 5.
	/// </summary>
	public float responsiveness = 5;
	internal float angleH;
	internal float angleV;
	internal Vector3 dirUp;
	internal Vector3 referenceLookDir;
	internal Vector3 referenceUpDir;
	/// <summary>
	/// Number of bones from lastTransform up to and including firstTransform, as counted by Init.
	/// </summary>
	internal int chainLength;
	/// <summary>
	/// Local rotations captured at Init, with firstTransform at index 0 and lastTransform last;
	/// they are used when overrideAnimation is set.
	/// </summary>
	internal Quaternion[] origRotations;
}

/// <summary>
/// 不受看向影响的关节(保持原来的朝向, effect为保持的程度).
/// </summary>
[System.Serializable]
public class NonAffectedJoints
{
	public Transform joint;
	/// <summary>
	/// At 0 the joint stays bent with its parents; at 1 its first child's direction from before the
	/// bend is restored.
	/// </summary>
	public float effect = 0;
}

/// <summary>
/// 看向控制的基类(Unity wiki的HeadLookController): 在动画之后把各段骨骼转向lookDirWorld,
/// SetCurrentGunLookState让效果在给定时间内渐入(ToEnable)或渐出(ToDisable, 结束后关闭组件).
/// </summary>
public class LookControllerBase : MonoBehaviour
{
	public Transform rootNode;
	public BendingSegment[] segments = new BendingSegment[0];
	public NonAffectedJoints[] nonAffectedJoints = new NonAffectedJoints[0];
	public Vector3 headLookVector = Vector3.forward;
	public Vector3 headUpVector = Vector3.up;
	public Vector3 lookDirWorld = Vector3.zero;
	public float effect = 1.0f;
	/// <summary>
	/// When true, each chain starts every frame from the Init pose instead of the animated pose.
	/// </summary>
	public bool overrideAnimation = false;

	/// <summary>
	/// LateUpdate does nothing until Init has run.
	/// </summary>
	protected bool init = false;
	private Vector3[] jointDirections;
	private LookStates currentLookState = LookStates.Enable;
	private float lookStateTime = 0;
	private float lookStateTimer = 0;

	public void Init()
	{
		if (rootNode == null)
		{
			rootNode = transform;
		}
		foreach (BendingSegment segment in segments)
		{
			// Incomplete segments are skipped and keep origRotations null, which LateUpdate also
			// skips.
			if (segment == null || segment.firstTransform == null || segment.lastTransform == null || segment.firstTransform.parent == null)
			{
				continue;
			}
			// Reference directions are stored relative to the parent of firstTransform, so they
			// stay valid as that parent moves.
			Quaternion inverseStartRot = Quaternion.Inverse(segment.firstTransform.parent.rotation);
			segment.referenceLookDir = inverseStartRot * rootNode.rotation * headLookVector.normalized;
			segment.referenceUpDir = inverseStartRot * rootNode.rotation * headUpVector.normalized;
			segment.angleH = 0.0f;
			segment.angleV = 0.0f;
			segment.dirUp = segment.referenceUpDir;

			segment.chainLength = 1;
			Transform trans = segment.lastTransform;
			// Counts up through the parents; for example, first Spine and last Neck with Chest
			// between gives Neck, Chest and Spine, a length of 3. If firstTransform is not an
			// ancestor, the count stops at the root.
			while (trans != segment.firstTransform && trans != trans.root)
			{
				segment.chainLength++;
				trans = trans.parent;
			}
			segment.origRotations = new Quaternion[segment.chainLength];
			trans = segment.lastTransform;
			for (int i = segment.chainLength - 1; i >= 0; i--)
			{
				segment.origRotations[i] = trans.localRotation;
				trans = trans.parent;
			}
		}
		jointDirections = new Vector3[nonAffectedJoints.Length];
		init = true;
	}

	/// <summary>
	/// 渐入或渐出看向效果.
	/// </summary>
	public void SetCurrentGunLookState(LookStates state, float time)
	{
		currentLookState = state;
		lookStateTime = time;
		lookStateTimer = 0;
		enabled = true;
		// Enable and Disable apply at once. ToEnable and ToDisable leave effect as it is and let
		// UpdateLookState ramp it from the timer reset above.
		switch (state)
		{
			case LookStates.Enable:
				effect = 1;
				break;
			case LookStates.Disable:
				effect = 0;
				enabled = false;
				break;
		}
	}

	/// <summary>
	/// 这一帧要看的世界方向(子类给出).
	/// </summary>
	protected virtual Vector3 GetLookDirWorld()
	{
		return lookDirWorld;
	}

	private void UpdateLookState()
	{
		switch (currentLookState)
		{
			case LookStates.ToEnable:
				lookStateTimer += Time.deltaTime;
				// The ramp starts from 0 whatever the current effect is: with a time of 0.5,
				// effect is 0.5 after 0.25 s. A time of 0 or less jumps straight to full.
				effect = lookStateTime > 0 ? Mathf.Clamp01(lookStateTimer / lookStateTime) : 1;
				if (effect >= 1)
				{
					currentLookState = LookStates.Enable;
				}
				break;
			case LookStates.ToDisable:
				lookStateTimer += Time.deltaTime;
				effect = lookStateTime > 0 ? 1 - Mathf.Clamp01(lookStateTimer / lookStateTime) : 0;
				if (effect <= 0)
				{
					currentLookState = LookStates.Disable;
					// Disabling the component stops LateUpdate, so it stays off until
					// SetCurrentGunLookState is called again.
					enabled = false;
				}
				break;
		}
	}

	void LateUpdate()
	{
		// Paused frames and an uninitialised controller leave the animated pose untouched.
		if (Time.deltaTime == 0 || !init)
		{
			return;
		}
		UpdateLookState();
		Vector3 lookDir = GetLookDirWorld();
		// A near-zero direction cannot be normalised, so nothing is bent.
		if (lookDir.sqrMagnitude < 0.0001f || effect <= 0)
		{
			return;
		}
		lookDir = lookDir.normalized;

		for (int i = 0; i < nonAffectedJoints.Length; i++)
		{
			if (nonAffectedJoints[i] == null || nonAffectedJoints[i].joint == null)
			{
				continue;
			}
			// Only the first child is read; its direction is what gets restored after bending.
			foreach (Transform t in nonAffectedJoints[i].joint)
			{
				jointDirections[i] = t.position - nonAffectedJoints[i].joint.position;
				break;
			}
		}

		foreach (BendingSegment segment in segments)
		{
			if (segment == null || segment.origRotations == null)
			{
				continue;
			}
			Transform trans = segment.lastTransform;
			if (overrideAnimation)
			{
				for (int i = segment.chainLength - 1; i >= 0; i--)
				{
					trans.localRotation = segment.origRotations[i];
					trans = trans.parent;
				}
			}

			Quaternion parentRot = segment.firstTransform.parent.rotation;
			Quaternion inverseStartRot = Quaternion.Inverse(parentRot);
			Vector3 lookDirLocal = inverseStartRot * lookDir;

			// The horizontal angle is measured around the reference up axis, and the vertical
			// angle between the look direction and its projection on the horizontal plane.
			float angleHorIdeal = AngleAroundAxis(segment.referenceLookDir, lookDirLocal, segment.referenceUpDir);
			Vector3 rotationOrtho = Vector3.Cross(segment.referenceUpDir, lookDirLocal);
			Vector3 lookDirProjectedVert = lookDirLocal - Vector3.Project(lookDirLocal, segment.referenceUpDir);
			float angleVertIdeal = AngleAroundAxis(lookDirProjectedVert, lookDirLocal, rotationOrtho);

			float tmpAngleHorIdeal = Mathf.Max(0.0f, Mathf.Abs(angleHorIdeal) - segment.thresholdAngleDifference) * Mathf.Sign(angleHorIdeal);
			float tmpAngleVertIdeal = Mathf.Max(0.0f, Mathf.Abs(angleVertIdeal) - segment.thresholdAngleDifference) * Mathf.Sign(angleVertIdeal);
			// Example with threshold 0, multiplier 0.6 and maximum difference 30: an ideal 60
			// gives max(36, 30) = 36, and an ideal 100 gives max(60, 70) = 70, which is under the
			// clamp of 80.
			angleHorIdeal = Mathf.Max(Mathf.Abs(tmpAngleHorIdeal) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleHorIdeal) - segment.maxAngleDifference) * Mathf.Sign(angleHorIdeal) * Mathf.Sign(segment.bendingMultiplier);
			angleVertIdeal = Mathf.Max(Mathf.Abs(tmpAngleVertIdeal) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleVertIdeal) - segment.maxAngleDifference) * Mathf.Sign(angleVertIdeal) * Mathf.Sign(segment.bendingMultiplier);
			angleHorIdeal = Mathf.Clamp(angleHorIdeal, -segment.maxBendingAngle, segment.maxBendingAngle);
			angleVertIdeal = Mathf.Clamp(angleVertIdeal, -segment.maxBendingAngle, segment.maxBendingAngle);

			Vector3 rotAngles = Vector3.Cross(segment.referenceUpDir, segment.referenceLookDir);
			segment.angleH = Mathf.Lerp(segment.angleH, angleHorIdeal, Time.deltaTime * segment.responsiveness);
			segment.angleV = Mathf.Lerp(segment.angleV, angleVertIdeal, Time.deltaTime * segment.responsiveness);
			lookDirLocal = Quaternion.AngleAxis(segment.angleH, segment.referenceUpDir) * Quaternion.AngleAxis(segment.angleV, rotAngles) * segment.referenceLookDir;
			Vector3 dirUpLocal = segment.referenceUpDir;
			Vector3.OrthoNormalize(ref lookDirLocal, ref dirUpLocal);

			Vector3 lookAtDirCorrectedUp = lookDirLocal;
			// The up direction is smoothed at a fixed rate of 5, independent of responsiveness.
			segment.dirUp = Vector3.Slerp(segment.dirUp, dirUpLocal, Time.deltaTime * 5.0f);
			Vector3.OrthoNormalize(ref lookAtDirCorrectedUp, ref segment.dirUp);

			Quaternion rotation = parentRot * Quaternion.LookRotation(lookAtDirCorrectedUp, segment.dirUp)
				* Quaternion.Inverse(parentRot * Quaternion.LookRotation(segment.referenceLookDir, segment.referenceUpDir));
			// Each bone gets 1/chainLength of the turn, and rotating a parent also carries its
			// children. With chainLength 3 and effect 1, each step is a third, so lastTransform
			// ends with the whole turn.
			Quaternion calculatedRotation = Quaternion.Slerp(Quaternion.identity, rotation, effect / segment.chainLength);

			trans = segment.lastTransform;
			for (int i = 0; i < segment.chainLength; i++)
			{
				trans.rotation = calculatedRotation * trans.rotation;
				trans = trans.parent;
			}
		}

		for (int i = 0; i < nonAffectedJoints.Length; i++)
		{
			if (nonAffectedJoints[i] == null || nonAffectedJoints[i].joint == null)
			{
				continue;
			}
			Vector3 tmpVec = Vector3.zero;
			foreach (Transform t in nonAffectedJoints[i].joint)
			{
				tmpVec = t.position - nonAffectedJoints[i].joint.position;
				break;
			}
			Vector3 tmpVec2 = Vector3.Slerp(jointDirections[i], tmpVec, nonAffectedJoints[i].effect);
			// Turns the joint so its first child points between the bent direction and the saved
			// one, weighted by the joint's effect.
			nonAffectedJoints[i].joint.rotation = Quaternion.FromToRotation(tmpVec, tmpVec2) * nonAffectedJoints[i].joint.rotation;
		}
	}

	// 只绕axis的角度, axis须为单位向量
	public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
	{
		// Removing the axis components leaves the angle as seen along the axis; for example, with
		// axis up and A forward, B right gives +90 and B left gives -90.
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);
		float angle = Vector3.Angle(dirA, dirB);
		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}
}

/// <summary>
/// 头部看向: 两段(上身、头)和两个不受影响的关节(左右上臂), 像预制体上配好的那样.
/// Player.SetPlayerHeadDirWithRock每帧写lookDirWorld.
/// </summary>
public class HeadLookController : LookControllerBase
{
	void Awake()
	{
		if (segments == null || segments.Length == 0)
		{
			// Empty segments have no transforms, so Init and LateUpdate skip them until they are
			// assigned.
			segments = new BendingSegment[] { new BendingSegment(), new BendingSegment() };
		}
		if (nonAffectedJoints == null || nonAffectedJoints.Length == 0)
		{
			nonAffectedJoints = new NonAffectedJoints[] { new NonAffectedJoints(), new NonAffectedJoints() };
		}
	}
}
