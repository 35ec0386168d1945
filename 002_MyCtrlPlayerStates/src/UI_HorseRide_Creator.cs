using UnityEngine;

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

// The horse race window: enter and bet, ready / go and the ride timer, sprint, give up,
// game over with the medal and the reward, leave.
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
		SetCurrentWindow(para != null ? para.window : HorseRideWindows.Ready2Enter, para != null ? para.preWindow : UIWindows.PlayingUI);
	}

	public void SetCurrentWindow(HorseRideWindows window, UIWindows preWindow)
	{
		EnsureBuilt();
		gameObject.SetActiveRecursively(true);
		SetPanels(panels, (int)window);
		switch (window)
		{
			case HorseRideWindows.Ready2Enter:
				UpdateBetLabel();
				break;
			case HorseRideWindows.Riding:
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
			costTime = Time.time - startTime;
		}
		riding = false;
	}

	public float GetCostTime()
	{
		return riding ? Time.time - startTime : costTime;
	}

	void Update()
	{
		if (riding)
		{
			labelTime.text = GetCostTime().ToString("F0");
		}
		if (sprintPressEndTime > 0f && !sprintHolding && Time.time >= sprintPressEndTime)
		{
			StopSprint();
		}
	}

	// the sprint, as the playing HUD's: on while held; a click keeps it on for 1.5 s
	void OnSprintPress(GameObject go, bool isPressed)
	{
		sprintHolding = isPressed;
		InputPool.buttonHorseSprint = isPressed;
	}

	void OnSprint(GameObject go)
	{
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

	// 1 gold, 2 silver, 3 bronze, 4 lost, by the times of the race table
	private int GetMedal()
	{
		RideGameOriData data = HorseRideCtrl.GetHorseGameOriData();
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

	// the reward of HorseRideCtrl goes to the gold once per race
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
				data.HorseRideWinSilver = Mathf.Min(data.HorseRideWinSilver, medal);
				MissionCtrl.SpecialSmallGame(0, medal, 0, 0);
				SendSmallGameWin(MiniGameType.HorseRide);
			}
		}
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
