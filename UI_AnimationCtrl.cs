/*
 * Plays enter and exit tweens for a window. Show records the animation type and an exit callback,
 * activates the object and plays the matching tweens forward. Hide plays the same tweens in
 * reverse and sets a real-time deadline animationTime ahead, which Update polls before
 * deactivating the object and firing the callback.
 */
using UnityEngine;

//界面的进出动画：显示时播放渐显/缩放/移动，隐藏时反向播放，播完后关闭并回调
public class UI_AnimationCtrl : MonoBehaviour
{
	public TweenPosition TweenPosition;
	public TweenAlpha tweenAlpha;
	public TweenScale tweenScale;

	public float animationTime = 0.3f;

	UIAnimationType animationType = UIAnimationType.Null;
	System.Action AnimationOutFinished;
	float hideEndTime = -1f;

	void Awake()
	{
		// Missing tweens are added and all are disabled, so nothing animates until Show enables
		// one.
		if(TweenPosition == null) TweenPosition = gameObject.AddComponent<TweenPosition>();
		if(tweenAlpha == null) tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		if(tweenScale == null) tweenScale = gameObject.AddComponent<TweenScale>();
		TweenPosition.enabled = false;
		tweenAlpha.enabled = false;
		tweenScale.enabled = false;
	}

	public void Show(UIAnimationType type, object param, System.Action outFinished)
	{
		animationType = type;
		AnimationOutFinished = outFinished;
		// Clearing a pending deadline means a Show during an exit animation keeps the window open.
		hideEndTime = -1f;

		gameObject.SetActiveRecursively(true);

		switch(type)
		{
			case UIAnimationType.Alpha:
				tweenAlpha.enabled = true;
				tweenAlpha.PlayForward();
				break;
			case UIAnimationType.Scale:
				tweenScale.enabled = true;
				tweenScale.PlayForward();
				break;
			case UIAnimationType.Position:
				TweenPosition.enabled = true;
				TweenPosition.PlayForward();
				break;
			case UIAnimationType.Alpha_Scale:
				tweenAlpha.enabled = true;
				tweenAlpha.PlayForward();
				tweenScale.enabled = true;
				tweenScale.PlayForward();
				break;
		}
	}

	//immediately: 不播放退出动画，直接关闭
	public void Hide(bool immediately)
	{
		// An inactive object's Update would not run, so no deadline could ever finish.
		if(!gameObject.active){
			return;
		}
		// The Null type has no tween to reverse, so the window closes at once.
		if(immediately || animationType == UIAnimationType.Null){
			OutFinished();
			return;
		}

		switch(animationType)
		{
			case UIAnimationType.Alpha:
				tweenAlpha.PlayReverse();
				break;
			case UIAnimationType.Scale:
				tweenScale.PlayReverse();
				break;
			case UIAnimationType.Position:
				TweenPosition.PlayReverse();
				break;
			case UIAnimationType.Alpha_Scale:
				tweenAlpha.PlayReverse();
				tweenScale.PlayReverse();
				break;
		}
		// realtimeSinceStartup ignores Time.timeScale, so the close still happens while the game
		// is paused; the wait is animationTime, not the tweens' own durations.
		hideEndTime = Time.realtimeSinceStartup + animationTime;
	}

	void Update()
	{
		if(hideEndTime > 0f && Time.realtimeSinceStartup >= hideEndTime){
			OutFinished();
		}
	}

	void OutFinished()
	{
		hideEndTime = -1f;
		gameObject.SetActiveRecursively(false);

		// Cleared before the call, so the callback fires at most once and may call Show to install
		// a new one.
		System.Action finished = AnimationOutFinished;
		AnimationOutFinished = null;
		if(finished != null){
			finished();
		}
	}
}
