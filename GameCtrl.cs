/*
 * Runs the game scene. Start resets time scale and input, then the InitGame coroutine creates the
 * player, his horse, their controller and the mission entity in turn and places them. Only after
 * all that does it set hasInitGame, and from then on Update drives input, delayed messages, the
 * flow entity, both characters, missions and enemies every frame. The class also holds the scene's
 * state flags. It saves where the player stands on pause, on quit and when leaving for a fighting
 * scene, and it builds the quick draw opponent.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 游戏场景的总控制: 场景载入后生成游戏流程实体(GameCtrlEntity), 玩家(MyCtrlPlayer)和他的马,
/// 任务实体(MissionEntity), 初始化任务控制和小地图, 然后每帧驱动它们并发出GameStart.
/// 游戏场景里的GameCtrl物体带着这个组件.
/// </summary>
public partial class GameCtrl : MonoInstance<GameCtrl>
{
	#region 层和遮罩
	public static int DefaultLayer = 0;
	public static int PlayerLayer = 8;
	public static int EnemyLayer = 9;
	public static int AnimalLayer = 10;
	public static int MyHorseLayer = 11;
	public static int missionPlayerLayer = 12;
	//导航网格所有区域
	public static int NavMeshAllMask = -1;
	//敌人开枪能打到的层: 地面/建筑和玩家
	public static int EnemyGunMask = (1 << 0) | (1 << 8);
	//玩家开枪能打到的层: 地面/建筑, 敌人, 动物, 任务人物
	public static int PlayerGunMask = (1 << 0) | (1 << 9) | (1 << 10) | (1 << 12);
	#endregion

	#region 场景里连好的部件
	public CameraCtrl cameraCtrl;
	public MissionCtrl m_MissionCtrl;
	public EnemyFactory m_pEnemyFactory;
	public EnermyGC m_pEnermyGC;
	public CharacterGenerate m_pCharacterGenerate;
	//地形的四个角(小地图投影用)
	public Transform TerrainLeftTop;
	public Transform TerrainRightTop;
	public Transform TerrainLeftDown;
	public Transform TerrainRightDown;
	#endregion

	#region 运行时生成
	public GameCtrlEntity gameCtrlEntity;
	public MyCtrlPlayer m_pCtrlPlayer;
	public MissionEntity m_MissionEntity;
	public Player myPlayer;
	public Player myHorse;
	#endregion

	#region 状态标记
	/// <summary>
	/// This stays false until InitGame finishes. Update and the pause and quit saving all check it,
	/// and Quit sets it back to false.
	/// </summary>
	private bool hasInitGame = false;
	private bool isOnHorse = false;
	private bool canHitPlayer = true;
	private bool isHoldingGun = false;
	private bool isShooting = false;
	private bool isPlayerDead = false;
	private bool missionCanDrawPath = true;
	private bool roundTimeOver = false;
	//快速拔枪的对手
	private Player qdEnemyPlayer = null;
	/// <summary>
	/// generateEnemySuccess reports that a quick draw opponent is ready, and it is cleared whenever
	/// the opponent is destroyed. generatingEnemy blocks a second request while a model is still
	/// loading.
	/// </summary>
	private bool generateEnemySuccess = false;
	private bool generatingEnemy = false;
	#endregion

	//头部看向角色的最远距离
	public static float HeadLookMaxDistance = 15f;

	public static GameCtrl GetInstance()
	{
		return instance;
	}

	void Start()
	{
		Time.timeScale = 1f;
		InputPool.ClearAll();
		// Set-up runs as a coroutine because the player, horse and weapon models are each
		// generated over nested coroutines.
		StartCoroutine(InitGame());
	}

	IEnumerator InitGame()
	{
		// Parts not linked in the scene fall back to the shared instances. The camera instead
		// falls back to a newly created default one.
		if (m_MissionCtrl == null) m_MissionCtrl = MissionCtrl.GetInstance();
		if (m_pEnemyFactory == null) m_pEnemyFactory = EnemyFactory.Instance;
		if (m_pEnermyGC == null) m_pEnermyGC = EnermyGC.Instance;
		if (m_pCharacterGenerate == null) m_pCharacterGenerate = CharacterGenerate.GetInstance();
		if (cameraCtrl == null) cameraCtrl = CameraCtrl.CreateDefault();

		gameCtrlEntity = new GameCtrlEntity(this);

		// The player must exist before the horse, and both must exist before MyCtrlPlayer, which
		// takes them as arguments.
		yield return StartCoroutine(GenerateMyPlayer());
		yield return StartCoroutine(GenerateMyHorse());

		m_pCtrlPlayer = new MyCtrlPlayer(myPlayer, myHorse);

		//玩家出生位置
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		//存档的位置是别的场景里的, 不能在这个场景出生
		if (GameDataSave.CurrentSceneID != (int)GameSceneCtrl.GetCurrentScene())
		{
			GameDataSave.PlayerHasBurn = false;
		}
		// SceneInOutPosCtrl takes priority, and ModelInitPos is used only when it is absent. With
		// neither one, the player starts at the origin with no rotation.
		if (SceneInOutPosCtrl.GetInstance() != null)
		{
			SceneInOutPosCtrl.GetInstance().GetSceneInOutPlayerPos(ref pos, ref rot);
		}
		else if (ModelInitPos.GetInstance() != null)
		{
			pos = ModelInitPos.GetInstance().transform.position;
			rot = ModelInitPos.GetInstance().transform.rotation;
		}
		// The navmesh setting is off while the character is moved and is turned back on
		// afterwards; the horse uses the same order below.
		myPlayer.SetNavMesEnable(false);
		myPlayer.SetPosition(pos);
		myPlayer.SetRotation(rot.eulerAngles.y);
		myPlayer.SetNavMesEnable(true);
		//上次离开时在马上: 存的位置就是马的位置
		bool leftOnHorse = GameDataSave.PlayerIsOnHorse && GameDataSave.HasPlayedTutorial;
		myHorse.SetNavMesEnable(false);
		// When the player is not riding, the horse stands at an offset turned by the spawn
		// rotation. Facing +z, (1.5, 0, -1.5) puts it 1.5 units to the right and 1.5 units behind
		// the player.
		myHorse.SetPosition(leftOnHorse ? pos : pos + rot * new Vector3(1.5f, 0, -1.5f));
		myHorse.SetRotation(rot.eulerAngles.y);
		myHorse.SetNavMesEnable(true);

		// Horse speeds are applied here because myHorse and m_pCtrlPlayer both exist now, so the
		// run time limit is set as well.
		SetHorseParam(MyPlayerLoader.GetMyPlayerRealtimeData().horse_ID);

		string noHorseText = string.Empty;
		// Where riding is not allowed, the horse is hidden even if the save says the player left
		// while riding.
		if (!m_pCtrlPlayer.CanRideHorse(ref noHorseText))
		{
			myHorse.SetActive(false);//这里不能骑马: 马不在身边
		}
		//上次离开时在马上
		else if (leftOnHorse)
		{
			SetPlayerOnHorse();
		}

		cameraCtrl.SetFollowTarget(myPlayer.transform);

		m_MissionEntity = new MissionEntity(m_MissionCtrl);

		if (m_MissionCtrl != null)
		{
			m_MissionCtrl.InitMissionData();
			m_MissionCtrl.InitMissionNpc();
		}

		// The minimap is set up only when the scene has a MiniMapCtrl and a top-left terrain
		// corner assigned.
		if (MiniMapCtrl.Instance != null && TerrainLeftTop != null)
		{
			MiniMapCtrl.Instance.Init(TerrainLeftTop.position, TerrainRightTop.position, TerrainLeftDown.position, TerrainRightDown.position);
		}

		if (UI_Manage.GetInstance() != null && UI_Manage.GetInstance().uiCommon != null && UI_Manage.GetInstance().uiCommon.uiLoading != null)
		{
			UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Loading);
		}

		// This is set before GameStart is dispatched, so from now on Update drives every entity
		// and the save handlers are active.
		hasInitGame = true;

		// The message goes to the flow entity's own ID, so GameStart is handled by the
		// GameCtrlEntity state machine.
		MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameStart);

		//教学之后, 每天第一次进游戏弹出七日签到(教学中由TutorialState弹出)
		if (GameDataSave.HasPlayedTutorial && UI_SevenDaily_Creator.CanClaimToday())
		{
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SevenDaily_Show, null);
		}
	}

	/// <summary>
	/// 生成玩家的模型, 枪和刀.
	/// </summary>
	IEnumerator GenerateMyPlayer()
	{
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		// The player model is assembled from the saved head, body and pant IDs.
		string config = CharacterGenerate.GetCowBoyConfig(data.head_ID, data.body_ID, data.pant_ID);
		// Generation runs as a nested coroutine, and the finished model is fetched afterwards by
		// the same config string.
		yield return StartCoroutine(m_pCharacterGenerate.GenerateCommonCharacter(config));
		GameObject model = m_pCharacterGenerate.GetCommonCharacter(config, AnimalType.Null);
		model.name = "MyPlayer";

		// Components are added only when the model lacks them; either way the agent radius is then
		// set to 0.3, against 0.5 for the horse.
		if (model.GetComponent<AnimationCtrl>() == null) model.AddComponent<AnimationCtrl>();
		Player player = model.GetComponent<Player>();
		if (player == null) player = model.AddComponent<Player>();
		NavMeshAgent agent = model.GetComponent<NavMeshAgent>();
		if (agent == null) agent = model.AddComponent<NavMeshAgent>();
		agent.radius = 0.3f;

		player.InitPlayer(PlayerBaseType.Null);
		player.SetPlayerBones(model.transform, ModelBonesType.Cowboy);
		myPlayer = player;
		GameRegion.SetColliderRegion(ModelBonesType.Cowboy, player);
		AddMoveCollider(model, player);
		// Every child transform gets PlayerLayer, so a raycast with EnemyGunMask, which includes
		// bit 8, can hit any part of the body.
		foreach (Transform trs in model.GetComponentsInChildren<Transform>())
		{
			trs.gameObject.layer = PlayerLayer;
		}

		// The gun and the knife come after the body because mounting them goes through myPlayer,
		// which is set just above.
		yield return StartCoroutine(GenerateMyGun(data.gun_kind_ID));
		yield return StartCoroutine(GenerateMyKnife(data.knife_ID));
	}

	/// <summary>
	/// 走动碰撞盒: 进入入口、任务区域等触发区时由ColliderReceive接收.
	/// </summary>
	void AddMoveCollider(GameObject model, Player player)
	{
		player.MoveCollider = model.AddComponent<BoxCollider>();
		// A box 0.6 by 2 by 0.6, centred 1 unit up, spans from the feet at y 0 up to y 2.
		player.MoveCollider.center = new Vector3(0f, 1f, 0f);
		player.MoveCollider.size = new Vector3(0.6f, 2f, 0.6f);
		model.AddComponent<ColliderReceive>().player = player;
	}

	IEnumerator GenerateMyGun(int gunID)
	{
		GunOriData gunData = GunLoader.GetOwnedGunLevelData(gunID);
		// Without data for an owned gun, the coroutine ends and the gun objects the player already
		// has are left untouched.
		if (gunData == null)
		{
			yield break;
		}
		string gunConfig = MyString.GunName[gunData.gun_src_index];
		yield return StartCoroutine(m_pCharacterGenerate.GenerateGuns(gunConfig));
		GameObject gun = m_pCharacterGenerate.GetGunGO(gunConfig);
		gun.layer = PlayerLayer;
		SetPlayerGun(gun, (GunType)gunData.gun_type);
		myPlayer.UpdateBullets();
	}

	void SetPlayerGun(GameObject gun, GunType gunType)
	{
		// Old guns are destroyed and every slot is cleared first, so switching from a double gun
		// to a rifle leaves no stray left gun behind.
		if (myPlayer.gunR != null) Destroy(myPlayer.gunR);
		if (myPlayer.gunL != null) Destroy(myPlayer.gunL);
		if (myPlayer.gunM != null) Destroy(myPlayer.gunM);
		myPlayer.gunR = null;
		myPlayer.gunL = null;
		myPlayer.gunM = null;

		myPlayer.SetCurrentGunType(gunType);
		switch (gunType)
		{
			case GunType.DoubleGun:
				myPlayer.gunR = gun;
				// The left gun is a clone of the right one, so a DoubleGun owns two separate
				// objects.
				myPlayer.gunL = Instantiate(gun) as GameObject;
				break;
			case GunType.LongGunShotgun:
			// Both long gun types use the middle slot only.
			case GunType.LongGunRilfe:
				myPlayer.gunM = gun;
				break;
			default:
				myPlayer.gunR = gun;
				break;
		}
		myPlayer.MountGunToFoot();
	}

	IEnumerator GenerateMyKnife(int knifeID)
	{
		KnifeOriData knifeData = KnifeLoader.GetKnifeOriData(knifeID);
		if (knifeData == null)
		{
			yield break;
		}
		string knifeConfig = MyString.KnifeName[knifeData.knife_src_index];
		yield return StartCoroutine(m_pCharacterGenerate.GenerateKnifes(knifeConfig));
		GameObject knife = m_pCharacterGenerate.GetKnifeGO(knifeConfig);
		knife.layer = PlayerLayer;
		// The previous knife is destroyed before the new one is stored, so only one knife object
		// stays attached.
		if (myPlayer.knife != null) Destroy(myPlayer.knife);
		myPlayer.knife = knife;
		myPlayer.MountKnifeToRightHand();
		myPlayer.DisableKnife();
	}

	/// <summary>
	/// 生成玩家自己的马.
	/// </summary>
	IEnumerator GenerateMyHorse()
	{
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		HorseOriData horseData = HorseLoader.GetHorseOriDataID(data.horse_ID);
		string config = CharacterGenerate.GetHorseConfig(horseData.src_index);
		// GenerateHorse takes no config; the model is fetched afterwards by the config built from
		// src_index.
		yield return StartCoroutine(m_pCharacterGenerate.GenerateHorse());
		GameObject model = m_pCharacterGenerate.GetHorseGO(config);
		model.name = "MyHorse";

		if (model.GetComponent<AnimationCtrl>() == null) model.AddComponent<AnimationCtrl>();
		Player horse = model.GetComponent<Player>();
		if (horse == null) horse = model.AddComponent<Player>();
		NavMeshAgent agent = model.GetComponent<NavMeshAgent>();
		if (agent == null) agent = model.AddComponent<NavMeshAgent>();
		agent.radius = 0.5f;

		horse.InitPlayer(PlayerBaseType.Horse);
		// Unlike the player, the horse has its model type written into the base data and its
		// animation set up here explicitly.
		horse.m_player.m_dPlayerBaseData.m_dProperty.modelType = ModelBonesType.Horse;
		horse.SetPlayerBones(model.transform, ModelBonesType.Horse);
		horse.animationCtrl.InitAnmation(horse, model, ModelBonesType.Horse, AnimalType.Null);
		GameRegion.SetColliderRegion(ModelBonesType.Horse, horse);
		AddMoveCollider(model, horse);
		horse.MoveCollider.enabled = false;//马上没人时不碰入口(骑上时AttachToHorse打开)
		foreach (Transform trs in model.GetComponentsInChildren<Transform>())
		{
			// MyHorseLayer, layer 11, is in neither gun mask above, so raycasts using those masks
			// pass through the horse.
			trs.gameObject.layer = MyHorseLayer;
		}
		m_pCharacterGenerate.ChangeHorseMaterial(horse.Root.gameObject, config, null);
		myHorse = horse;
	}

	void Update()
	{
		if (!hasInitGame)
		{
			return;
		}

		GameCtrlData.updateTime = Time.deltaTime;
		// LogicTime adds up scaled delta time, so it stops advancing while timeScale is 0.
		GameCtrlData.LogicTime += Time.deltaTime;

		// Input is gathered and delayed messages are delivered before any entity updates, so the
		// states see this frame's input and messages.
		InputPool.MyUpdate(this);

		MessageDispatcher.Instance.DispatchDelayedMessages();

		gameCtrlEntity.MyUpdate();
		myPlayer.MyUpdate();
		myHorse.MyUpdate();
		m_MissionEntity.MyUpdate();
		// The enemy factory is optional; the other entities are always created by InitGame before
		// hasInitGame is set.
		if (m_pEnemyFactory != null)
		{
			m_pEnemyFactory.MyUpdate();
		}
	}

	void OnApplicationPause(bool pause)
	{
		// Only the pausing side of the event saves, and only after set-up, because myPlayer and
		// myHorse may not exist before then.
		if (pause && hasInitGame)
		{
			SavePlayerPlace();
		}
	}

	void OnApplicationQuit()
	{
		if (hasInitGame)
		{
			SavePlayerPlace();
		}
	}

	/// <summary>
	/// 记下玩家现在的位置, 下次从这里出生.
	/// </summary>
	public void SavePlayerPlace()
	{
		// Only fighting scenes record a place; in any other scene the call does nothing.
		if (!GameSceneCtrl.IsFightingScene(GameSceneCtrl.GetCurrentScene()))
		{
			return;
		}
		// While riding, the horse's position and rotation are saved, and InitGame places both
		// player and horse at that spot when leftOnHorse is true.
		Player p = isOnHorse ? myHorse : myPlayer;
		GameDataSave.SaveCurrentSceneID((int)GameSceneCtrl.GetCurrentScene());
		GameDataSave.SaveCurrentPlayerPosition(p.GetPosition());
		GameDataSave.SaveCurrentPlayerRotation(p.GetRotation().eulerAngles);
		GameDataSave.PlayerHasBurn = true;
		GameDataSave.SavePlayerHasBurn(true);
		GameDataSave.PlayerIsOnHorse = isOnHorse;
		GameDataSave.SavePlayerIsOnHorse(isOnHorse);
	}

	#region 静态
	/// <summary>
	/// 教学结束: 记下并保存.
	/// </summary>
	public static void FinishedTutorial()
	{
		GameDataSave.HasPlayedTutorial = true;
		GameDataSave.SaveHasPlayedTutorial(true);
	}

	public static void SetTimeScale(float scale)
	{
		Time.timeScale = scale;
	}
	#endregion

	/// <summary>
	/// 离开当前场景去另一个场景.
	/// </summary>
	public void Quit(GameScenes scene, SceneState state)
	{
		Time.timeScale = 1f;
		InputPool.ClearAll();
		if (state == SceneState.ForFighting)
		{
			SavePlayerPlace();
		}
		// hasInitGame goes false before loading, so Update and the pause and quit handlers stop
		// touching this scene's objects.
		hasInitGame = false;
		GameDataSave.SaveDatas();
		GameSceneCtrl.LoadingScene(scene, state);
	}

	#region 标记
	public bool GetIsOnHorse() { return isOnHorse; }
	public void SetIsOnHorse(bool onHorse)
	{
		isOnHorse = onHorse;
		// This changes GameDataSave only in memory; SavePlayerPlace is what passes the flag to
		// SavePlayerIsOnHorse.
		GameDataSave.PlayerIsOnHorse = onHorse;
	}
	public bool GetCanHitPlayer() { return canHitPlayer; }
	public void SetCanHitPlayer(bool canHit) { canHitPlayer = canHit; }
	public void SetIsHoldingGun(bool holding) { isHoldingGun = holding; }
	public void SetIsShooting(bool shooting) { isShooting = shooting; }
	public bool GetIsPlayerDead() { return isPlayerDead; }
	public void SetIsPlayerDead(bool dead) { isPlayerDead = dead; }
	public bool GetMissionCanDrawPath() { return missionCanDrawPath; }
	public void SetMissionCanDrawPath(bool canDraw) { missionCanDrawPath = canDraw; }
	public bool GetRoundTimeOver() { return roundTimeOver; }
	public void SetRoundTimeOver(bool over) { roundTimeOver = over; }
	#endregion

	/// <summary>
	/// 把玩家直接放到马上(不播上马动作).
	/// </summary>
	public void SetPlayerOnHorse()
	{
		// The controller moves the player onto the horse first, then the flag is set, which also
		// marks the save data.
		m_pCtrlPlayer.SetPlayerOnHorse();
		SetIsOnHorse(true);
	}

	/// <summary>
	/// 按马的数据设定马的速度.
	/// </summary>
	public void SetHorseParam(int horseID)
	{
		HorseOriData horseData = HorseLoader.GetHorseOriDataID(horseID);
		if (horseData == null || myHorse == null)
		{
			return;
		}
		// All speeds come from max_run_speed. A value of 20 gives a sprint speed of 20 and a run
		// speed of 14, while walking is fixed at 4 and deceleration at 8.
		MaxSpeedSprint maxSpeed = myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed;
		maxSpeed.CanSprint = true;
		maxSpeed.MaxSprintSpeed = (float)horseData.max_run_speed;
		maxSpeed.MaxRunSpeed = (float)horseData.max_run_speed * 0.7f;
		maxSpeed.MaxWalkSpeed = 4f;
		maxSpeed.NormalAcc = horseData.sprintAcc;
		maxSpeed.Dec = 8f;
		myHorse.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(maxSpeed);
		// During InitGame this runs after m_pCtrlPlayer is built, so the horse's run time limit is
		// applied too.
		if (m_pCtrlPlayer != null)
		{
			m_pCtrlPlayer.m_dMyCtrlPlayerData.m_tHorseTimeCtrl.SetMaxRunTime((float)horseData.max_run_time);
		}
	}

	/// <summary>
	/// 装备的枪或刀换了: 换模型并通知玩家.
	/// </summary>
	public void ChangedWeapon(int weaponID, bool isGun)
	{
		//拿枪还是拿刀
		MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun = isGun;
		if (isGun)
		{
			// Generation is started, not awaited, so the ChangedWeapon message below can reach the
			// controller before the new model is mounted.
			StartCoroutine(GenerateMyGun(weaponID));
		}
		else
		{
			StartCoroutine(GenerateMyKnife(weaponID));
		}
		if (m_pCtrlPlayer != null)
		{
			MessageDispatcher.Instance.DispatchMsg(-1, m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_ChangedWeapon);
		}
	}

	/// <summary>
	/// 换弹按钮.
	/// </summary>
	public void ReloadBullets()
	{
		if (m_pCtrlPlayer != null)
		{
			MessageDispatcher.Instance.DispatchMsg(-1, m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_ReloadBullets);
		}
	}

	/// <summary>
	/// 玩家头部看的目标: 最近的活动的角色.
	/// </summary>
	public Player GetHeadLookTarget(Player player)
	{
		if (m_pEnemyFactory == null)
		{
			return null;
		}
		Player target = null;
		// The search starts at the squared limit, 15 × 15 = 225, so only characters closer than 15
		// units qualify, and the nearest one wins.
		float minDis = HeadLookMaxDistance * HeadLookMaxDistance;
		foreach (PlayerBase pb in m_pEnemyFactory.GetActivePlayer())
		{
			// The player doing the looking, the player's own horse and inactive characters are all
			// skipped.
			if (pb == null || pb.m_dPlayer == null || pb.m_dPlayer == player || pb.m_dPlayer == myHorse || !pb.m_dPlayer.IsActive())
			{
				continue;
			}
			float dis = (pb.m_dPlayer.GetPosition() - player.GetPosition()).sqrMagnitude;
			if (dis < minDis)
			{
				minDis = dis;
				target = pb.m_dPlayer;
			}
		}
		return target;
	}

	#region 快速拔枪的对手
	/// <summary>
	/// 生成这一轮快速拔枪的对手牛仔.
	/// </summary>
	public void GenerateDrawEnemy(int round)
	{
		// A call made while a model is still loading is ignored; otherwise the old opponent is
		// removed before the new one is built.
		if (generatingEnemy)
		{
			return;
		}
		DestroyQdEnemyPlayer();
		StartCoroutine(GenerateDrawEnemyModel(round));
	}

	IEnumerator GenerateDrawEnemyModel(int round)
	{
		generatingEnemy = true;
		generateEnemySuccess = false;

		//每轮换一个牛仔
		AnimalType[] cowboys = { AnimalType.Cowboy1, AnimalType.Cowboy2, AnimalType.Cowboy3, AnimalType.Cowboy4, AnimalType.Cowboy5 };
		// Round 1 gives Cowboy1 and round 3 gives Cowboy3. Rounds below 1 clamp to Cowboy1, and
		// rounds above 5 keep using Cowboy5.
		AnimalType animalType = cowboys[Mathf.Clamp(round - 1, 0, cowboys.Length - 1)];
		string config = CharacterGenerate.GetCommonCharacterConfig(animalType);
		yield return StartCoroutine(m_pCharacterGenerate.GenerateCommonCharacter(config));
		GameObject model = m_pCharacterGenerate.GetCommonCharacter(config, animalType);
		model.name = "QuickDrawEnemy";

		if (model.GetComponent<AnimationCtrl>() == null) model.AddComponent<AnimationCtrl>();
		Player player = model.GetComponent<Player>();
		if (player == null) player = model.AddComponent<Player>();
		if (model.GetComponent<NavMeshAgent>() == null) model.AddComponent<NavMeshAgent>();

		// This needs a QuickDrawPosCtrl in the scene for the opponent's start point and facing.
		Transform start = QuickDrawPosCtrl.GetInstance().EnemyStartPos;
		model.transform.position = start.position;
		model.transform.rotation = start.rotation;

		player.InitPlayer(PlayerBaseType.Cowboy);
		player.m_player.m_dPlayerBaseData.m_dProperty.modelType = ModelBonesType.Cowboy;
		player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
		player.SetPlayerBones(model.transform, ModelBonesType.Cowboy);
		player.animationCtrl.InitAnmation(player, model, ModelBonesType.Cowboy, animalType);
		GameRegion.SetColliderRegion(ModelBonesType.Cowboy, player);
		foreach (Transform trs in model.GetComponentsInChildren<Transform>())
		{
			trs.gameObject.layer = EnemyLayer;
		}

		//对手的枪
		GunOriData gunData = GunLoader.GetGunOriData(0);
		if (gunData != null)
		{
			string gunConfig = MyString.GunName[gunData.gun_src_index];
			yield return StartCoroutine(m_pCharacterGenerate.GenerateGuns(gunConfig));
			GameObject gun = m_pCharacterGenerate.GetGunGO(gunConfig);
			gun.layer = EnemyLayer;
			player.SetCurrentGunType(GunType.RightGun);
			player.gunR = gun;
			player.MountGunToFoot();
		}

		qdEnemyPlayer = player;
		// The opponent is registered with the enemy factory before the begin message is sent to
		// its own entity ID.
		m_pEnemyFactory.RegisterPlayerBase(player.m_player);
		MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.GameQuickDrawBegin);

		// Both flags change only at the very end. Until then GetGenerateEnemySuccess reports false
		// and new GenerateDrawEnemy calls are ignored.
		generatingEnemy = false;
		generateEnemySuccess = true;
	}

	public bool GetGenerateEnemySuccess()
	{
		return generateEnemySuccess;
	}

	public Player GetQdEnemyPlayer()
	{
		return qdEnemyPlayer;
	}

	public void DestroyQdEnemyPlayer()
	{
		if (qdEnemyPlayer != null)
		{
			// Removal mirrors registration: the factory and the entity manager both drop the
			// entity before its object is destroyed.
			m_pEnemyFactory.DeletePlayerBase(qdEnemyPlayer.m_player);
			EntityManager.GetInstance().RemoveEntity(qdEnemyPlayer.m_player);
			Destroy(qdEnemyPlayer.gameObject);
			qdEnemyPlayer = null;
		}
		// The success flag is reset even when there was no opponent to remove.
		generateEnemySuccess = false;
	}
	#endregion
}
