using UnityEngine;

// What the five mini-game windows share: panels, labels and buttons built as child objects,
// the bet taken out of the gold, the payout put into it, and the messages to the game and the player.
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

	// the bet choice: a label and two buttons (prefix_BetUp, prefix_BetDown) in the given panel
	protected void AddBetChoice(GameObject parent, string prefix)
	{
		m_lBet = AddLabel(parent, prefix + "_BetNumber", "");
		AddButton(parent, prefix + "_BetUp", OnBetUp);
		AddButton(parent, prefix + "_BetDown", OnBetDown);
		UpdateBetLabel();
	}

	void OnBetUp(GameObject go)
	{
		m_iBetNumber = Mathf.Min(m_iBetNumber + BetStep, Mathf.Max(BetStep, GameDataSave.Gold));
		UpdateBetLabel();
	}

	void OnBetDown(GameObject go)
	{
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

	// takes the bet out of the gold; false when the gold is short
	protected bool TakeBet(int bet)
	{
		if (bet <= 0 || GameDataSave.Gold < bet)
		{
			UpdateBetLabel();
			return false;
		}
		GameDataSave.AddGold(-bet);
		GameDataSave.SaveGold(GameDataSave.Gold);
		return true;
	}

	protected void PayWin(int win)
	{
		if (win > 0)
		{
			GameDataSave.AddGold(win);
		}
	}

	// a game played counts for the achievements and the daily missions; reached: the achievement's goal of that game
	protected void CountGame(MiniGameType type, bool reached)
	{
		AchievementRealtimeData ach = AchievementLoader.GetAchievementRealtimeData();
		DailyMissionRealtimeData daily = DailyMissionLoader.GetDailyMissionRealtimeData();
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

	// the mission in PlaySmallGameState checks the counters and the kind of game
	protected void SendSmallGameWin(MiniGameType type)
	{
		if (GameCtrl.GetInstance().m_MissionEntity != null)
		{
			MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_SmallGameWin, (int)type);
		}
	}

	protected MissionData GetMissionData()
	{
		return GameCtrl.GetInstance().m_MissionCtrl.m_dMissionData;
	}

	// leaving the window before a game began: back to the playing HUD
	protected void CloseBeforeGame(UI_Manage_Message hideMsg)
	{
		UI_Manage.GetInstance().HandleMessage(hideMsg, null);
		UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);
	}

	// UI_Manage calls Show() and keeps the message's parameter in currentParam
	protected object GetShowParam(object param)
	{
		if (param == null && UI_Manage.GetInstance() != null)
		{
			return UI_Manage.GetInstance().currentParam;
		}
		return param;
	}

	// the joystick of the game (the duel's steps, the practice's aim); turned off, it comes back when the window hides
	public void SetMyJoystickEnable(bool enable)
	{
		UI_Common common = UI_Manage.GetInstance().uiCommon;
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
			m_bJoystickOff = true;
			common.uiJoystick.DisableJoystick();
			common.Hide(UICommonType.MyJoystick);
		}
		InputPool.ClearRockButton();
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
		if (m_bJoystickOff)
		{
			m_bJoystickOff = false;
			SetMyJoystickEnable(true);
		}
	}
}
