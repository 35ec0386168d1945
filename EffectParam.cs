/*
 * Bundles the settings for playing one effect. The shorter constructors chain to the full one and
 * fill the unset fields with no follow target, ScenePosType.Null and the collider off. When no
 * time is given they pass -1, and when no facing is given they use Vector3.zero.
 */
using UnityEngine;

/// <summary>
/// 播放特效的参数: 位置、朝向、持续时间(小于0为一直存在)、跟随目标、所在的场景位置、是否打开碰撞体.
/// </summary>
public class EffectParam
{
	public Vector3 position;
	public Vector3 eulerAngles;
	public float time;
	public Transform followTarget;
	public ScenePosType scenePosType;
	public bool enableCollider;

	public EffectParam(Vector3 position, Vector3 eulerAngles, float time, Transform followTarget, ScenePosType scenePosType, bool enableCollider)
	{
		this.position = position;
		this.eulerAngles = eulerAngles;
		this.time = time;
		this.followTarget = followTarget;
		this.scenePosType = scenePosType;
		this.enableCollider = enableCollider;
	}

	public EffectParam(Vector3 position, Vector3 eulerAngles, float time)
		: this(position, eulerAngles, time, null, ScenePosType.Null, false)
	{
	}

	public EffectParam(Vector3 position, Vector3 eulerAngles)
		: this(position, eulerAngles, -1f, null, ScenePosType.Null, false)
	{
	}

	/// <summary>
	/// Facing defaults to Vector3.zero, which means no rotation on any axis.
	/// </summary>
	public EffectParam(Vector3 position)
		: this(position, Vector3.zero, -1f, null, ScenePosType.Null, false)
	{
	}
}
