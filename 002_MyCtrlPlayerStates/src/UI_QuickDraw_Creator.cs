using UnityEngine;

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

// The quick-draw window of NoviceVillage: enter and bet, the duel (round, ready, fire, the aim mark
// on the opponent, the fire button), give up, game over with the win, retry or leave.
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
	private bool paid = false;
	private bool shotSpent = false;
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

		panels = new GameObject[] { panelEnter, panelShooting, panelGameOver };
	}

	public void Show(object param = null)
	{
		UIQrPara para = GetShowParam(param) as UIQrPara;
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

	// the win of QuickDrawCtrl.Calculate goes to the gold once per game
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
		CountGame(MiniGameType.QuickDraw, QuickDrawCtrl.currentRound > 5);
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

	// the mark on the opponent that tells whether he is in the angle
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
		if (pendingTap && GameCtrl.GetInstance().gameCtrlEntity.m_dGCEdata.m_sCurQdState == GameCtrlStates.QDstates.WaitingGunFire)
		{
			pendingTap = false;
			InputPool.HasTouchedScreen = true;
		}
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
		SetPanels(panels, -1);
		SendToGame(FSMMessageType.GameQuickDrawBegin);
	}

	// "Fire": the tap the player state waits for. A tap while "Fire" is just showing counts once the duel can fire;
	// a tap before "Fire" misses: no shot left in that round.
	void OnFire(GameObject go)
	{
		GameCtrlStates.QDstates state = GameCtrl.GetInstance().gameCtrlEntity.m_dGCEdata.m_sCurQdState;
		if (state == GameCtrlStates.QDstates.ShowFire)
		{
			pendingTap = true;
		}
		else if (state >= GameCtrlStates.QDstates.ShowRounding && state <= GameCtrlStates.QDstates.WaitingToShowFire)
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
