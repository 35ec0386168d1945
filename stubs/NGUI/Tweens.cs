// Stand-in for the NGUI tweens (UITweener, TweenPosition, TweenScale, TweenAlpha): they run from→to over their
// duration on the frame loop, forward or in reverse, and switch themselves off at the end.
using UnityEngine;

/// <summary>
/// Tweens here always advance on unscaled frame time and onFinished is one Action, unlike NGUI's
/// UITweener, which has an ignoreTimeScale switch and a list of EventDelegates for onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style = Style.Once;
	public float duration = 1f, delay;
	public float tweenFactor;
	public System.Action onFinished;
	float m_dir = 1f, m_delayLeft;

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward) { m_dir = forward ? 1f : -1f; m_delayLeft = delay; enabled = true; }
	public void ResetToBeginning() { tweenFactor = m_dir > 0f ? 0f : 1f; Sample(tweenFactor, false); }

	protected virtual void Update()
	{
		float dt = RealTime.deltaTime;
		if (m_delayLeft > 0f) { m_delayLeft -= dt; return; }
		tweenFactor += (duration > 0f ? dt / duration : 1f) * m_dir;
		bool done = false;
		if (style == Style.Loop) { if (tweenFactor > 1f) tweenFactor -= 1f; }
		else if (style == Style.PingPong) { if (tweenFactor > 1f) { tweenFactor = 2f - tweenFactor; m_dir = -1f; } else if (tweenFactor < 0f) { tweenFactor = -tweenFactor; m_dir = 1f; } }
		else if (tweenFactor >= 1f || tweenFactor <= 0f) { tweenFactor = Mathf.Clamp01(tweenFactor); done = true; }
		Sample(tweenFactor, done);
		if (done) { enabled = false; if (onFinished != null) onFinished(); }
	}
	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }
	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f, bool done) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f, bool done) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float f, bool done)
	{
		float a = Mathf.Lerp(from, to, f);
		foreach (UIWidget w in GetComponents<UIWidget>()) w.alpha = a;
	}
}
