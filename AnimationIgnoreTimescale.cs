/*
 * Plays clips by sampling them by hand from real time in Update, so the pose advances even while
 * Time.timeScale is 0. When a one-shot clip ends, playback returns to the last looping clip, or
 * stops if no looping clip was ever set.
 */
using UnityEngine;

/// <summary>
/// 商店预览模型的动画：游戏暂停（timeScale为0）时也按真实时间播放。
/// Play(名字, 是否倒放, 是否只播一次后回到循环动画)
/// </summary>
public class AnimationIgnoreTimescale : MonoBehaviour
{
	Animation m_dAnimation = null;
	string m_sLoopClip = null;
	string m_sCurClip = null;
	bool m_bOnce = false;
	bool m_bReverse = false;
	float m_fTime = 0f;
	/// <summary>
	/// Real time of the previous Update, used to get a frame delta that ignores time scale.
	/// </summary>
	float m_fLastRealTime = 0f;

	void Awake()
	{
		m_dAnimation = GetComponentInChildren<Animation>();
		m_fLastRealTime = Time.realtimeSinceStartup;
	}

	public void Play(string clipName, bool reverse, bool once)
	{
		if (!once)
		{
			// Only looping clips are remembered as the clip to return to after a one-shot.
			m_sLoopClip = clipName;
		}
		m_sCurClip = clipName;
		m_bOnce = once;
		m_bReverse = reverse;
		m_fTime = 0f;
		Sample();
	}

	public bool IsPlaying(string clipName)
	{
		// When a one-shot with no loop to return to ends, the current clip becomes null, so this
		// returns false from then on.
		return m_sCurClip == clipName;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		// The delta is taken before the null check, so a clip started later does not jump ahead by
		// the idle time.
		float dt = now - m_fLastRealTime;
		m_fLastRealTime = now;
		if (m_sCurClip == null)
			return;

		m_fTime += dt;
		float length = GetLength(m_sCurClip);
		// Example: a 2 s looping clip at 2.3 s wraps to 0.3 s. A missing clip has length 0, so a
		// looping one stays at 0 and a one-shot ends at once.
		if (m_fTime >= length)
		{
			if (m_bOnce && m_sLoopClip != null)
			{
				m_sCurClip = m_sLoopClip;
				m_bOnce = false;
				m_fTime = 0f;
			}
			else if (m_bOnce)
			{
				m_sCurClip = null;
				return;
			}
			else
			{
				m_fTime = length > 0f ? m_fTime % length : 0f;
			}
		}
		Sample();
	}

	float GetLength(string clipName)
	{
		if (m_dAnimation == null || m_dAnimation[clipName] == null)
			return 0f;
		return m_dAnimation[clipName].length;
	}

	void Sample()
	{
		if (m_dAnimation == null || m_sCurClip == null || m_dAnimation[m_sCurClip] == null)
			return;
		AnimationState state = m_dAnimation[m_sCurClip];
		float length = state.length;
		state.enabled = true;
		state.weight = 1f;
		// Reverse samples from the end: 0.5 s into a 2 s clip samples 1.5 s.
		state.time = m_bReverse ? length - m_fTime : m_fTime;
		m_dAnimation.Sample();
		// The state is disabled after sampling, so the Animation component holds the pose set here
		// and does not play it on scaled time.
		state.enabled = false;
	}
}
