/*
 * Darts window built on UI_MiniGame_Window. Build creates three panels (enter, shooting, game
 * over), and SetCurrentWindow shows the one matching a DartWindows value and refreshes its labels
 * from the static DartCtrl state. Betting switches to shooting and tells the game to begin, and
 * while shooting, Update copies the first touch into InputPool. The leave buttons close, give up
 * or leave, depending on whether a game is running and which panel shows. The paid flag makes
 * game-over settlement happen once per game.
 */
using UnityEngine;

//酒吧的飞镖(301)界面: 进入和下注, 投掷时的得分(屏幕上的滑动
//在这里读进InputPool), 结束和奖励, 离开.
public class UI_Dart_Creator : UI_MiniGame_Window
{
	private GameObject panelEnter;
	private GameObject panelShooting;
	private GameObject panelGameOver;
	private GameObject[] panels;

	private UILabel labelLeft;
	private UILabel labelDarts;
	private UILabel labelRound;
	private UILabel labelCurrent;
	private UILabel labelWin;

	private bool paid = false;

	protected override void Build()
	{
		panelEnter = AddPanel("Dart_Ready2Enter");
		AddBetChoice(panelEnter, "Dart");
		AddButton(panelEnter, "Dart_Bet", OnBet);
		AddButton(panelEnter, "Dart_Leave", OnLeave);

		panelShooting = AddPanel("Dart_Shooting");
		labelLeft = AddLabel(panelShooting, "Dart_ScoreLeft", "");
		labelDarts = AddLabel(panelShooting, "Dart_ScoreDarts", "");
		labelRound = AddLabel(panelShooting, "Dart_Round", "");
		labelCurrent = AddLabel(panelShooting, "Dart_CurrentScore", "");
		AddButton(panelShooting, "Dart_GiveUp", OnLeave);

		panelGameOver = AddPanel("Dart_GameOver");
		labelWin = AddLabel(panelGameOver, "Dart_Win", "");
		AddButton(panelGameOver, "Dart_Leave", OnLeave);

		panels = new GameObject[] { panelEnter, panelShooting, panelGameOver };
	}

	public void Show(object param = null)
	{
		param = GetShowParam(param);
		// A param that is not a DartWindows value, including null, opens the enter panel.
		SetCurrentWindow(param is DartWindows ? (DartWindows)param : DartWindows.Ready2Enter, UIWindows.PlayingUI);
	}

	public void SetCurrentWindow(DartWindows window, UIWindows preWindow)
	{
		EnsureBuilt();
		gameObject.SetActiveRecursively(true);
		// The enum value is passed as an index together with panels, whose order is fixed in
		// Build.
		SetPanels(panels, (int)window);
		switch (window)
		{
			case DartWindows.Ready2Enter:
				UpdateBetLabel();
				break;
			case DartWindows.Shooting:
				labelCurrent.text = "";
				UpdateShootingScore();
				break;
			case DartWindows.GameOver:
				ShowGameOver();
				break;
		}
	}

	//DartCtrl.Calculate / GiveUpCalculate的奖励每局只加到金币一次
	private void ShowGameOver()
	{
		labelWin.text = "Win " + DartCtrl.winNumber;
		// Repeat calls, e.g. showing the game-over panel again, only refresh the label.
		if (paid)
		{
			return;
		}
		paid = true;
		PayWin(DartCtrl.winNumber);
		// The flag is true only when the game was not given up and ended in round 2 or earlier.
		CountGame(MiniGameType.Dart, !DartCtrl.GiveUp && DartCtrl.currentRound <= 2);
		if (!DartCtrl.GiveUp)
		{
			MissionData data = GetMissionData();
			// Keeps the lowest finishing round, e.g. stored 4 and this game 3 gives 3.
			data.DartFinishMinRound = Mathf.Min(data.DartFinishMinRound, DartCtrl.currentRound);
			MissionCtrl.SpecialSmallGame(DartCtrl.currentRound, 0, 0, 0);
			SendSmallGameWin(MiniGameType.Dart);
		}
	}

	//刚落下的飞镖的得分
	public void ShowCurrentScore()
	{
		labelCurrent.text = DartCtrl.CurrentScore.ToString();
	}

	//新的一轮(还没投飞镖), 或刚结束的一轮: 它的总分, 爆分或打完
	public void ShowRoundScore()
	{
		// A negative index means no dart has landed in this round yet.
		if (DartCtrl.currentScoreIndex < 0)
		{
			labelCurrent.text = "Round " + DartCtrl.currentRound;
			return;
		}
		switch (DartCtrl.currentScoreState)
		{
			case DartScoreState.red_Bust_Finish:
			case DartScoreState.blue_Bust_Finish:
				labelCurrent.text = "Bust";
				break;
			case DartScoreState.red_Game_Finish:
			case DartScoreState.blue_Game_Finish:
				labelCurrent.text = "Game shot";
				break;
			default:
				labelCurrent.text = "Scored " + DartCtrl.GetCurrentTeamSumScore();
				break;
		}
	}

	//正好打完剩下0(GetCurrentTeamScoreLeft保留原来的总分, 和爆分后一样)
	public void UpdateShootingScore()
	{
		bool gameShot = DartCtrl.currentScoreIndex >= 0 && (DartCtrl.currentScoreState == DartScoreState.red_Game_Finish || DartCtrl.currentScoreState == DartScoreState.blue_Game_Finish);
		labelLeft.text = "Left " + (gameShot ? 0 : DartCtrl.GetCurrentTeamScoreLeft());
		if (DartCtrl.currentPlayerColor == TeamColor.Red)
		{
			labelDarts.text = DartsText(DartCtrl.redScore1, DartCtrl.redScore2, DartCtrl.redScore3);
		}
		else
		{
			labelDarts.text = DartsText(DartCtrl.blueScore1, DartCtrl.blueScore2, DartCtrl.blueScore3);
		}
		labelRound.text = "Round " + DartCtrl.currentRound;
	}

	private string DartsText(int s1, int s2, int s3)
	{
		int index = DartCtrl.currentScoreIndex;
		// Darts not yet thrown show '-', e.g. index 1 gives "s1 s2 -".
		return (index >= 0 ? s1.ToString() : "-") + " " + (index >= 1 ? s2.ToString() : "-") + " " + (index >= 2 ? s3.ToString() : "-");
	}

	//投掷时屏幕上的手指: 按下, 按住, 松开和位置
	void Update()
	{
		// With no touch, the InputPool flags keep their last values.
		if (!panelShooting.active || Input.touchCount == 0)
		{
			return;
		}
		Touch touch = Input.GetTouch(0);
		InputPool.TouchScreenPos = touch.position;
		switch (touch.phase)
		{
			case TouchPhase.Began:
				InputPool.IsTouchBegin = true;
				InputPool.IsTouchScreen = true;
				InputPool.IsTouchEnd = false;
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				InputPool.IsTouchBegin = false;
				InputPool.IsTouchScreen = false;
				InputPool.IsTouchEnd = true;
				break;
			// Moved and Stationary only clear the begin flag, so IsTouchBegin is true only on a
			// touch's first frame.
			default:
				InputPool.IsTouchBegin = false;
				break;
		}
	}

	void OnBet(GameObject go)
	{
		// If TakeBet refuses, nothing changes and the enter panel stays.
		if (!TakeBet(m_iBetNumber))
		{
			return;
		}
		m_bInGame = true;
		// Reset so the coming game-over settles this game once.
		paid = false;
		SetCurrentWindow(DartWindows.Shooting, UIWindows.DartUI);
		SendToGame(FSMMessageType.GameDartBegin);
	}

	//开始前: 关闭; 投掷中: 放弃(退回五分之一的赌注); 结束后: 离开桌子
	void OnLeave(GameObject go)
	{
		if (!m_bInGame)
		{
			CloseBeforeGame(UI_Manage_Message.UMM_Dart_Hide);
			return;
		}
		// Giving up goes straight to the game-over panel, which settles the given-up result.
		if (panelShooting.active)
		{
			DartCtrl.GiveUpCalculate();
			SetCurrentWindow(DartWindows.GameOver, UIWindows.DartUI);
			return;
		}
		// Reached only from the game-over panel: a game is running but the shooting panel is
		// hidden.
		m_bInGame = false;
		Hide();
		SendToGame(FSMMessageType.GameDartLeave);
	}
}
