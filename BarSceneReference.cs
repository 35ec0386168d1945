/*
 * A scene singleton that exposes the bar's table card object through the inherited instance.
 */
using UnityEngine;

//酒吧场景里小游戏要开关的物体: 没人玩时二十一点桌上摆着的牌.
public class BarSceneReference : MonoInstance<BarSceneReference>
{
	public GameObject TablePokerShow;

	public static BarSceneReference GetInstance()
	{
		return instance;
	}
}
