/*
 * Drives the horse-race mini-game screen through three panels: betting, riding with a timer and
 * sprint button, and the result. OnBet takes the bet and hands control to the game with FSM
 * messages. The game then calls ShowReady, ShowGo, StartRideTime and ArriveDestination, and
 * finally reopens the window on GameOver. There the medal is worked out from the frozen ride time,
 * and winnings are paid once per bet. Sprint input is written to InputPool.buttonHorseSprint.
 */
using UnityEngine;

/// <summary>
/// Show parameter: which panel to open and which window was open before.
/// </summary>
public class UIHrPara
{
	public HorseRideWindows window;
	public UIWindows preWindow;

	public UIHrPara(HorseRideWindows _window, UIWindows _preWindow)
	{
		window = _window;
		preWindow = _preWindow;
	}
}

//赛马界面: 进入和下注, 预备/开始和计时, 冲刺, 放弃,
//结束时的奖牌和奖励, 离开.
public class UI_HorseRide_Creator : UI_MiniGame_Window
{
	private GameObject panelEnter;
	private GameObject panelRiding;
	private GameObject panelGameOver;
	private GameObject[] panels;

	private UILabel labelTime;
	private UILabel labelState;
	private UILabel labelMedal;
	private UILabel labelWin;

	private bool riding = false;
	private float startTime = 0;
	private float costTime = 0;
	private bool paid = false;
	private bool sprintHolding = false;
	private float sprintPressEndTime = -1f;

	protected override void Build()
	{
		panelEnter = AddPanel("HorseRide_Ready2Enter");
		AddBetChoice(panelEnter, "HorseRide");
		AddButton(panelEnter, "HorseRide_Bet", OnBet);
		AddButton(panelEnter, "HorseRide_Leave", OnLeave);

		panelRiding = AddPanel("HorseRide_Riding");
		labelTime = AddLabel(panelRiding, "HorseRide_Time", "");
		labelState = AddLabel(panelRiding, "HorseRide_State", "");
		AddButton(panelRiding, "HorseRide_GiveUp", OnGiveUp);
		UIEventListener.Get(AddButton(panelRiding, "HorseRide_Sprint", OnSprint)).onPress = OnSprintPress;

		panelGameOver = AddPanel("HorseRide_GameOver");
		labelMedal = AddLabel(panelGameOver, "HorseRide_Medal", "");
		labelWin = AddLabel(panelGameOver, "HorseRide_Win", "");
		AddButton(panelGameOver, "HorseRide_Leave", OnLeave);

		panels = new GameObject[] { panelEnter, panelRiding, panelGameOver };
	}

	public void Show(object param = null)
	{
		UIHrPara para = GetShowParam(param) as UIHrPara;
		// Without a UIHrPara the entry panel opens and PlayingUI is taken as the previous window.
		SetCurrentWindow(para != null ? para.window : HorseRideWindows.Ready2Enter, para != null ? para.preWindow : UIWindows.PlayingUI);
	}

	public void SetCurrentWindow(HorseRideWindows window, UIWindows preWindow)
	{
		EnsureBuilt();
		gameObject.SetActiveRecursively(true);
		// The enum value is used directly as an index into panels, so its order has to match the
		// array built in Build.
		SetPanels(panels, (int)window);
		switch (window)
		{
			case HorseRideWindows.Ready2Enter:
				UpdateBetLabel();
				break;
			case HorseRideWindows.Riding:
				// Entering the riding panel clears the timer without starting it; StartRideTime
				// starts it.
				riding = false;
				costTime = 0;
				labelTime.text = "0";
				labelState.text = "";
				break;
			case HorseRideWindows.GameOver:
				ShowGameOver();
				break;
		}
	}

	public void ShowReady()
	{
		labelState.text = "Ready";
	}

	public void ShowGo()
	{
		labelState.text = "Go";
	}

	public void StartRideTime()
	{
		riding = true;
		startTime = Time.time;
		costTime = 0;
	}

	public void ArriveDestination()
	{
		if (riding)
		{
			// Time is frozen only if the ride was running, so a second call keeps the first
			// result.
			costTime = Time.time - startTime;
		}
		riding = false;
	}

	public float GetCostTime()
	{
		// Live time while riding, otherwise the frozen value.
		return riding ? Time.time - startTime : costTime;
	}

	void Update()
	{
		if (riding)
		{
			labelTime.text = GetCostTime().ToString("F0");
		}
		// Ends a tap's 1.5-second sprint, but never while the button is held.
		if (sprintPressEndTime > 0f && !sprintHolding && Time.time >= sprintPressEndTime)
		{
			StopSprint();
		}
	}

	//冲刺, 和游戏HUD的一样: 按住时开着; 点一下保持1.5秒
	void OnSprintPress(GameObject go, bool isPressed)
	{
		sprintHolding = isPressed;
		InputPool.buttonHorseSprint = isPressed;
	}

	void OnSprint(GameObject go)
	{
		// When not held, a click turns sprint on and sets the time at which Update turns it off.
		if (!sprintHolding)
		{
			InputPool.buttonHorseSprint = true;
			sprintPressEndTime = Time.time + 1.5f;
		}
	}

	private void StopSprint()
	{
		sprintPressEndTime = -1f;
		InputPool.buttonHorseSprint = false;
	}

	//1金, 2银, 3铜, 4输了, 按比赛表里的时间
	private int GetMedal()
	{
		RideGameOriData data = HorseRideCtrl.GetHorseGameOriData();
		// Thresholds are tested best first. With gold 30, silver 40 and bronze 50, a time of 42
		// fails the first two and gets 3.
		if (costTime <= data.gold_time)
		{
			return 1;
		}
		if (costTime <= data.silver_time)
		{
			return 2;
		}
		if (costTime <= data.bronze_time)
		{
			return 3;
		}
		return 4;
	}

	//HorseRideCtrl的奖励每场比赛只加到金币一次
	private void ShowGameOver()
	{
		riding = false;
		StopSprint();
		labelWin.text = "Win " + HorseRideCtrl.winNumber;
		if (HorseRideCtrl.GiveUp)
		{
			labelMedal.text = "Give up";
		}
		else
		{
			int medal = GetMedal();
			labelMedal.text = (medal == 1 ? "Gold" : (medal == 2 ? "Silver" : (medal == 3 ? "Bronze" : "Lost"))) + " " + costTime.ToString("F1") + "s";
			if (!paid)
			{
				MissionData data = GetMissionData();
				// Lower medal numbers are better, so Min keeps the best result seen.
				data.HorseRideWinSilver = Mathf.Min(data.HorseRideWinSilver, medal);
				MissionCtrl.SpecialSmallGame(0, medal, 0, 0);
				SendSmallGameWin(MiniGameType.HorseRide);
			}
		}
		// paid is cleared only in OnBet, so showing the result panel again neither pays nor counts
		// twice.
		if (!paid)
		{
			paid = true;
			PayWin(HorseRideCtrl.winNumber);
			CountGame(MiniGameType.HorseRide, !HorseRideCtrl.GiveUp && GetMedal() == 1);
		}
	}

	void OnBet(GameObject go)
	{
		if (!TakeBet(m_iBetNumber))
		{
			return;
		}
		m_bInGame = true;
		paid = false;
		// -1 matches no panel index, so no panel is selected while the game runs the race.
		SetPanels(panels, -1);
		SendToGame(FSMMessageType.GameHorseRideBegin);
	}

	void OnGiveUp(GameObject go)
	{
		riding = false;
		SendToGame(FSMMessageType.GameHorseRideGiveUp);
	}

	void OnLeave(GameObject go)
	{
		// Before a bet, leaving just closes the window; during a game it sends the leave message
		// instead.
		if (!m_bInGame)
		{
			CloseBeforeGame(UI_Manage_Message.UMM_HorseRide_Hide);
			return;
		}
		m_bInGame = false;
		SetPanels(panels, -1);
		SendToGame(FSMMessageType.GameHorseRideLeave);
	}
}
