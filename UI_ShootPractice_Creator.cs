/*
 * Drives the shooting-practice screen across three panels: entering with a bet, the shooting
 * rounds, and game over. It mostly shows state read from ShootPracticeCtrl and forwards button
 * presses as FSM messages to the game, or as an input flag for shooting. The game calls back into
 * ShowShootingRound, the hit hints, ResetRoundTimeLeft and SetRoundEnable. Its own state is the
 * round countdown, which runs only while roundEnable is set, and the paid flag, which OnBet clears
 * and ShowGameOver sets.
 */
using UnityEngine;

/// <summary>
/// Show parameter holding the panel to open and the window that was shown before this screen.
/// </summary>
public class UISpPara
{
	public ShootPracticeWindows window;
	public UIWindows preWindow;

	public UISpPara(ShootPracticeWindows _window, UIWindows _preWindow)
	{
		window = _window;
		preWindow = _preWindow;
	}
}

//新手村的射击练习界面: 进入和下注, 各回合(得分, 回合时间, 射击
//按钮, 爆头/连击/得分提示), 放弃, 结束时的输赢, 离开.
//回合计时到了通过GameCtrl.SetRoundTimeOver(true)结束这一回合.
public class UI_ShootPractice_Creator : UI_MiniGame_Window
{
	private GameObject panelEnter;
	private GameObject panelShooting;
	private GameObject panelGameOver;
	private GameObject[] panels;

	private UILabel labelScore;
	private UILabel labelRound;
	private UILabel labelTime;
	private UILabel labelHint;
	private UILabel labelAim;
	private UILabel labelResult;
	private UILabel labelWin;

	private float roundTimeLeft = 0;
	private bool roundEnable = false;
	private bool paid = false;
	private string hitHint = "";

	protected override void Build()
	{
		panelEnter = AddPanel("ShootPractice_Ready2Enter");
		AddBetChoice(panelEnter, "ShootPractice");
		AddButton(panelEnter, "ShootPractice_Bet", OnBet);
		AddButton(panelEnter, "ShootPractice_Leave", OnLeave);

		panelShooting = AddPanel("ShootPractice_Shooting");
		labelScore = AddLabel(panelShooting, "ShootPractice_Score", "");
		labelRound = AddLabel(panelShooting, "ShootPractice_Round", "");
		labelTime = AddLabel(panelShooting, "ShootPractice_Time", "");
		labelHint = AddLabel(panelShooting, "ShootPractice_Hint", "");
		labelAim = AddLabel(panelShooting, "ShootPractice_Aim", "");
		AddButton(panelShooting, "ShootPractice_Shoot", OnShoot);
		AddButton(panelShooting, "ShootPractice_GiveUp", OnGiveUp);

		panelGameOver = AddPanel("ShootPractice_GameOver");
		labelResult = AddLabel(panelGameOver, "ShootPractice_Result", "");
		labelWin = AddLabel(panelGameOver, "ShootPractice_Win", "");
		AddButton(panelGameOver, "ShootPractice_Leave", OnLeave);

		panels = new GameObject[] { panelEnter, panelShooting, panelGameOver };
	}

	public void Show(object param = null)
	{
		UISpPara para = GetShowParam(param) as UISpPara;
		// Without a UISpPara the screen opens at the bet panel with PlayingUI as the previous
		// window.
		SetCurrentWindow(para != null ? para.window : ShootPracticeWindows.Ready2Enter, para != null ? para.preWindow : UIWindows.PlayingUI);
	}

	public void SetCurrentWindow(ShootPracticeWindows window, UIWindows preWindow)
	{
		EnsureBuilt();
		gameObject.SetActiveRecursively(true);
		// The window's integer value is used as an index into panels, so the enum order has to
		// match Enter, Shooting, GameOver.
		SetPanels(panels, (int)window);
		switch (window)
		{
			case ShootPracticeWindows.Ready2Enter:
				UpdateBetLabel();
				break;
			case ShootPracticeWindows.Shooting:
				labelHint.text = "";
				SetMyJoystickEnable(true);
				// The countdown stays stopped until the game calls SetRoundEnable(true).
				roundEnable = false;
				UpdateScore();
				break;
			case ShootPracticeWindows.GameOver:
				ShowGameOver();
				break;
		}
	}

	//ShootPracticeCtrl.CalculateWin的赢钱每局只加到金币一次
	private void ShowGameOver()
	{
		roundEnable = false;
		labelResult.text = "Round " + ShootPracticeCtrl.currentRound + " Score " + ShootPracticeCtrl.CurScore;
		labelWin.text = "Win " + ShootPracticeCtrl.winNumber;
		// A second call for the same bet only refreshes the labels.
		if (paid)
		{
			return;
		}
		paid = true;
		PayWin(ShootPracticeCtrl.winNumber);
		// The second argument is true when the run reached round 10 or more.
		CountGame(MiniGameType.ShootPractice, ShootPracticeCtrl.currentRound >= 10);
		MissionData data = GetMissionData();
		// Keeps the best round ever reached and never lowers it.
		data.ShootPracticeCurrentRounds = Mathf.Max(data.ShootPracticeCurrentRounds, ShootPracticeCtrl.currentRound);
		MissionCtrl.SpecialSmallGame(0, 0, 0, ShootPracticeCtrl.maxComboNum);
		SendSmallGameWin(MiniGameType.ShootPractice);
	}

	public void UpdateScore()
	{
		labelScore.text = ShootPracticeCtrl.CurScore + " / " + ShootPracticeCtrl.TargetScore;
		labelRound.text = "Round " + ShootPracticeCtrl.currentRound;
	}

	public void ShowShootingRound()
	{
		labelHint.text = "Round " + ShootPracticeCtrl.currentRound;
	}

	//一次命中: 先记下爆头和连击, 最后加上的得分把它们一起显示
	public void ShowHeadshot()
	{
		hitHint += "Headshot ";
	}

	public void ShowCombos()
	{
		hitHint += "Combo x" + ShootPracticeCtrl.comboNum + " ";
	}

	public void ShowScoreAdd()
	{
		labelHint.text = hitHint + "+" + ShootPracticeCtrl.AddScore;
		// The hint buffer is cleared so the next hit starts fresh.
		hitHint = "";
	}

	//新的一回合: 它的时间, SetRoundEnable(true)后才开始计
	public void ResetRoundTimeLeft(float time)
	{
		roundTimeLeft = time;
		roundEnable = false;
		// The label shows whole seconds rounded up, so 4.2 seconds shows as 5.
		labelTime.text = Mathf.CeilToInt(roundTimeLeft).ToString();
	}

	public void SetRoundEnable(bool enable)
	{
		roundEnable = enable;
	}

	//升起的靶子相对瞄准点(准星)的位置, 和屏幕上看到的一样: "On head", "On body",
	//或还要转的角度; 松开摇杆(它转动瞄准)时显示
	private void UpdateAim()
	{
		ShootTarget target = ShootPracticeCtrl.currentShootTarget;
		if (target == null || ShootPracticeCtrl.currentTargetHitSuccess
			|| GameCtrl.GetInstance().gameCtrlEntity.m_dGCEdata.m_sCurSpState != GameCtrlStates.SPstates.ShowingTarget)
		{
			labelAim.text = "";
			return;
		}
		if (InputPool.IsTouchingRock)
		{
			// While the joystick is held, the label keeps its last text.
			return;
		}
		ShootTargetCollider aimed = MyCtrlPlayer.GetAimedShootTarget();
		if (aimed != null && aimed.shootTarget == target)
		{
			labelAim.text = aimed.part == ColliderBodyParts.Head ? "On head" : "On body";
			return;
		}
		Transform cam = GameCtrl.GetInstance().cameraCtrl.MainCamera.transform;
		// The aim point is 0.8 units above the target's upper part, measured from the camera.
		Vector3 to = target.upperTarget.position + Vector3.up * 0.8f - cam.position;
		Quaternion look = Quaternion.LookRotation(to);
		// DeltaAngle gives the signed shortest turn, in the range -180 to 180. A camera yaw of 350
		// and a target yaw of 10 give 20, shown as "20 right". A positive pitch difference means
		// the target lies lower, shown as "down".
		int yaw = Mathf.RoundToInt(Mathf.DeltaAngle(cam.eulerAngles.y, look.eulerAngles.y));
		int pitch = Mathf.RoundToInt(Mathf.DeltaAngle(cam.eulerAngles.x, look.eulerAngles.x));
		labelAim.text = "Target " + Mathf.Abs(yaw) + (yaw >= 0 ? " right " : " left ") + Mathf.Abs(pitch) + (pitch >= 0 ? " down" : " up");
	}

	void Update()
	{
		// The aim hint refreshes every frame, even while the round timer is stopped.
		UpdateAim();
		if (!roundEnable)
		{
			return;
		}
		roundTimeLeft -= Time.deltaTime;
		// The timer is clamped at 0 and stopped, so SetRoundTimeOver is sent once per round.
		if (roundTimeLeft <= 0)
		{
			roundTimeLeft = 0;
			roundEnable = false;
			GameCtrl.GetInstance().SetRoundTimeOver(true);
		}
		labelTime.text = Mathf.CeilToInt(roundTimeLeft).ToString();
	}

	void OnBet(GameObject go)
	{
		// If the bet can't be taken, the enter panel stays open.
		if (!TakeBet(m_iBetNumber))
		{
			return;
		}
		m_bInGame = true;
		paid = false;
		// Passing -1 hides every panel while the game sets up the round.
		SetPanels(panels, -1);
		SendToGame(FSMMessageType.GameShootPracticeBegin);
	}

	void OnShoot(GameObject go)
	{
		// The shot is a flag read by the input side, not a direct call.
		InputPool.buttonShootClicked = true;
	}

	void OnGiveUp(GameObject go)
	{
		roundEnable = false;
		SendToGame(FSMMessageType.GameShootPracticeGiveUp);
	}

	void OnLeave(GameObject go)
	{
		// Before a bet is placed, leaving just closes the screen.
		if (!m_bInGame)
		{
			CloseBeforeGame(UI_Manage_Message.UMM_ShootPractice_Hide);
			return;
		}
		m_bInGame = false;
		SetPanels(panels, -1);
		SendToGame(FSMMessageType.GameShootPracticeLeave);
	}
}
