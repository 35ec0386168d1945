/*
 * Runs the blackjack table screen with four panels: enter, bet, playing and game over. The playing
 * panel also holds the hit, stand and double buttons and an insurance choice. Button presses
 * become FSM messages to the player or the game, and the player's states call back through
 * SetCurrentWindow and SetWindowState to switch panels and buttons. Starting a hand takes two
 * steps: OnStart sets waitingBeginPlay, and Update sends the begin-play message once the player
 * reaches WaitingToStart. Bets come out of gold through TakeBet before any message goes out, and
 * payouts go in at game over.
 */
using UnityEngine;
using MyCtrlPlayerStates;

//酒吧的二十一点界面: 进入, 下注, 要牌/停牌/加倍, 保险, 结束后重来或离开.
public class UI_TwentyOne_Creator : UI_MiniGame_Window
{
	private GameObject panelEnter;
	private GameObject panelBet;
	private GameObject panelPlaying;
	private GameObject panelGameOver;
	private GameObject[] panels;

	private GameObject btnHit;
	private GameObject btnStand;
	private GameObject btnDouble;
	private GameObject panelInsurance;

	private UILabel labelPlayerScore;
	private UILabel labelDealerScore;
	private UILabel labelHint;
	private UILabel labelResult;
	private UILabel labelWin;

	private bool waitingBeginPlay = false;

	protected override void Build()
	{
		panelEnter = AddPanel("TwentyOne_Ready2Enter");
		AddButton(panelEnter, "TwentyOne_Start", OnStart);
		AddButton(panelEnter, "TwentyOne_Leave", OnLeave);

		panelBet = AddPanel("TwentyOne_BetPanel");
		AddBetChoice(panelBet, "TwentyOne");
		AddButton(panelBet, "TwentyOne_Bet", OnBet);
		AddButton(panelBet, "TwentyOne_Leave", OnLeave);

		panelPlaying = AddPanel("TwentyOne_Playing");
		labelPlayerScore = AddLabel(panelPlaying, "TwentyOne_PlayerScore", "");
		labelDealerScore = AddLabel(panelPlaying, "TwentyOne_DealerScore", "");
		labelHint = AddLabel(panelPlaying, "TwentyOne_Hint", "");
		btnHit = AddButton(panelPlaying, "TwentyOne_Hit", OnHit);
		btnStand = AddButton(panelPlaying, "TwentyOne_Stand", OnStand);
		btnDouble = AddButton(panelPlaying, "TwentyOne_Double", OnDouble);
		panelInsurance = UIBuild.Child(panelPlaying.transform, "TwentyOne_Insurance");
		AddButton(panelInsurance, "TwentyOne_InsuranceYes", OnInsuranceYes);
		AddButton(panelInsurance, "TwentyOne_InsuranceNo", OnInsuranceNo);

		panelGameOver = AddPanel("TwentyOne_GameOver");
		labelResult = AddLabel(panelGameOver, "TwentyOne_Result", "");
		labelWin = AddLabel(panelGameOver, "TwentyOne_Win", "");
		AddButton(panelGameOver, "TwentyOne_Retry", OnRetry);
		AddButton(panelGameOver, "TwentyOne_Leave", OnLeave);

		panels = new GameObject[] { panelEnter, panelBet, panelPlaying, panelGameOver };
	}

	public void Show(object param = null)
	{
		param = GetShowParam(param);
		// The param is used only when it is a TwentyOneWindows value; otherwise the screen opens
		// at Ready2Enter.
		SetCurrentWindow(param is TwentyOneWindows ? (TwentyOneWindows)param : TwentyOneWindows.Ready2Enter, UIWindows.PlayingUI);
	}

	public void SetCurrentWindow(TwentyOneWindows window, UIWindows preWindow)
	{
		EnsureBuilt();
		gameObject.SetActiveRecursively(true);
		switch (window)
		{
			case TwentyOneWindows.Ready2Enter:
				SetPanels(panels, 0);
				break;
			case TwentyOneWindows.Playing_Bet:
				SetPanels(panels, 1);
				UpdateBetLabel();
				break;
			// Any other window hides every panel.
			default:
				SetPanels(panels, -1);
				break;
		}
	}

	public void SetWindowState(TwentyOneWindowState state)
	{
		switch (state)
		{
			// Entering play resets the playing panel: no hint, no action buttons, no insurance
			// prompt, and fresh scores.
			case TwentyOneWindowState.HideBetShowScore:
				SetPanels(panels, 2);
				labelHint.text = "";
				SetHSD(false, false, false);
				SetVisible(panelInsurance, false);
				UpdateScore();
				break;
			case TwentyOneWindowState.ShowHSD:
				SetHSD(true, true, true);
				break;
			case TwentyOneWindowState.ShowHS:
				SetHSD(true, true, false);
				break;
			case TwentyOneWindowState.ShowS:
				SetHSD(false, true, false);
				break;
			case TwentyOneWindowState.HideHSD:
				SetHSD(false, false, false);
				break;
			case TwentyOneWindowState.ShowInsurance:
				SetVisible(panelInsurance, true);
				break;
			case TwentyOneWindowState.HideInsurance:
				SetVisible(panelInsurance, false);
				break;
			case TwentyOneWindowState.ShowGameOver:
				ShowGameOver();
				break;
		}
	}

	/// <summary>
	/// Each flag shows or hides one action button: hit, stand and double, in that order.
	/// </summary>
	private void SetHSD(bool hit, bool stand, bool dbl)
	{
		SetVisible(btnHit, hit);
		SetVisible(btnStand, stand);
		SetVisible(btnDouble, dbl);
	}

	public void UpdateScore(bool isFinal = false)
	{
		int p1 = 0;
		int p2 = 0;
		bool pAce = TwentyOneCtrl.GetPlayerPokerPoints(ref p1, ref p2);
		int d1 = 0;
		int d2 = 0;
		bool dAce = TwentyOneCtrl.GetDealerPokerPoints(ref d1, ref d2);
		labelPlayerScore.text = "Player " + ScoreText(p1, p2, pAce, isFinal);
		labelDealerScore.text = "Dealer " + ScoreText(d1, d2, dAce, isFinal);
	}

	//软牌(A算11)显示两个值("7/17"), 直到这手结束
	private string ScoreText(int low, int high, bool soft, bool isFinal)
	{
		// Example: an ace and a 6 give low 7 and high 17, shown as "7/17" during play and "17"
		// when final. An ace, a 6 and a 9 give high 26, so only 16 is shown.
		if (!soft || high > 21)
		{
			return low.ToString();
		}
		return isFinal ? high.ToString() : low + "/" + high;
	}

	public void ShowBlackjack()
	{
		labelHint.text = "Blackjack!";
	}

	public void ShowBust()
	{
		labelHint.text = "Bust!";
	}

	//CalculateGold的赔付每手只加到金币一次, 就在显示它的这里
	private void ShowGameOver()
	{
		SetPanels(panels, 3);
		TwentyOneVSresult result = TwentyOneCtrl.GetTwentyOneVSresult();
		labelResult.text = result.ToString();
		labelWin.text = "Win " + TwentyOneCtrl.WinNumber;
		PayWin(TwentyOneCtrl.WinNumber);
		// The second argument is true only for a player blackjack.
		CountGame(MiniGameType.TwentyOne, result == TwentyOneVSresult.PlayerBlackJack);
		MissionCtrl.SpecialSmallGame(0, 0, TwentyOneCtrl.WinNumber, 0);
		// Win messages go out only for a player blackjack, a dealer bust or a player win. Other
		// results still call PayWin but send no win message.
		if (result == TwentyOneVSresult.PlayerBlackJack || result == TwentyOneVSresult.DealerBust || result == TwentyOneVSresult.PlayerWin)
		{
			SendSmallGameWin(MiniGameType.TwentyOne);
		}
	}

	void Update()
	{
		//桌子准备好了(镜头在桌前, 玩家在等): 这手可以开始
		if (waitingBeginPlay && GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.curTOStates == TwentyOneStates.WaitingToStart)
		{
			// The flag is cleared first so the message is sent only once.
			waitingBeginPlay = false;
			SendToPlayer(FSMMessageType.MyCtrl_TwentyOneBeginPlay);
		}
	}

	//游戏给了玩家MyCtrl_AcceptTwentyOneGame后, 玩家就在桌前了
	private bool InGame()
	{
		return GameCtrl.GetInstance().m_pCtrlPlayer.GetFSM().IsInState(TwentyOne.Instance);
	}

	void OnStart(GameObject go)
	{
		waitingBeginPlay = true;
		SetPanels(panels, -1);
		// When the player is already at the table, no new game message is sent, and Update still
		// waits for WaitingToStart.
		if (!InGame())
		{
			SendToGame(FSMMessageType.GameTwentyOneBegin);
		}
	}

	void OnBet(GameObject go)
	{
		if (!TakeBet(m_iBetNumber))
		{
			return;
		}
		// The bet is stored on the controller only after the gold has been taken.
		TwentyOneCtrl.BetNumber = m_iBetNumber;
		SendToPlayer(FSMMessageType.MyCtrl_TwentyOneFinishBet);
	}

	void OnHit(GameObject go)
	{
		SendToPlayer(FSMMessageType.MyCtrl_TwentyOneHit);
	}

	void OnStand(GameObject go)
	{
		SendToPlayer(FSMMessageType.MyCtrl_TwentyOneStand);
	}

	//加倍再从金币里扣一次下注
	void OnDouble(GameObject go)
	{
		// Example: a bet of 50 takes 50 more gold and makes BetNumber 100. If gold is short,
		// nothing changes and no message is sent.
		if (!TakeBet(TwentyOneCtrl.BetNumber))
		{
			return;
		}
		TwentyOneCtrl.BetNumber *= 2;
		SendToPlayer(FSMMessageType.MyCtrl_TwentyOneDouble);
	}

	void OnInsuranceYes(GameObject go)
	{
		SendToPlayer(FSMMessageType.MyCtrl_TwentyOneInsuranceYes);
	}

	void OnInsuranceNo(GameObject go)
	{
		SendToPlayer(FSMMessageType.MyCtrl_TwentyOneInsuranceNo);
	}

	void OnRetry(GameObject go)
	{
		SendToPlayer(FSMMessageType.MyCtrl_TwentyOneRetry);
	}

	void OnLeave(GameObject go)
	{
		waitingBeginPlay = false;
		// Away from the table the screen just closes. At the table it hides and tells the game the
		// player is leaving.
		if (!InGame())
		{
			CloseBeforeGame(UI_Manage_Message.UMM_TwentyOne_Hide);
			return;
		}
		Hide();
		SendToGame(FSMMessageType.GameTwentyOneLeave);
	}
}
