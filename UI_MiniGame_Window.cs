/*
 * Base for mini-game windows: a subclass builds its panels, labels and buttons in Build, which
 * Awake runs once before hiding the window. The bet lives in m_iBetNumber and is stepped by the
 * bet buttons within gold limits. TakeBet takes it from gold before a round and PayWin adds
 * winnings back. After a round CountGame bumps achievement and daily counters, and the Send
 * methods pass FSM messages to the game, the player or the mission entity. Turning the joystick
 * off sets a flag that Hide reads to turn it back on.
 */
using UnityEngine;

//五个小游戏界面共用的部分: 作为子物体建出的面板, 标签和按钮,
//从金币里扣下注, 把赢的钱加进金币, 以及发给游戏和玩家的消息.
public class UI_MiniGame_Window : MonoBehaviour
{
	public int BetStep = 100;

	protected int m_iBetNumber = 100;
	protected bool m_bBuilt = false;
	protected bool m_bInGame = false;
	protected bool m_bJoystickOff = false;
	protected UILabel m_lBet = null;

	protected virtual void Build()
	{
	}

	/// <summary>
	/// m_bBuilt is set before Build runs, so Build runs at most once whether Awake or a subclass
	/// calls this first.
	/// </summary>
	protected void EnsureBuilt()
	{
		if (!m_bBuilt)
		{
			m_bBuilt = true;
			Build();
		}
	}

	void Awake()
	{
		EnsureBuilt();
		// The window starts hidden until something activates it again.
		gameObject.SetActiveRecursively(false);
	}

	public int GetBetNumber()
	{
		return m_iBetNumber;
	}

	protected GameObject AddPanel(string name)
	{
		return UIBuild.Child(transform, name);
	}

	protected UILabel AddLabel(GameObject parent, string name, string text)
	{
		return UIBuild.Label(parent.transform, name, text);
	}

	protected GameObject AddButton(GameObject parent, string name, UIEventListener.VoidDelegate onClick)
	{
		return UIBuild.Button(parent.transform, name, onClick).gameObject;
	}

	//下注选择: 给定面板里的一个标签和两个按钮(prefix_BetUp, prefix_BetDown)
	protected void AddBetChoice(GameObject parent, string prefix)
	{
		m_lBet = AddLabel(parent, prefix + "_BetNumber", "");
		AddButton(parent, prefix + "_BetUp", OnBetUp);
		AddButton(parent, prefix + "_BetDown", OnBetDown);
		UpdateBetLabel();
	}

	void OnBetUp(GameObject go)
	{
		// Raises by BetStep, capped at current gold but never below BetStep: step 100, bet 300,
		// gold 350 gives min(400, 350) = 350; gold 50 gives min(400, 100) = 100.
		m_iBetNumber = Mathf.Min(m_iBetNumber + BetStep, Mathf.Max(BetStep, GameDataSave.Gold));
		UpdateBetLabel();
	}

	void OnBetDown(GameObject go)
	{
		// Never below one step: bet 150 with step 100 gives max(50, 100) = 100.
		m_iBetNumber = Mathf.Max(m_iBetNumber - BetStep, BetStep);
		UpdateBetLabel();
	}

	protected void UpdateBetLabel()
	{
		if (m_lBet != null)
		{
			m_lBet.text = "Bet " + m_iBetNumber + " / Gold " + GameDataSave.Gold;
		}
	}

	//从金币里扣下注; 金币不够时返回false
	protected bool TakeBet(int bet)
	{
		// A non-positive bet, or one above current gold, takes nothing and refreshes the label so
		// it shows the real gold.
		if (bet <= 0 || GameDataSave.Gold < bet)
		{
			UpdateBetLabel();
			return false;
		}
		GameDataSave.AddGold(-bet);
		return true;
	}

	protected void PayWin(int win)
	{
		if (win > 0)
		{
			GameDataSave.AddGold(win);
		}
	}

	//玩过一局计入成就和每日任务; reached: 达到了这个小游戏的成就目标
	protected void CountGame(MiniGameType type, bool reached)
	{
		AchievementRealtimeData ach = AchievementLoader.GetAchievementRealtimeData();
		DailyMissionRealtimeData daily = DailyMissionLoader.GetDailyMissionRealtimeData();
		// Each game adds one to its play counters; goal adds one more to the target counter only
		// when reached. A type not in the switch changes nothing.
		int goal = reached ? 1 : 0;
		switch (type)
		{
			case MiniGameType.ShootPractice:
				ach.play_shoot_num++; daily.PlayShootNum++; ach.finish_shoot_in_10_round += goal;
				break;
			case MiniGameType.QuickDraw:
				ach.play_draw_num++; daily.PlayDrawNum++; ach.finish_draw_than_5_round += goal;
				break;
			case MiniGameType.HorseRide:
				ach.play_ride_num++; daily.PlayRiderNum++; ach.get_ride_gold_num += goal;
				break;
			case MiniGameType.Dart:
				ach.play_dart_num++; daily.PlayDartsNum++; ach.finish_dart_in_2_round += goal;
				break;
			case MiniGameType.TwentyOne:
				ach.play_blackjack_num++; daily.PlayBlackjackNum++; ach.get_blackjack_num += goal;
				break;
		}
	}

	protected void SetPanels(GameObject[] panels, int current)
	{
		for (int i = 0; i < panels.Length; i++)
		{
			// Only the panel at index current stays active; an index outside the array hides them
			// all.
			panels[i].SetActiveRecursively(i == current);
		}
	}

	protected void SetVisible(GameObject go, bool visible)
	{
		go.SetActiveRecursively(visible);
	}

	protected void SendToGame(FSMMessageType msg)
	{
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), msg);
	}

	protected void SendToPlayer(FSMMessageType msg)
	{
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_pCtrlPlayer.ID(), msg);
	}

	//PlaySmallGameState里的任务检查这些计数和小游戏种类
	protected void SendSmallGameWin(MiniGameType type)
	{
		// Without a mission entity the win is not reported.
		if (GameCtrl.GetInstance().m_MissionEntity != null)
		{
			MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_SmallGameWin, (int)type);
		}
	}

	protected MissionData GetMissionData()
	{
		return GameCtrl.GetInstance().m_MissionCtrl.m_dMissionData;
	}

	//游戏开始前离开界面: 回到游戏HUD
	protected void CloseBeforeGame(UI_Manage_Message hideMsg)
	{
		UI_Manage.GetInstance().HandleMessage(hideMsg, null);
		UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);
	}

	//UI_Manage调用Show(), 消息的参数存在currentParam里
	protected object GetShowParam(object param)
	{
		// An explicit param wins; null falls back to the param UI_Manage stored for the current
		// Show.
		if (param == null && UI_Manage.GetInstance() != null)
		{
			return UI_Manage.GetInstance().currentParam;
		}
		return param;
	}

	//小游戏的摇杆(决斗的走步, 练习射击的瞄准); 关掉后界面隐藏时再打开
	public void SetMyJoystickEnable(bool enable)
	{
		UI_Common common = UI_Manage.GetInstance().uiCommon;
		// Returns without touching the joystick or the flag when the common UI or its joystick is
		// missing.
		if (common == null || common.uiJoystick == null)
		{
			return;
		}
		if (enable)
		{
			common.Show(UICommonType.MyJoystick, null);
			common.uiJoystick.EnableJoystick();
		}
		else
		{
			// Only disabling sets the flag, so Hide re-enables only a joystick this window turned
			// off.
			m_bJoystickOff = true;
			common.uiJoystick.DisableJoystick();
			common.Hide(UICommonType.MyJoystick);
		}
		// Rock button input is cleared on both paths.
		InputPool.ClearRockButton();
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
		if (m_bJoystickOff)
		{
			// Cleared before re-enabling; the enable path of SetMyJoystickEnable leaves it clear.
			m_bJoystickOff = false;
			SetMyJoystickEnable(true);
		}
	}
}
