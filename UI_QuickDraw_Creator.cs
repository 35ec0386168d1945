/*
 * Runs the quick-draw duel window. Build creates three panels (enter and bet, shooting, game
 * over), and SetCurrentWindow shows the one picked by the QuickDrawWindows value. Player actions
 * go to the game state machine through SendToGame, and the game calls the Show* and SetCanShoot*
 * methods back to update labels. Fire taps are filtered by the duel state read from GameCtrl, and
 * Update delivers a tap saved during ShowFire once the state reaches WaitingGunFire.
 */
using UnityEngine;

/// <summary>
/// Show parameter: window chooses the panel, and preWindow is passed to SetCurrentWindow.
/// </summary>
public class UIQrPara
{
	public QuickDrawWindows window;
	public UIWindows preWindow;

	public UIQrPara(QuickDrawWindows _window, UIWindows _preWindow)
	{
		window = _window;
		preWindow = _preWindow;
	}
}

//新手村的快速拔枪界面: 进入和下注, 决斗(回合, 预备, 开火, 对手身上的
//瞄准标记, 开火按钮), 放弃, 结束时的输赢, 重来或离开.
public class UI_QuickDraw_Creator : UI_MiniGame_Window
{
	private GameObject panelEnter;
	private GameObject panelShooting;
	private GameObject panelGameOver;
	private GameObject[] panels;

	private UILabel labelRound;
	private UILabel labelState;
	private UILabel labelCanShoot;
	private UILabel labelWin;

	private Transform canShootTarget;
	private Camera canShootUiCam;
	private Camera canShootWorldCam;
	/// <summary>
	/// Reset by OnBet and set by the first ShowGameOver, so showing the result again does not pay
	/// twice.
	/// </summary>
	private bool paid = false;
	/// <summary>
	/// Set by an early tap and cleared by ShowShootingRound. While set, no further tap counts in
	/// that round.
	/// </summary>
	private bool shotSpent = false;
	/// <summary>
	/// A tap made while Fire was showing, held until the duel can accept it.
	/// </summary>
	private bool pendingTap = false;

	protected override void Build()
	{
		panelEnter = AddPanel("QuickDraw_Ready2Enter");
		AddBetChoice(panelEnter, "QuickDraw");
		AddButton(panelEnter, "QuickDraw_Bet", OnBet);
		AddButton(panelEnter, "QuickDraw_Leave", OnLeave);

		panelShooting = AddPanel("QuickDraw_Shooting");
		labelRound = AddLabel(panelShooting, "QuickDraw_Round", "");
		labelState = AddLabel(panelShooting, "QuickDraw_State", "");
		labelCanShoot = AddLabel(panelShooting, "QuickDraw_CanShoot", "");
		AddButton(panelShooting, "QuickDraw_Fire", OnFire);
		AddButton(panelShooting, "QuickDraw_GiveUp", OnGiveUp);

		panelGameOver = AddPanel("QuickDraw_GameOver");
		labelWin = AddLabel(panelGameOver, "QuickDraw_Win", "");
		AddButton(panelGameOver, "QuickDraw_Retry", OnRetry);
		AddButton(panelGameOver, "QuickDraw_Leave", OnLeave);

		// SetPanels receives (int)window, so this array's order maps each QuickDrawWindows value
		// to a panel.
		panels = new GameObject[] { panelEnter, panelShooting, panelGameOver };
	}

	public void Show(object param = null)
	{
		UIQrPara para = GetShowParam(param) as UIQrPara;
		// A missing or wrong-typed parameter falls back to Ready2Enter and PlayingUI.
		SetCurrentWindow(para != null ? para.window : QuickDrawWindows.Ready2Enter, para != null ? para.preWindow : UIWindows.PlayingUI);
	}

	public void SetCurrentWindow(QuickDrawWindows window, UIWindows preWindow)
	{
		EnsureBuilt();
		gameObject.SetActiveRecursively(true);
		SetPanels(panels, (int)window);
		switch (window)
		{
			case QuickDrawWindows.Ready2Enter:
				UpdateBetLabel();
				break;
			case QuickDrawWindows.Shooting:
				labelState.text = "";
				SetVisible(labelCanShoot.gameObject, false);
				UpdateShowingState();
				break;
			case QuickDrawWindows.GameOver:
				ShowGameOver();
				break;
		}
	}

	//QuickDrawCtrl.Calculate的赢钱每局只加到金币一次
	private void ShowGameOver()
	{
		labelWin.text = "Win " + QuickDrawCtrl.winNumber;
		SetMyJoystickEnable(false);
		if (paid)
		{
			return;
		}
		paid = true;
		PayWin(QuickDrawCtrl.winNumber);
		// The second argument is true when the run got past round 5.
		CountGame(MiniGameType.QuickDraw, QuickDrawCtrl.currentRound > 5);
		// Keeps the best round reached. For example, reaching round 3 when the best is 2 stores 3,
		// and round 1 records nothing.
		if (QuickDrawCtrl.currentRound > 1)
		{
			MissionData data = GetMissionData();
			data.QuickDrawCurrentRounds = Mathf.Max(data.QuickDrawCurrentRounds, QuickDrawCtrl.currentRound);
			SendSmallGameWin(MiniGameType.QuickDraw);
		}
	}

	public void UpdateShowingState()
	{
		labelRound.text = "Round " + QuickDrawCtrl.currentRound;
	}

	public void ShowShootingRound()
	{
		shotSpent = false;
		pendingTap = false;
		labelState.text = "Round " + QuickDrawCtrl.currentRound;
	}

	public void ShowReady()
	{
		labelState.text = "Ready";
	}

	public void ShowShootingFire()
	{
		labelState.text = "Fire";
	}

	public void ShowMissShoot()
	{
		labelState.text = "Miss";
	}

	//对手身上的标记, 表示他是否在角度内
	public void SetCanShootUiTarget(Transform target, Camera uiCam, Camera worldCam)
	{
		canShootTarget = target;
		canShootUiCam = uiCam;
		canShootWorldCam = worldCam;
	}

	public void SetCanShootUiActive(bool enable)
	{
		SetVisible(labelCanShoot.gameObject, enable);
	}

	public void SetCanShootUiCanShoot(bool canShoot)
	{
		labelCanShoot.text = canShoot ? "In range" : "Out of range";
	}

	void Update()
	{
		// Delivers the saved tap as a screen touch once the duel is waiting for the shot.
		if (pendingTap && GameCtrl.GetInstance().gameCtrlEntity.m_dGCEdata.m_sCurQdState == GameCtrlStates.QDstates.WaitingGunFire)
		{
			pendingTap = false;
			InputPool.HasTouchedScreen = true;
		}
		// While the range label is visible, it follows the opponent through screen coordinates
		// each frame.
		if (canShootTarget != null && canShootUiCam != null && canShootWorldCam != null && labelCanShoot.gameObject.active)
		{
			Vector3 screen = canShootWorldCam.WorldToScreenPoint(canShootTarget.position);
			screen.z = 0;
			labelCanShoot.transform.position = canShootUiCam.ScreenToWorldPoint(screen);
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
		// -1 hides every panel while the duel takes over.
		SetPanels(panels, -1);
		SendToGame(FSMMessageType.GameQuickDrawBegin);
	}

	//"Fire": 玩家状态等的点击. "Fire"刚显示时的点击, 等决斗能开火时算一次;
	//"Fire"之前点击就是没打中: 这一回合不能再开枪.
	void OnFire(GameObject go)
	{
		GameCtrlStates.QDstates state = GameCtrl.GetInstance().gameCtrlEntity.m_dGCEdata.m_sCurQdState;
		if (state == GameCtrlStates.QDstates.ShowFire)
		{
			pendingTap = !shotSpent;
		}
		else if (state >= GameCtrlStates.QDstates.ShowRounding && state <= GameCtrlStates.QDstates.AIMove)
		{
			shotSpent = true;
			ShowMissShoot();
		}
		else if (!shotSpent)
		{
			InputPool.HasTouchedScreen = true;
		}
	}

	void OnGiveUp(GameObject go)
	{
		SendToGame(FSMMessageType.GameQuickDrawGiveUp);
	}

	void OnRetry(GameObject go)
	{
		SendToGame(FSMMessageType.GameQuickDrawRetry);
	}

	void OnLeave(GameObject go)
	{
		// Before a bet the window just closes. During a game, leaving goes through the state
		// machine.
		if (!m_bInGame)
		{
			CloseBeforeGame(UI_Manage_Message.UMM_QuickDraw_Hide);
			return;
		}
		m_bInGame = false;
		SetPanels(panels, -1);
		SendToGame(FSMMessageType.GameQuickDrawLeave);
	}
}
