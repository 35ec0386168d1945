/*
 * A static wrapper that forwards analytics events, the feature-view banner and the small
 * full-screen ad to a Java class through AndroidJavaClass static calls. The Java class handle is
 * created on the first call and reused afterwards.
 */
using UnityEngine;

//游戏和安卓端的桥(统计, 推荐位, 全屏小广告), 和Evledex4Unity一样通过AndroidJavaClass调用.
//没有Java时这些调用什么也不做.
public static class AndroidUnityInteract
{
	/// <summary>
	/// Events are sent as their enum text, so renaming a member changes the event name that gets
	/// reported.
	/// </summary>
	public enum FlurryType
	{
		guide_4_move_to_target,
		guide_5_first_shoot,
		guide_6_click_store,
		guide_7_click_weapon,
		guide_9_equip_shotgun,
		guide_10_click_back,
		guide_11_kill_enemy,
		guide_12_get_drop,
		guide_13_click_map,
		guide_14_click_use_blood,
		guide_15_click_back,
		guide_16_click_horse,
		guide_17_move_to_village,
		main_quest_accp,
		main_quest_replay,
		main_quest_retry,
		main_quest_win,
		side_quest_accp,
		side_quest_replay,
		side_quest_retry,
		side_quest_win,
		achieve_claim
	}

	public enum FeatureViewPosType
	{
		TOP,
		MIDDLE,
		BOTTOM
	}

	static readonly string AndroidBridgeClassName = "com.unity3d.player.UnityAndroidInteract";
	static AndroidJavaClass m_dBridge = null;

	static AndroidJavaClass Bridge()
	{
		if (m_dBridge == null)
		{
			m_dBridge = new AndroidJavaClass(AndroidBridgeClassName);
		}
		return m_dBridge;
	}

	// 统计事件: 事件名与参数
	public static void FlurryTouched(FlurryType type, int value)
	{
		Debug.Log("Flurry: " + type.ToString() + " " + value);
		// Sends the event's enum name and the value together in one static call.
		Bridge().CallStatic("flurryTouched", type.ToString(), value);
	}

	public static void showFeatureView(FeatureViewPosType pos)
	{
		// A non-zero NoAds player preference stops the view from showing; hiding it is not gated.
		if (PlayerPrefs.GetInt("NoAds", 0) != 0)
			return;
		// The position is sent as its enum index: TOP 0, MIDDLE 1, BOTTOM 2.
		Bridge().CallStatic("showFeatureView", (int)pos);
	}

	public static void hideFeatureView()
	{
		Bridge().CallStatic("hideFeatureView");
	}

	public static bool isFullScreenSmallShowing()
	{
		return Bridge().CallStatic<bool>("isFullScreenSmallShowing");
	}

	public static void hideFullScreenSmall()
	{
		Bridge().CallStatic("hideFullScreenSmall");
	}
}
