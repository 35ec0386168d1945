using System.Collections.Generic;
using GameCtrlStates;
using UnityEngine;
using Xunit;

/// <summary>NoviceVillage's quick-draw duel, horse race and shooting practice.</summary>
public class VillageGamesTests
{
	static GameCtrlData Data { get { return GameCtrl.GetInstance().gameCtrlEntity.m_dGCEdata; } }
	static MyJoystick Joystick { get { return UI_Manage.GetInstance().uiCommon.uiJoystick.myJoystick; } }
	static Transform Cam { get { return GameCtrl.GetInstance().cameraCtrl.MainCamera.transform; } }

	/// <summary>NoviceVillage on a save where the tutorial is played (its mini games are open).</summary>
	static void IntoVillage()
	{
		Boot.Start();
		GameCtrl.FinishedTutorial();
		Boot.IntoGame(true);
		Assert.Equal(300, GameDataSave.Gold);
	}

	/// <summary>Pushes the joystick towards the entrance (camera-relative) until the follow button shows; clicks it.</summary>
	static void WalkInto(Transform entrance)
	{
		Vector3 d = entrance.position - GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
		Vector3 f = Cam.forward, r = Cam.right;
		// Projects the world offset onto the camera's right and forward axes, because the stick's
		// x steers along the camera's right and y along its forward. It is normalised to a full
		// push; a zero offset gives zero input.
		Joystick.SetInput(new Vector2(Vector3.Dot(d, r), Vector3.Dot(d, f)).normalized);
		Assert.True(Boot.Until(() => UI_Manage.GetInstance().uiPlayingUICreator.buttonFollow.gameObject.active, 300), "no follow button");
		// The stick is released before the click so the player doesn't keep walking.
		Joystick.SetInput(Vector2.zero);
		Boot.Click("HUD_Follow");
	}

	static string State()
	{
		return GameCtrl.GetInstance().m_pCtrlPlayer.GetFSM().GetCurrentState().GetType().Name;
	}

	static string Label(string name)
	{
		GameObject go = GameObject.Find(name);
		// Null means the label isn't in the scene, and the tests read that as "not shown".
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	[Fact]
	public void DuelFromTheVillage()
	{
		IntoVillage();
		WalkInto(MiniGameCtrl.GetInstance().QuickDrawEntrance);
		Boot.Click("QuickDraw_Bet");
		Assert.Equal(200, GameDataSave.Gold);
		// a tap before "Fire" (the opponent still stepping) misses, and the spent shot does not fire on "Fire":
		// the opponent wins the first round, the duel pays 0
		Assert.True(Boot.Until(() => Data.m_sCurQdState == QDstates.AIMove, 1500));
		Boot.Click("QuickDraw_Fire");
		Assert.Equal("Miss", Label("QuickDraw_State"));
		Assert.True(Boot.Until(() => Label("QuickDraw_State") == "Fire", 1500));
		Boot.Click("QuickDraw_Fire");
		Assert.True(Boot.Until(() => Data.m_sCurQdState == QDstates.WaitingClickFinish, 600));
		Assert.Equal("Win 0", Label("QuickDraw_Win"));

		Boot.Click("QuickDraw_Retry");
		Boot.Click("QuickDraw_Bet");
		// The second bet of 100 comes out of the remaining 200.
		Assert.Equal(100, GameDataSave.Gold);
		// round 1: tap on "Fire", in the angle: the opponent falls
		Assert.True(Boot.Until(() => Label("QuickDraw_State") == "Fire", 1500));
		Boot.Click("QuickDraw_Fire");
		Assert.True(Boot.Until(() => Label("QuickDraw_Round") == "Round 2", 600));
		// round 2: the joystick walks the player out of the angle; the tap on "Fire" misses
		Assert.True(Boot.Until(() => Data.m_sCurQdState == QDstates.AIMove, 600));
		Joystick.SetInput(new Vector2(-1f, 0f));
		Assert.True(Boot.Until(() => Label("QuickDraw_CanShoot") == "Out of range", 300));
		Joystick.SetInput(Vector2.zero);
		Assert.True(Boot.Until(() => Label("QuickDraw_State") == "Fire", 1500));
		// The result isn't asserted. This only gives the duel up to 10 frames to reach
		// WaitingGunFire before the tap.
		Boot.Until(() => Data.m_sCurQdState == QDstates.WaitingGunFire, 10);
		Boot.Click("QuickDraw_Fire");
		Assert.True(Boot.Until(() => Label("QuickDraw_State") == "Miss", 100));
		Assert.True(Boot.Until(() => Data.m_sCurQdState == QDstates.WaitingClickFinish, 600));
		Assert.Equal("Win 150", Label("QuickDraw_Win"));
		// 100 left after the bet, plus the win of 150.
		Assert.Equal(250, GameDataSave.Gold);

		Boot.Click("QuickDraw_Leave");
		Assert.True(Boot.Until(() => State() == "RunWithoutHorseState", 60));
		Assert.Empty(Boot.Errors);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(4, 300)]
	[InlineData(5, 400)]
	public void DuelRoundsAndRewards(int roundsWon, int win)
	{
		Boot.Start();
		QuickDrawCtrl.InitQD(100);
		for (int i = 0; i < roundsWon; i++)
		{
			QuickDrawCtrl.SetNextRound();
			QuickDrawCtrl.SetCurRoundMyWin(true);
			// Only the fifth win ends the duel; wins one to four keep it running.
			Assert.Equal(i == 4, QuickDrawCtrl.IsGameFinished());
		}
		if (roundsWon < 5)
		{
			// With fewer than five wins, one lost round ends the duel. With a bet of 100 that pays
			// 0 after no wins and 300 after four.
			QuickDrawCtrl.SetCurRoundMyWin(false);
			Assert.True(QuickDrawCtrl.IsGameFinished());
		}
		QuickDrawCtrl.Calculate();
		Assert.Equal(win, QuickDrawCtrl.winNumber);
	}

	[Fact]
	public void RaceFromTheVillage()
	{
		IntoVillage();
		WalkInto(MiniGameCtrl.GetInstance().HorseRideEntrance);
		Boot.Click("HorseRide_Bet");
		Assert.Equal(200, GameDataSave.Gold);
		Assert.True(Boot.Until(() => Label("HorseRide_State") == "Go", 300));
		Joystick.SetInput(new Vector2(0f, 1f));
		// sprinting in bursts wins gold (riding without, silver: MissionTests): two clicks hold the sprint 3 s
		// (Old Paint's sprint time), then about 7 s to get it back
		for (int i = 0; i < 10 && Label("HorseRide_Win") == null; i++)
		{
			Boot.Click("HorseRide_Sprint");
			Engine.Step(45);
			Boot.Click("HorseRide_Sprint");
			Boot.Until(() => Label("HorseRide_Win") != null, 220);
		}
		Joystick.SetInput(Vector2.zero);
		Assert.StartsWith("Gold ", Label("HorseRide_Medal"));
		Assert.InRange(UI_Manage.GetInstance().uiHorseRideCreator.GetCostTime(), 50f, 60f); // the course is made for the times
		Assert.False(InputPool.buttonHorseSprint); // on at the finish, off with the race
		Assert.Equal("Win 300", Label("HorseRide_Win"));
		// 200 after the bet, plus gold's 100 x 3.
		Assert.Equal(500, GameDataSave.Gold);
		Boot.Click("HorseRide_Leave");
		Assert.True(Boot.Until(() => State() == "RunWithHorseState", 60));
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void RaceMedalTiers()
	{
		IntoVillage();
		UI_HorseRide_Creator window = UI_Manage.GetInstance().uiHorseRideCreator;
		// seconds ridden -> bet x gold 3, silver 2, bronze 1.2, lost 0 (the NoviceVillage row of the race table)
		int[,] cases = { { 59, 300 }, { 74, 200 }, { 89, 120 }, { 92, 0 } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			HorseRideCtrl.InitHR(100);
			window.StartRideTime();
			// The table reads the first column as seconds ridden, so the steps run at time scale
			// 30. The scale is reset before arriving so the next case and the result run at normal
			// speed.
			GameCtrl.SetTimeScale(30f);
			Engine.Step(cases[i, 0]);
			GameCtrl.SetTimeScale(1f);
			window.ArriveDestination();
			HorseRideCtrl.Calculate();
			Assert.Equal(cases[i, 1], HorseRideCtrl.winNumber);
		}
		// Giving up pays 0, whatever the previous ride earned.
		HorseRideCtrl.GiveUpCalculate();
		Assert.Equal(0, HorseRideCtrl.winNumber);
	}

	[Fact]
	public void PracticeFromTheVillage()
	{
		IntoVillage();
		WalkInto(MiniGameCtrl.GetInstance().ShootPracticeEntrance);
		Boot.Click("ShootPractice_Bet");
		Assert.Equal(200, GameDataSave.Gold);
		// round 1: aim at each target's head with the joystick as it pops up and shoot; then let round 2 run out
		for (int i = 0; i < 3000 && Data.m_sCurSpState != SPstates.WaitingClickFinish; i++)
		{
			ShootTarget t = ShootPracticeCtrl.currentShootTarget;
			if (ShootPracticeCtrl.currentRound == 1 && Data.m_sCurSpState == SPstates.ShowingTarget && !ShootPracticeCtrl.currentTargetHitSuccess)
			{
				Quaternion look = Quaternion.LookRotation(t.upperTarget.position + Vector3.up * 1.65f - Cam.position);
				// x is the yaw error and y the pitch error. The pitch error is negated because a
				// positive Euler x in Unity tilts the view down.
				Vector2 turn = new Vector2(Mathf.DeltaAngle(Cam.eulerAngles.y, look.eulerAngles.y), -Mathf.DeltaAngle(Cam.eulerAngles.x, look.eulerAngles.x));
				// A 0.5 degree dead zone keeps the camera from jittering around the head. Larger
				// errors are clamped to a full push.
				Joystick.SetInput(turn.magnitude < 0.5f ? Vector2.zero : Vector2.ClampMagnitude(turn, 1f));
				if (Label("ShootPractice_Aim") == "On head")
				{
					Boot.Click("ShootPractice_Shoot");
				}
			}
			else
			{
				Joystick.SetInput(Vector2.zero);
			}
			Engine.Step();
		}
		Assert.Equal(2, ShootPracticeCtrl.currentRound);
		Assert.True(ShootPracticeCtrl.maxComboNum >= 2);
		Assert.Equal("Win 120", Label("ShootPractice_Win"));
		// 200 after the bet, plus the win of 120.
		Assert.Equal(320, GameDataSave.Gold);
		Boot.Click("ShootPractice_Leave");
		Assert.True(Boot.Until(() => State() == "RunWithoutHorseState", 60));
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void PracticeScoringAndCombos()
	{
		IntoVillage();
		ShootPracticeCtrl.InitSP(100);
		List<ShootTarget> t = ShootTargetCtrl.GetInstance().listPosition;
		Assert.Equal(5, Hit(t[0], ColliderBodyParts.Body, 10));     // ahead row, body: 5
		Assert.Equal(30 + 20, Hit(t[5], ColliderBodyParts.Head, 10)); // back row, head: 15 x 2, combo 2: +20
		Assert.Equal(20 + 30, Hit(t[2], ColliderBodyParts.Head, 10)); // middle row, head: 10 x 2, combo 3: +30
		Assert.Equal(0, Hit(t[3], ColliderBodyParts.Body, -1));       // missed: no points, the combo ends
		Assert.Equal(10, Hit(t[2], ColliderBodyParts.Body, 10));       // middle row, body, combo 1
		Assert.Equal(10, Hit(t[3], ColliderBodyParts.Body, 100));      // hit 3 s after it rose: no combo
		Assert.Equal(0, ShootPracticeCtrl.comboNum);
		Assert.Equal(3, ShootPracticeCtrl.maxComboNum);
		// 5 + 50 + 50 + 0 + 10 + 10 = 125.
		Assert.Equal(125, ShootPracticeCtrl.CurScore);
	}

	/// <summary>Raises the target, hits the part after some frames (or misses when frames &lt; 0); the points added.</summary>
	static int Hit(ShootTarget target, ColliderBodyParts part, int frames)
	{
		ShootPracticeCtrl.currentShootTarget = target;
		target.RoateToUp();
		Engine.Step(Mathf.Abs(frames));
		// A negative frame count still steps the frames, but records a miss.
		ShootPracticeCtrl.currentTargetHitSuccess = frames >= 0;
		foreach (ShootTargetCollider c in target.GetComponentsInChildren<ShootTargetCollider>())
		{
			// If several colliders share the part, the last one found is used.
			if (c.part == part)
			{
				ShootPracticeCtrl.shootTargetCollider = c;
			}
		}
		ShootPracticeCtrl.HitCalculate();
		return ShootPracticeCtrl.AddScore;
	}

	[Fact]
	public void PracticeRoundsAndWin()
	{
		IntoVillage();
		// score at the end -> round reached, its target score (past round 10: 4000 + 700n + 5n(n+1)), the win
		// (int)(bet x ratio): the table's ratio up to round 11, then 4 + 0.1n (100 x 4.2f truncates to 419)
		int[,] cases = { { 299, 1, 300, 0 }, { 4000, 11, 4710, 390 }, { 4710, 12, 5430, 419 } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			// Re-initialised per case so score and round don't carry over.
			ShootPracticeCtrl.InitSP(100);
			ShootPracticeCtrl.CurScore = cases[i, 0];
			ShootPracticeCtrl.CalculateWin();
			Assert.Equal(cases[i, 1], ShootPracticeCtrl.currentRound);
			Assert.Equal(cases[i, 2], ShootPracticeCtrl.TargetScore);
			Assert.Equal(cases[i, 3], ShootPracticeCtrl.winNumber);
		}
	}
}
