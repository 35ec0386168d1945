using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Missions of every stage kind played from the running game (accept, stages, rewards, failure,
/// retry and give-up), replaying, dying and reviving, and the end of the game.</summary>
public class MissionTests
{
	static MyCtrlPlayer Me { get { return GameCtrl.GetInstance() != null ? GameCtrl.GetInstance().m_pCtrlPlayer : null; } }
	static MissionEntity Entity { get { return GameCtrl.GetInstance().m_MissionEntity; } }
	static UI_MissionRelate_Creator Window { get { return UI_Manage.GetInstance().uiMissionRelateCreator; } }
	static bool FollowShown { get { return UI_Manage.GetInstance().uiPlayingUICreator.buttonFollow.gameObject.active; } }

	static string StateOf<T>(StateMachine<T> fsm)
	{
		return fsm.GetCurrentState().GetType().Name;
	}

	/// <summary>Normal play on a save where the first main missions are finished (and what else the save holds).</summary>
	static void IntoPlay(int mainsDone, Action save = null)
	{
		Boot.Start();
		GameCtrl.FinishedTutorial();
		for (int i = 0; i < mainsDone; i++)
		{
			MissionMainLoader.GetMissionMainRealData(i).hasFinished = true;
		}
		GameDataSave.MissionMainID = mainsDone;
		if (save != null) save();
		GameDataSave.SaveDatas();
		UnityEngine.Random.seed = 7;
		Boot.IntoGame(true);
		Engine.Step(30);
	}

	/// <summary>A mission received and at the given stage in the save.</summary>
	static Action Doing(bool main, int id, int stage)
	{
		return () =>
		{
			GameDataSave.ReceivedCurMissionMain = main;
			GameDataSave.ReceivedCurMissionBranch = !main;
			if (!main) GameDataSave.MissionBranchID = id;
			GameDataSave.MissionTypeCurrentIndex = stage;
		};
	}

	static void WalkTo(Func<Vector3> target, float near = 1f)
	{
		Boot.WalkTo(target, near, 3000);
	}

	/// <summary>Walks through the scene exits towards the scene (the way the game's navigation points) into it.</summary>
	static void GoTo(GameScenes scene)
	{
		while (GameSceneCtrl.GetCurrentScene() != scene)
		{
			Vector3 exit = ScenePosCtrl.GetInstance().GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), scene).position;
			WalkTo(() => exit);
			Assert.True(Boot.Until(() => FollowShown, 60), "no exit button");
			GameScenes from = GameSceneCtrl.GetCurrentScene();
			Boot.Click("HUD_Follow");
			Assert.True(Boot.Until(() => GameSceneCtrl.GetCurrentScene() != from && GameCtrl.GetInstance() != null && Me != null
				&& StateOf(GameCtrl.GetInstance().gameCtrlEntity.GetFSM()) != "InitialState", 600), "no scene " + scene);
			Engine.Step(30);
		}
	}

	/// <summary>Walks to the mission's giver, clicks the follow button and accepts.</summary>
	static void Accept(bool main, int id)
	{
		Player giver = main ? MissionCtrl.GetInstance().missionMainPlayer[id] : MissionCtrl.GetInstance().missionBranchPlayers[id];
		WalkTo(() => giver.GetPosition(), 1.5f);
		Assert.True(Boot.Until(() => FollowShown, 30), "no mission button");
		Boot.Click("HUD_Follow");
		Boot.Click("Mission_Accept");
		Assert.True(MissionCtrl.IsInMission());
	}

	/// <summary>Waits for the success window and takes the rewards.</summary>
	static void Collect()
	{
		Assert.True(Boot.Until(() => Window.gameObject.active, 600), "no success window");
		Boot.Click("Mission_SuccessOK");
		Assert.False(MissionCtrl.IsInMission());
	}

	/// <summary>Drags the screen to turn the camera (and so the aim) towards the place.</summary>
	static void Face(Vector3 target)
	{
		Vector3 d = target - Me.GetPosition();
		float turn = Mathf.DeltaAngle(GameCtrl.GetInstance().cameraCtrl.transform.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
		float x = 640f + turn / GameCtrl.GetInstance().cameraCtrl.DragSpeed;
		Host.Command("drag UI_Manage_uiCommon_uiForCameraRotate_objectDragArea 640 360 " + x + " 360");
	}

	/// <summary>Turns to the nearest enemy of the mission and shoots until the condition holds.</summary>
	static void Fight(Func<bool> done, int shots = 120)
	{
		Fight(() => Entity.m_dMissiondata.enemyList.Select(e => e.m_dPlayer), done, shots);
	}

	/// <summary>Turns to the nearest living target (walking up to it when it is far) and shoots until the condition holds.</summary>
	static void Fight(Func<IEnumerable<Player>> targets, Func<bool> done, int shots = 120)
	{
		for (int i = 0; i < shots && !done(); i++)
		{
			Func<Player, bool> alive = e => e != null && e.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood > 0;
			Player enemy = targets().Where(alive)
				.OrderBy(e => (e.GetPosition() - Me.GetPosition()).sqrMagnitude).FirstOrDefault();
			if (enemy != null)
			{
				WalkTo(() => enemy.GetPosition(), 15f);
				Face(enemy.GetPosition());
			}
			if (MyPlayerLoader.GetMyPlayerRealtimeData().current_blood < 40 && GameDataSave.MinBloodCurNum > 0)
			{
				Boot.Click("HUD_BloodAdd_Small"); // a tonic
			}
			for (int t = 0; t < 2 && alive(enemy); t++)
			{
				Boot.Click("HUD_Shoot"); // a tap every 0.2 s
				Engine.Step(5);
			}
			Engine.Step(enemy == null ? 12 : 0);
		}
		Assert.True(done(), "the fight goes on");
	}

	[Fact]
	public void FindTheHorseAndRideItBackPaysGoldAndTheInTimeGems()
	{
		IntoPlay(1);
		Accept(true, 1);
		Assert.True(Boot.Until(() => Entity.GetTargetPlayer() != null, 100));
		Player horse = Entity.GetTargetPlayer();
		WalkTo(() => horse.GetPosition(), 1.5f);
		Assert.True(Boot.Until(() => FollowShown, 30));
		Boot.Click("HUD_Follow");
		Assert.True(Boot.Until(() => GameDataSave.MissionTypeCurrentIndex == 1 && GameCtrl.GetInstance().GetIsOnHorse() && Entity.m_dMissiondata.m_dMissionPlayer != null, 300));
		WalkTo(() => Entity.m_dMissiondata.m_dMissionPlayer.GetPosition(), 3f);
		Collect();
		Assert.Equal(300 + 250, GameDataSave.Gold);
		Assert.Equal(2, GameDataSave.Gem); // back within 2 minutes
		Assert.Equal(2, GameDataSave.MissionMainID);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void ASilverMedalInTheHorseRaceFinishesTheSmallGameStage()
	{
		IntoPlay(2);
		Accept(false, 1);
		Assert.Equal("PlaySmallGameState", StateOf(Entity.GetFSM()));
		WalkTo(() => MiniGameCtrl.GetInstance().HorseRideEntrance.position);
		Assert.True(Boot.Until(() => FollowShown, 30));
		Boot.Click("HUD_Follow");
		Boot.Click("HorseRide_Bet");
		Assert.True(Boot.Until(() => GameObject.Find("HorseRide_State") != null && GameObject.Find("HorseRide_State").GetComponent<UILabel>().text == "Go", 300));
		Host.Command("joystick 0 1");
		Assert.True(Boot.Until(() => Window.gameObject.active, 3000), "no success window");
		Host.Command("joystick 0 0");
		Assert.StartsWith("Silver ", GameObject.Find("HorseRide_Medal").GetComponent<UILabel>().text); // a ride without sprinting
		Collect();
		Boot.Click("HorseRide_Leave");
		Assert.Equal(300 - 100 + 200 + 250, GameDataSave.Gold); // the bet, the race's win, the mission's reward
		Assert.Equal(0, GameDataSave.Gem); // no gold medal
		Assert.True(MissionBranchLoader.IfMissionFinished(1));
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void FindTheWhiskyInTheForestAndBringItToTheBarOwner()
	{
		IntoPlay(9);
		GoTo(GameScenes.Bar);
		Accept(true, 9);
		GoTo(GameScenes.Forest);
		Assert.True(Boot.Until(() => Entity.GetTargetGameObject() != null, 100));
		Vector3 bottle = Entity.GetTargetGameObject().transform.position;
		WalkTo(() => bottle, 3f);
		Face(bottle);
		for (int i = 0; i < 5 && GameDataSave.MissionTypeCurrentIndex == 0; i++)
		{
			Boot.Click("HUD_Shoot");
			Engine.Step(30);
		}
		Assert.Equal(1, GameDataSave.MissionTypeCurrentIndex);
		Assert.Equal(1, GameDataSave.CollectableBottle);
		GoTo(GameScenes.Bar);
		Assert.True(Boot.Until(() => Entity.m_dMissiondata.m_dMissionPlayer != null, 100));
		WalkTo(() => Entity.m_dMissiondata.m_dMissionPlayer.GetPosition(), 2f);
		Collect();
		Assert.Equal(300 + 700, GameDataSave.Gold);
		Assert.Equal(2, GameDataSave.CollectableBottle); // the reward's whisky in the backpack
		Assert.Equal(3, GameDataSave.Gem); // done without failing
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void GoToTheJailFreeTheFarmerAndBringHimBackToTheSheriff()
	{
		IntoPlay(7, () => { GameDataSave.PistolBullet = 120; GameDataSave.MinBloodCurNum = 5; });
		Accept(true, 7);
		GoTo(GameScenes.Cell);
		Assert.Equal(1, GameDataSave.MissionTypeCurrentIndex); // arrived
		Assert.True(Boot.Until(() => Entity.m_dMissiondata.enemyList.Count == 2 && Entity.GetTargetPlayer() != null, 200));
		Player farmer = Entity.GetTargetPlayer();
		Fight(() => Entity.GetEnemyLeft() == 0);
		WalkTo(() => farmer.GetPosition(), 1.5f);
		Assert.True(Boot.Until(() => FollowShown, 60));
		Boot.Click("HUD_Follow");
		Assert.True(Boot.Until(() => GameDataSave.MissionTypeCurrentIndex == 2, 100));
		GoTo(GameScenes.NoviceVillage);
		Assert.True(Boot.Until(() => Entity.m_dMissiondata.m_dMissionPlayer != null, 200));
		WalkTo(() => Entity.m_dMissiondata.m_dMissionPlayer.GetPosition(), 2f);
		Collect();
		Assert.True(GameDataSave.Gold >= 300 + 600, "gold " + GameDataSave.Gold);
		Assert.Equal(3 + 3, GameDataSave.Gem); // the reward's gems, and no tonic drunk
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void GoToTheForestAndSlayTheOgreThenMainMission11IsNext()
	{
		IntoPlay(10, () => { GameDataSave.PistolBullet = 120; GameDataSave.MinBloodCurNum = 10; }); // tonics enough to outlast the ogre with the first pistol
		Accept(true, 10);
		Assert.Equal("RunToSceneState", StateOf(Entity.GetFSM()));
		GoTo(GameScenes.Forest);
		Assert.Equal(1, GameDataSave.MissionTypeCurrentIndex); // arrived
		Assert.True(Boot.Until(() => Entity.m_dMissiondata.enemyList.Count == 1, 200));
		Fight(() => Window.gameObject.active);
		Collect();
		Assert.Equal(300 + 900, GameDataSave.Gold);
		Assert.Equal(11, GameDataSave.MissionMainID);
		Assert.Equal("RunToSceneState", StateOf(Entity.GetFSM())); // the way to the next giver, in the village
		Assert.Equal(GameScenes.NoviceVillage, Entity.m_dMissiondata.m_dTargetScene);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void TheLastMainMissionEndsTheGameWithTheCreditsAndBackToTown()
	{
		IntoPlay(11, () => GameDataSave.PistolBullet = 120);
		Accept(true, 11);
		WalkTo(() => Entity.m_dMissiondata.m_dTargetPos);
		Assert.True(Boot.Until(() => Entity.m_dMissiondata.enemyList.Count == 3, 200));
		UILabel credits = UI_Manage.GetInstance().uiCreditsCreator.labelCredits;
		Assert.Equal("", credits.text); // nothing until shown
		Fight(() => UI_Manage.GetInstance().uiCreditsCreator.gameObject.active);
		Assert.StartsWith("THE END", credits.text);
		Assert.Equal("GameFinishState", StateOf(GameCtrl.GetInstance().gameCtrlEntity.GetFSM()));
		Assert.Equal("GameFinishWalkOutTown", StateOf(Me.GetFSM()));
		Assert.True(GameDataSave.Gold >= 300 + 2000, "gold " + GameDataSave.Gold); // and what the bandits dropped
		Assert.Equal(10 + 10, GameDataSave.Gem); // the reward, and done without failing
		Boot.Click("Credits_Skip");
		Assert.True(Boot.Until(() => Me != null && StateOf(GameCtrl.GetInstance().gameCtrlEntity.GetFSM()) == "MissionState", 600));
		Assert.Equal(GameScenes.NoviceVillage, GameSceneCtrl.GetCurrentScene());
		Assert.True(MissionMainLoader.GetMissionMainRealData(11).hasFinished);
		Assert.Empty(MissionCtrl.GetInstance().missionMainPlayer); // no main mission left to give
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void KillingEveryoneInTownEndsTheOutlawMission()
	{
		IntoPlay(11, () => { GameDataSave.PistolBullet = 120; GameDataSave.MinBloodCurNum = 5; });
		Accept(false, 4);
		Assert.Equal("KillAllPeopleState", StateOf(Entity.GetFSM()));
		MissionCtrl missions = MissionCtrl.GetInstance();
		Assert.NotEmpty(missions.nonTaskPerNpcPlayers);
		Assert.NotEmpty(missions.nonTaskNonPerNpcPlayers);
		Fight(() => missions.nonTaskPerNpcPlayers.Concat(missions.nonTaskNonPerNpcPlayers), () => Window.gameObject.active, 300);
		Assert.Empty(missions.policePlayers); // no police in this mission
		Collect();
		Assert.Equal(300 + 800, GameDataSave.Gold);
		Assert.True(MissionBranchLoader.IfMissionFinished(4));
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void LeavingTheSceneMidStageAsksToGiveUp()
	{
		IntoPlay(1, Doing(true, 1, 0));
		Assert.Equal("FindHorseState", StateOf(Entity.GetFSM()));
		WalkTo(() => SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToBar).transform.position);
		Assert.True(Boot.Until(() => FollowShown, 30));
		Boot.Click("HUD_Follow");
		Assert.NotNull(GameObject.Find("Mission_GiveUpOK"));
		Boot.Click("Mission_Close");
		Assert.True(MissionCtrl.IsInMission());
		Assert.Equal(GameScenes.NoviceVillage, GameSceneCtrl.GetCurrentScene());
		Boot.Click("HUD_Follow");
		Boot.Click("Mission_GiveUpOK");
		Assert.False(MissionCtrl.IsInMission());
		Assert.Equal(1, GameDataSave.MissionMainID);
		Assert.True(Boot.Until(() => FollowShown, 30));
		Boot.Click("HUD_Follow");
		Assert.True(Boot.Until(() => GameSceneCtrl.GetCurrentScene() == GameScenes.Bar, 300));
		Assert.Empty(Boot.Errors);
	}

	[Theory]
	[InlineData("Mission_Retry")]
	[InlineData("Mission_Continue")]
	[InlineData("Mission_GiveUp")]
	public void DyingInAMissionOffersRetryContinueOrGiveUp(string button)
	{
		IntoPlay(0, () => { Doing(true, 0, 1)(); MyPlayerLoader.GetMyPlayerRealtimeData().current_blood = 10; });
		Assert.True(Boot.Until(() => Window.gameObject.active, 3000), "not dead");
		Assert.NotNull(GameObject.Find("Mission_Continue"));
		Boot.Click(button);
		Assert.True(Boot.Until(() => Me != null && StateOf(Me.GetFSM()) == "RunWithoutHorseState", 300));
		switch (button)
		{
			case "Mission_Retry": // back to the stage before the fight, the bandits gone, the blood full
				Assert.True(MissionCtrl.IsInMission());
				Assert.Equal(0, GameDataSave.MissionTypeCurrentIndex);
				Assert.Empty(Entity.m_dMissiondata.enemyList);
				Assert.Equal(100, MyPlayerLoader.GetMyPlayerRealtimeData().current_blood);
				break;
			case "Mission_Continue": // the day's free revival: up again amid the same fight
				Assert.Equal(1, GameDataSave.FreeRevivalTimesToday);
				Assert.Equal(1, GameDataSave.MissionTypeCurrentIndex);
				Assert.Equal(2, Entity.m_dMissiondata.enemyList.Count);
				break;
			default: // the mission dropped, back to town
				Assert.False(MissionCtrl.IsInMission());
				Assert.Empty(Entity.m_dMissiondata.enemyList);
				break;
		}
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void ATimedFightThatRunsOutOfTimeFailsAndCanBeRetried()
	{
		IntoPlay(1, Doing(false, 2, 0));
		GoTo(GameScenes.Canyon);
		Assert.True(Boot.Until(() => Entity.m_dMissiondata.enemyList.Count == 2, 200));
		UI_PlayingUI_Creator hud = UI_Manage.GetInstance().uiPlayingUICreator;
		Assert.True(hud.labelMissionTime.gameObject.active); // two minutes to go
		hud.SetMissionTimeRegulator(1f); // the last second of them (not waiting the two minutes)
		Assert.True(Boot.Until(() => Window.gameObject.active, 60));
		Assert.Null(GameObject.Find("Mission_Continue"));
		Assert.False(hud.labelMissionTime.gameObject.active);
		Boot.Click("Mission_Retry");
		Assert.True(MissionCtrl.IsInMission());
		Assert.True(Boot.Until(() => Entity.m_dMissiondata.enemyList.Count == 2 && hud.labelMissionTime.gameObject.active, 200));
		Assert.Matches("^0(1:5|2:00)", hud.labelMissionTime.text); // two minutes again
		// the bandits of the failed try are pooled and come back in the new one, with their guns
		Assert.DoesNotContain(GameCtrl.GetInstance().m_pEnermyGC.transform.Cast<Transform>(), t => !t.gameObject.active);
		Assert.Empty(Boot.Errors);
	}

	/// <summary>Main mission 5's goals: not hurt (3 gems), only pistols (200 gold), beside its reward of 500 gold and 15 rifle rounds.</summary>
	[Fact]
	public void TheSpecialGoalsChangeTheRewards()
	{
		IntoPlay(5, () => { GameDataSave.PistolBullet = 120; GameDataSave.MinBloodCurNum = 5; });
		Accept(true, 5);
		GoTo(GameScenes.Canyon);
		Assert.True(Boot.Until(() => Entity.m_dMissiondata.enemyList.Count == 3, 200));
		Fight(() => Window.gameObject.active); // the Peacemaker against bandits who shoot back
		int gold = GameDataSave.Gold, gems = GameDataSave.Gem, rifle = GameDataSave.RilfeBullet;
		Collect();
		Assert.Equal(gold + 500 + 200, GameDataSave.Gold); // only a pistol shot
		Assert.Equal(gems, GameDataSave.Gem); // hurt by the bandits
		Assert.Equal(rifle + 15, GameDataSave.RilfeBullet);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void ReplayingAFinishedMissionPaysTheReplayReward()
	{
		IntoPlay(2, () => MissionBranchLoader.GetMissionBranchRealData(1).hasFinished = true);
		// a replay starts beside the giver (the horse race's stands by the course, not at the square)
		Boot.Click("HUD_Replay");
		Boot.Click("Replay_TabBranch");
		Boot.Click("Replay_Branch_1_buttonReplay");
		Assert.True(Boot.Until(() => Window.gameObject.active, 200));
		Assert.True((Me.GetPosition() - MissionCtrl.GetInstance().missionBranchPlayers[1].GetPosition()).magnitude < 3f, "far from the giver");
		Boot.Click("Mission_Close");
		Boot.Click("HUD_Replay");
		Boot.Click("Replay_TabMain");
		Boot.Click("Replay_Main_1_buttonReplay");
		Assert.True(Boot.Until(() => Window.gameObject.active, 200));
		Boot.Click("Mission_Accept");
		Assert.Equal(1, GameDataSave.MissionMainID);
		Assert.True(Boot.Until(() => Entity.GetTargetPlayer() != null, 100));
		Player horse = Entity.GetTargetPlayer();
		WalkTo(() => horse.GetPosition(), 1.5f);
		Assert.True(Boot.Until(() => FollowShown, 30));
		Boot.Click("HUD_Follow");
		Assert.True(Boot.Until(() => GameDataSave.MissionTypeCurrentIndex == 1 && Entity.m_dMissiondata.m_dMissionPlayer != null, 300));
		WalkTo(() => Entity.m_dMissiondata.m_dMissionPlayer.GetPosition(), 3f);
		Collect();
		Assert.Equal(300 + 60, GameDataSave.Gold); // replay_num1, not reward_num1
		Assert.Equal(2, GameDataSave.MissionMainID); // the next mission is still the next
		Assert.Empty(Boot.Errors);
	}

	[Theory]
	[InlineData("DiedRecover_Revive")]
	[InlineData("DiedRecover_GiveUp")]
	public void DyingOutOfAMissionRevivesOrGoesBackToTown(string button)
	{
		IntoPlay(1, () => MyPlayerLoader.GetMyPlayerRealtimeData().current_blood = 10);
		GoTo(GameScenes.Canyon);
		Animal wolf = EnemyFactory.Instance.GetActivePlayer().OfType<Animal>().First(a => a.m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.Wolf);
		WalkTo(() => wolf.m_dPlayer.GetPosition(), 3f);
		Assert.True(Boot.Until(() => UI_Manage.GetInstance().uiDiedRecoverCreator.gameObject.active, 3000), "not dead");
		Boot.Click(button);
		if (button == "DiedRecover_Revive")
		{
			Assert.True(Boot.Until(() => StateOf(Me.GetFSM()) == "RunWithoutHorseState", 300));
			Assert.Equal(GameScenes.Canyon, GameSceneCtrl.GetCurrentScene());
			Assert.Equal(1, GameDataSave.FreeRevivalTimesToday);
		}
		else
		{
			Assert.True(Boot.Until(() => GameSceneCtrl.GetCurrentScene() == GameScenes.NoviceVillage && Me != null, 300));
			Assert.Equal(0, GameDataSave.FreeRevivalTimesToday);
		}
		Assert.True(MyPlayerLoader.GetMyPlayerRealtimeData().current_blood > 10);
		Assert.Empty(Boot.Errors);
	}
}
