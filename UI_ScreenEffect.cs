/*
 * Plays a short full-screen tint on one sprite. ShowScreenEffect picks the sprite by effect name,
 * makes it fully visible and records the start time. Update then fades the sprite over effectTime
 * seconds and hides it at the end. Timing uses realtimeSinceStartup, so the fade keeps running
 * while the game's time scale is 0.
 */
using UnityEngine;

//屏幕效果：黑屏过渡、受伤红屏、四边的血迹
public class UI_ScreenEffect : MonoBehaviour
{
	public UISprite spriteEffect;

	//效果持续时间
	public float effectTime = 0.5f;

	ScreenColorEffect currentEffect;
	/// <summary>
	/// A value of -1 means no effect is running. Update does nothing until ShowScreenEffect sets a
	/// start time.
	/// </summary>
	float effectStartTime = -1f;

	void Awake()
	{
		if(spriteEffect == null){
			spriteEffect = UIBuild.Child<UISprite>(transform, "ScreenEffect_Sprite");
		}
		spriteEffect.gameObject.active = false;
	}

	public void ShowScreenEffect(ScreenColorEffect effect)
	{
		currentEffect = effect;
		effectStartTime = Time.realtimeSinceStartup;

		gameObject.active = true;
		spriteEffect.gameObject.active = true;
		spriteEffect.spriteName = "ScreenEffect_" + effect.ToString();
		spriteEffect.color = GetColor(effect, 1f);
	}

	static Color GetColor(ScreenColorEffect effect, float alpha)
	{
		switch(effect)
		{
			case ScreenColorEffect.Black:
				return new Color(0f, 0f, 0f, alpha);
			default:
				// Every non-black effect is red, and its alpha is capped at 60% of the requested
				// value.
				return new Color(1f, 0f, 0f, alpha * 0.6f);
		}
	}

	void Update()
	{
		if(effectStartTime < 0f){
			return;
		}
		//黑屏：先变黑再亮起来；红屏和血迹：直接淡出
		float t = (Time.realtimeSinceStartup - effectStartTime) / effectTime;
		if(t >= 1f){
			effectStartTime = -1f;
			spriteEffect.gameObject.active = false;
			return;
		}
		// Worked values: Black gives alpha 0 at t=0, 1 at t=0.5 and 0.5 at t=0.75, while the other
		// effects give 1 - t, for example 0.75 at t=0.25.
		float alpha = (currentEffect == ScreenColorEffect.Black) ? 1f - Mathf.Abs(t * 2f - 1f) : 1f - t;
		spriteEffect.color = GetColor(currentEffect, alpha);
	}
}
