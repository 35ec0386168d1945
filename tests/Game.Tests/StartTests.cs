using UnityEngine;
using Xunit;

/// <summary>The start through the scene table, the player from the HUD, and message routing.</summary>
public class StartTests
{
	static GameCtrl G { get { return GameCtrl.GetInstance(); } }
	static MyCtrlPlayer P { get { return GameCtrl.GetInstance().m_pCtrlPlayer; } }
	static string GameState { get { return G.gameCtrlEntity.GetFSM().GetCurrentState().GetType().Name; } }
	static string PlayerState { get { return P.GetFSM().GetCurrentState().GetType().Name; } }
	/// <summary>
	/// Bullets loaded in the current gun.
	/// </summary>
	static int Clip { get { return GunLoader.GetGunRealtimeData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID).bulletsNum; } }
	static string Bullets { get { return UI_Manage.GetInstance().uiPlayingUICreator.labelBullets.text; } }
	static void Joystick(float x, float y) { UI_Manage.GetInstance().uiCommon.uiJoystick.myJoystick.SetInput(new Vector2(x, y)); }

	/// <summary>A start from a save with the tutorial played (it ends in GameCtrl.FinishedTutorial).</summary>
	static void IntoNormalPlay()
	{
		Boot.IntoGame();
		GameCtrl.FinishedTutorial();
		Engine.Quit();
		Boot.IntoGame(true);
		// Fails unless the tutorial counts as played after Engine.Quit and the restart.
		Assert.True(Boot.Until(() => GameState == "MissionState", 60), "no normal play");
	}

	[Fact]
	public void Start_GameStartLeadsToTutorialOrNormalPlay_JoystickMovesThePlayer()
	{
		// a new game: FirstLoading -> Loading -> NoviceVillage, GameStart -> the tutorial
		Boot.IntoGame();
		Assert.Equal("NoviceVillage", Application.loadedLevelName);
		Assert.True(Boot.Until(() => GameState == "TutorialState", 60), GameState);

		// HasPlayedTutorial saved: normal play with the HUD
		IntoNormalPlay();
		Assert.Equal("RunWithoutHorseState", PlayerState);
		Assert.True(UI_Manage.GetInstance().uiPlayingUICreator.IsShowing());
		Vector3 start = P.GetPosition();
		Joystick(0f, 1f);
		Engine.Step(30);
		Joystick(0f, 0f);
		Assert.True(P.GetPosition().z - start.z > 1f, "moved " + (P.GetPosition() - start));

		// a very weak phone starts in the Bar, with the tutorial counted as played
		int memory = SystemInfo.systemMemorySize;
		SystemInfo.systemMemorySize = 256;
		// Restored in finally so the low memory size cannot leak into other tests.
		try
		{
			Boot.IntoGame();
		}
		finally
		{
			SystemInfo.systemMemorySize = memory;
		}
		Assert.Equal("bar", Application.loadedLevelName);
		Assert.True(GameDataSave.HasPlayedTutorial);
		Assert.True(Boot.Until(() => GameState == "MissionState", 60), GameState);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void Player_ShootsReloadsRidesSprintsAndKnifes_FromTheHud()
	{
		IntoNormalPlay();
		int ammo = GameDataSave.PistolBullet; // the clip's 6 and the rest
		// The label reads clip/rest. With 30 bullets it shows "6/24", then "5/24" after a shot,
		// and "6/23" after the reload draws from the rest.
		Assert.Equal("6/" + (ammo - 6), Bullets);

		Boot.Click("HUD_Shoot"); // draws the gun
		Engine.Step(20);
		Boot.Click("HUD_Shoot");
		Assert.True(Boot.Until(() => Clip == 5, 60), "no shot");
		Assert.Equal("5/" + (ammo - 6), Bullets);
		Boot.Click("HUD_Reload");
		Assert.True(Boot.Until(() => Clip == 6, 90), "no reload");
		Assert.Equal("6/" + (ammo - 7), Bullets);

		Boot.Click("HUD_Horse");
		Assert.True(Boot.Until(() => G.GetIsOnHorse() && PlayerState == "RunWithHorseState", 300), PlayerState);
		SteerData horse = G.myHorse.m_dPlayerData.steering.m_dSteerData;
		Joystick(0f, 1f);
		Engine.Step(60);
		// The 0.01 allows for float rounding at the top speed.
		Assert.InRange(horse.m_dCurSpeed, 3f, horse.m_dMaxRunSpeed + 0.01f);
		Boot.Click("HUD_Sprint");
		Engine.Step(30); // Old Paint's acceleration, doubled in a sprint
		Assert.True(horse.m_dCurSpeed > horse.m_dMaxRunSpeed + 1f, "sprint " + horse.m_dCurSpeed);
		Joystick(0f, 0.55f); // between the walk's and the run's push: the sprint's top speed ends with the sprint
		Assert.True(Boot.Until(() => horse.m_dCurSpeed <= horse.m_dMaxRunSpeed + 0.01f, 300), "still " + horse.m_dCurSpeed);
		Joystick(0f, 0f);
		Boot.Click("HUD_Horse");
		Assert.True(Boot.Until(() => !G.GetIsOnHorse() && PlayerState == "RunWithoutHorseState", 300), PlayerState);

		// the last bullet: then the shoot button uses the knife
		GameDataSave.PistolBullet = 1;
		// Both the reserve and the clip are set, so one shot empties the gun.
		GunLoader.GetGunRealtimeData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID).bulletsNum = 1;
		Boot.Click("HUD_Shoot");
		Engine.Step(20);
		Boot.Click("HUD_Shoot");
		Assert.True(Boot.Until(() => Clip == 0, 60), "no shot");
		Assert.Equal("0/0", Bullets);
		Assert.Equal("Out of ammo! Buy bullets in the store", UI_Manage.GetInstance().uiPlayingUICreator.labelBuyBulletHints.text);
		Assert.True(Boot.Until(() => P.m_dMyCtrlPlayerData.currentShootWithoutHorseStates == MyCtrlPlayerStates.ShootWithoutHorseStates.GunOnHandsAimed, 60));
		Boot.Click("HUD_Shoot"); // no bullets: the gun goes back
		Assert.True(Boot.Until(() => PlayerState == "RunWithoutHorseState", 120), PlayerState);
		Boot.Click("HUD_Shoot");
		Assert.Equal("KnifeAttackState", PlayerState);
		Assert.True(Boot.Until(() => P.m_dMyCtrlPlayerData.currentKnifeAttackStates == MyCtrlPlayerStates.KnifeAttackStates.KnifeAfterHit, 60), "no swing");
		Assert.True(Boot.Until(() => PlayerState == "RunWithoutHorseState", 200), "knife kept");

		// ridden to the Bar's door: the horse stays out of the Bar and can't be called there
		Boot.Click("HUD_Horse");
		Assert.True(Boot.Until(() => G.GetIsOnHorse(), 300), PlayerState);
		// Left for the Bar while mounted: the horse must not follow.
		G.Quit(GameScenes.Bar, SceneState.ForFighting);
		Assert.True(Boot.Until(() => Application.loadedLevelName == "bar" && G != null && G.m_pCtrlPlayer != null), "no bar");
		Assert.False(G.GetIsOnHorse());
		Assert.False(G.myHorse.IsActive());
		Boot.Click("HUD_Horse");
		Engine.Step(30);
		Assert.Equal("RunWithoutHorseState", PlayerState);
		Assert.Equal("You can't ride a horse here.", UI_Manage.GetInstance().uiCommon.uiWordHints.labelWords.text);
		Assert.Empty(Boot.Errors);
	}

	/// <summary>MessageDispatcher finds the receiver through EntityManager by id; its StateMachine asks the
	/// current state first, then the global state; a message to an unknown id reaches nobody.</summary>
	[Fact]
	public void Messages_ReachTheEntityById_CurrentStateBeforeGlobal()
	{
		IntoNormalPlay();
		Assert.Same(P, EntityManager.GetInstance().GetEntityFromID(P.ID()));
		Assert.Same(G.gameCtrlEntity, EntityManager.GetInstance().GetEntityFromID(G.gameCtrlEntity.ID()));
		// Distinct ids, so each message below reaches only the player.
		Assert.NotEqual(P.ID(), G.gameCtrlEntity.ID());

		// RunWithoutHorseState leaves MyCtrl_KnifeAttack to the global state, which changes the state
		MessageDispatcher.Instance.DispatchMsg(-1, P.ID(), FSMMessageType.MyCtrl_KnifeAttack);
		Assert.Equal("KnifeAttackState", PlayerState);
		Assert.Equal("RunWithoutHorseState", P.GetFSM().GetPreState().GetType().Name);
		// KnifeAttackState takes it itself: no re-entry through the global state
		MessageDispatcher.Instance.DispatchMsg(-1, P.ID(), FSMMessageType.MyCtrl_KnifeAttack);
		Assert.Equal("RunWithoutHorseState", P.GetFSM().GetPreState().GetType().Name);
		// MyCtrl_ChangedWeapon is only the current state's
		MessageDispatcher.Instance.DispatchMsg(-1, P.ID(), FSMMessageType.MyCtrl_ChangedWeapon);
		Assert.Equal("RunWithoutHorseState", PlayerState);

		// No entity has this id; the player's state must stay as it is.
		MessageDispatcher.Instance.DispatchMsg(-1, 123456, FSMMessageType.MyCtrl_KnifeAttack);
		Assert.Equal("RunWithoutHorseState", PlayerState);
		Assert.Empty(Boot.Errors);
	}
}
