using UnityEngine;
using Xunit;

/// <summary>Twenty-one and darts (301) in the Bar: a game each through the scene table, and their rules.</summary>
public class BarGamesTests
{
	static MyCtrlPlayer Player { get { return GameCtrl.GetInstance().m_pCtrlPlayer; } }

	/// <summary>A game with the tutorial played, started in the Bar (as a save there, or a very weak phone, starts).</summary>
	static void IntoBar()
	{
		Boot.IntoGame();
		GameCtrl.FinishedTutorial();
		GameSceneCtrl.LoadingScene(GameScenes.Bar, SceneState.ForUI);
		// Waits for the bar level and its player; otherwise Until fails the test with "no bar".
		Assert.True(Boot.Until(() => Application.loadedLevelName == "bar" && GameCtrl.GetInstance() != null && GameCtrl.GetInstance().m_pCtrlPlayer != null), "no bar");
	}

	/// <summary>Pushes the joystick towards the place (relative to the camera, as the thumb does) and waits for the follow button.</summary>
	static void WalkTo(Transform place)
	{
		MyJoystick stick = UI_Manage.GetInstance().uiCommon.uiJoystick.myJoystick;
		Transform cam = GameCtrl.GetInstance().cameraCtrl.MainCamera.transform;
		for (int i = 0; i < 100; i++)
		{
			Vector3 d = place.position - Player.GetPosition();
			// Close enough within 1 m on the ground, with height ignored. At most 100 pushes of 5
			// frames each.
			if (new Vector2(d.x, d.z).magnitude < 1f)
			{
				break;
			}
			// Cross(right, up) is the camera's forward flat on the ground: right (1,0,0) gives
			// (0,0,1). The input is normalised, so the stick is always fully pushed.
			stick.SetInput(new Vector2(Vector3.Dot(d, cam.right), Vector3.Dot(d, Vector3.Cross(cam.right, Vector3.up))).normalized);
			Engine.Step(5);
		}
		stick.SetInput(Vector2.zero);
		Assert.True(Boot.Until(() => UI_Manage.GetInstance().uiPlayingUICreator.buttonFollow.gameObject.active, 60), "no follow button");
	}

	static void Click(string name, int frames)
	{
		Boot.Click(name);
		Engine.Step(frames);
	}

	[Fact]
	public void TwentyOneHandsPayIntoTheGold()
	{
		IntoBar();
		WalkTo(MiniGameCtrl.GetInstance().TwentyOneEntrance);
		Click("HUD_Follow", 1);
		Click("TwentyOne_Start", 90);
		// the first hand of a game is the rigged one (Has21Cheat): 19 against the dealer's 8, a hit gives 21, the dealer stands on 18
		Click("TwentyOne_Bet", 120);
		// The 100 bet leaves 200 of the 300, and the win pays 200.
		Assert.Equal(200, GameDataSave.Gold);
		Click("TwentyOne_Hit", 30);
		Click("TwentyOne_Stand", 150);
		Assert.Equal(TwentyOneVSresult.PlayerWin, TwentyOneCtrl.GetTwentyOneVSresult());
		Assert.Equal(400, GameDataSave.Gold);

		// a stacked deck: 10 and 5 against the dealer's ace (insurance asked) and a hidden 6; doubling draws a 5
		Click("TwentyOne_Retry", 15);
		int[] deck = { 10, 1, 5, 6, 18 };
		// Cards go player, dealer, player, dealer, then draws. 18 is a 5, so 10+5+5 = 20 beats
		// ace+6 = 17.
		deck.CopyTo(TwentyOneCtrl.pokers, 0);
		Click("TwentyOne_Bet", 120);
		Click("TwentyOne_InsuranceYes", 5);
		Assert.True(TwentyOneCtrl.buyedInsurance);
		Click("TwentyOne_Double", 150);
		Assert.Equal(TwentyOneVSresult.PlayerWin, TwentyOneCtrl.GetTwentyOneVSresult());
		// The doubled bet is 200, and a win pays twice that.
		Assert.Equal(400, TwentyOneCtrl.WinNumber);
		Assert.Equal(400 - 200 + 400, GameDataSave.Gold);

		// nine cards on the table: the ninth is a copy of a card, gone when the player leaves the table
		Click("TwentyOne_Retry", 15);
		int[] nine = { 2, 10, 15, 7, 28, 41, 3, 16, 29 };
		// Player 2, 2 (15), then hits 2 (28), 2 (41), 3, 3 (16), 3 (29): 17 in seven cards. The
		// dealer has 10 + 7 = 17, a push.
		nine.CopyTo(TwentyOneCtrl.pokers, 0);
		Click("TwentyOne_Bet", 120);
		for (int i = 0; i < 5; i++)
		{
			Click("TwentyOne_Hit", 30);
		}
		Click("TwentyOne_Stand", 150);
		Assert.Equal(TwentyOneVSresult.NoBodyWin, TwentyOneCtrl.GetTwentyOneVSresult());
		Assert.NotNull(GameObject.Find("Poker0(Clone)"));

		// the bet panel has the leave too (the way out with less gold than a bet)
		Click("TwentyOne_Retry", 15);
		Click("TwentyOne_Leave", 30);
		Assert.Null(GameObject.Find("Poker0(Clone)"));
		Assert.Equal("RunWithoutHorseState", Player.GetFSM().GetCurrentState().GetType().Name);
		Assert.False(GameCtrl.GetInstance().myHorse.IsActive()); // back from the table: still no horse in the Bar
		Assert.Empty(Boot.Errors);
	}

	// card codes 1..52: number (code-1)%13+1, ace 1, J/Q/K 11-13 count 10
	[Theory]
	[InlineData(new[] { 1, 13 }, new[] { 10, 9 }, false, TwentyOneVSresult.PlayerBlackJack, 300)]
	[InlineData(new[] { 10, 9, 5 }, new[] { 10, 7 }, false, TwentyOneVSresult.PlayerBust, 0)]
	[InlineData(new[] { 10, 8 }, new[] { 9, 9 }, false, TwentyOneVSresult.NoBodyWin, 100)]
	[InlineData(new[] { 1, 7 }, new[] { 10, 7 }, false, TwentyOneVSresult.PlayerWin, 200)]
	[InlineData(new[] { 1, 6, 10 }, new[] { 10, 8 }, false, TwentyOneVSresult.DealerWin, 0)]
	[InlineData(new[] { 10, 9 }, new[] { 1, 13 }, true, TwentyOneVSresult.DealerBlackJack_BuyedIns, 100)]
	[InlineData(new[] { 10, 9 }, new[] { 1, 13 }, false, TwentyOneVSresult.DealerBlackJack_NoIns, 0)]
	public void TwentyOneRules(int[] player, int[] dealer, bool insured, TwentyOneVSresult result, int win)
	{
		TwentyOneCtrl.ResetPokers();
		foreach (int card in player)
		{
			TwentyOneCtrl.SaveCard(true, card);
		}
		foreach (int card in dealer)
		{
			TwentyOneCtrl.SaveCard(false, card);
		}
		// Insurance is offered only when the dealer's first card is an ace.
		Assert.Equal(dealer[0] == 1, TwentyOneCtrl.NeedHintInsurance());
		TwentyOneCtrl.dealerShowCards = true;
		TwentyOneCtrl.buyedInsurance = insured;
		TwentyOneCtrl.BetNumber = 100;
		TwentyOneCtrl.TwentyOneVS();
		TwentyOneCtrl.CalculateGold();
		Assert.Equal(result, TwentyOneCtrl.GetTwentyOneVSresult());
		Assert.Equal(win, TwentyOneCtrl.WinNumber);
	}

	/// <summary>A throw as the player makes it: a swipe upwards ending where the dart should land (the dart camera looks at the board).</summary>
	static void Throw(float x, float y, int frames)
	{
		// Screen y grows upwards here: Throw(640, 467) swipes from (640, 317) to (640, 467).
		Host.Command("swipe " + x + " " + (y - 150) + " " + x + " " + y);
		Engine.Step(frames);
	}

	[Fact]
	public void DartsFrom301ToTheReward()
	{
		IntoBar();
		WalkTo(MiniGameCtrl.GetInstance().DartEntrance);
		Click("HUD_Follow", 1);
		Click("Dart_Bet", 90);
		Assert.Equal(200, GameDataSave.Gold);
		// 1280x720 screen: the bull at the centre, treble 20 107 px above it, double 20 172 px above, treble 7 down left
		Throw(640, 467, 30);
		Assert.Equal(60, DartCtrl.redScore1);
		Throw(640, 467, 30);
		Throw(640, 467, 200);
		Assert.Equal(121, DartCtrl.redLeftScore);
		Assert.Equal(2, DartCtrl.currentRound);
		Host.Command("swipe 640 500 640 300"); // downwards: the dart is not thrown
		Engine.Step(30);
		Assert.Equal(-1, DartCtrl.currentScoreIndex);
		// Round 2: 60, then treble 7 (21) leave 40, and 532 = 360 + 172 hits double 20 for exactly
		// 0.
		Throw(640, 467, 30);
		Throw(577, 273, 30);
		Assert.Equal(21, DartCtrl.redScore2);
		Throw(640, 532, 30);
		Assert.Equal(DartScoreState.red_Game_Finish, DartCtrl.currentScoreState);
		Assert.Equal("Left 0", GameObject.Find("Dart_ScoreLeft").GetComponent<UILabel>().text);
		Engine.Step(170);
		// finished in round 2: three times the bet
		Assert.Equal(200 + 300, GameDataSave.Gold);
		// the game counts for the achievements (played, finished within 2 rounds) and the daily missions
		Assert.Equal(1, AchievementLoader.GetAchievementRealtimeData().play_dart_num);
		Assert.Equal(1, AchievementLoader.GetAchievementRealtimeData().finish_dart_in_2_round);
		Assert.Equal(1, DailyMissionLoader.GetDailyMissionRealtimeData().PlayDartsNum);
		Click("Dart_Leave", 30);
		Assert.Equal("RunWithoutHorseState", Player.GetFSM().GetCurrentState().GetType().Name);
		Assert.Empty(Boot.Errors);
	}

	static DartScoreState Dart(float x, float y)
	{
		DartCtrl.SetCurrentTarget(new Vector3(x, y, 0f));
		DartCtrl.CalculateScore();
		return DartCtrl.currentScoreState;
	}

	[Fact]
	public void DartRules()
	{
		Engine.Reset();
		DartPosCtrl board = new GameObject("Board").AddComponent<DartPosCtrl>();
		board.BoardCenter = new GameObject("Center").transform;
		int score;
		// metres from the centre (x right, y up; 0.17 to the outside of the double ring): bull, outer bull, T20, D20, 20, 6, off the board
		Assert.True(board.GetScore(new Vector3(0f, 0f, 0f), out score) && score == 50);
		Assert.True(!board.GetScore(new Vector3(0f, 0.01f, 0f), out score) && score == 25);
		Assert.True(!board.GetScore(new Vector3(0f, 0.103f, 0f), out score) && score == 60);
		Assert.True(board.GetScore(new Vector3(0f, 0.166f, 0f), out score) && score == 40);
		Assert.True(!board.GetScore(new Vector3(0f, 0.05f, 0f), out score) && score == 20);
		Assert.True(!board.GetScore(new Vector3(0.05f, 0f, 0f), out score) && score == 6);
		Assert.True(!board.GetScore(new Vector3(0f, 0.2f, 0f), out score) && score == 0);

		// a visit of three darts comes off the 301
		DartCtrl.InitDart(100, 1);
		// Three single 20s: 301 - 60 = 241.
		Dart(0f, 0.05f);
		Dart(0f, 0.05f);
		Assert.Equal(DartScoreState.red_Round_Finish, Dart(0f, 0.05f));
		DartCtrl.SetLeftScore();
		DartCtrl.SetNextDartRound();
		Assert.Equal(241, DartCtrl.redLeftScore);
		Assert.Equal(2, DartCtrl.currentRound);

		// 40 left: 20 + 20 is not a double out, 39 leaves 1: both bust and keep the 40; D20 finishes
		DartCtrl.redLeftScore = 40;
		// After one 20, a second 20 would reach 0 without a double, so it busts.
		Dart(0f, 0.05f);
		Assert.Equal(DartScoreState.red_Bust_Finish, Dart(0f, 0.05f));
		DartCtrl.SetLeftScore();
		DartCtrl.SetNextDartRound();
		Assert.Equal(40, DartCtrl.redLeftScore);
		Dart(0f, 0.05f);
		Assert.Equal(DartScoreState.red_Bust_Finish, Dart(-0.0155f, -0.0476f)); // 19
		DartCtrl.SetNextDartRound();
		// D20 from 40 ends the game on a double.
		Assert.Equal(DartScoreState.red_Game_Finish, Dart(0f, 0.166f));

		// the reward by the round the game ends in; giving up pays a fifth
		int[] rewards = { 300, 150, 100, 50, 20 };
		// Round 2 pays 300 for a bet of 100. Each later round pays less, down to 20 in round 6,
		// which is also what giving up pays.
		for (int round = 2; round <= 6; round++)
		{
			DartCtrl.currentRound = round;
			DartCtrl.Calculate();
			Assert.Equal(rewards[round - 2], DartCtrl.winNumber);
		}
		DartCtrl.GiveUpCalculate();
		Assert.Equal(20, DartCtrl.winNumber);
	}
}
