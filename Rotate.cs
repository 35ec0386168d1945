/*
 * The rotation is driven by real elapsed time measured in Update rather than by Time.deltaTime.
 * Init captures the starting local rotation once, whether it is reached from Awake or from
 * ResetState.
 */
using UnityEngine;

/// <summary>
/// 商店中补给模型（血瓶、子弹）的自转，ResetState 回到初始朝向重新开始转
/// </summary>
public class Rotate : MonoBehaviour
{
	public Vector3 rotateSpeed = new Vector3(0f, 60f, 0f);

	Quaternion m_dStartRotation;
	bool m_bInited = false;
	float m_fLastRealTime = 0f;

	void Awake()
	{
		Init();
	}

	void Init()
	{
		if (!m_bInited)
		{
			m_bInited = true;
			m_dStartRotation = transform.localRotation;
			m_fLastRealTime = Time.realtimeSinceStartup;
		}
	}

	public void ResetState()
	{
		Init();
		transform.localRotation = m_dStartRotation;
	}

	void Update()
	{
		//商店打开时游戏暂停，用真实时间
		float now = Time.realtimeSinceStartup;
		float dt = now - m_fLastRealTime;
		m_fLastRealTime = now;
		// Example: rotateSpeed y of 60 over 0.5 s of real time turns 30 degrees about the local y
		// axis.
		transform.Rotate(rotateSpeed * dt);
	}
}
