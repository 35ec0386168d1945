/*
 * Puts the player's rider model and horse under one controller. The constructor builds its state
 * machine, and MyUpdate ticks that machine together with the horse sprint timer. Position, heading
 * and teleports go to the horse while GameCtrl reports the player mounted, and to the rider
 * otherwise. Blood lives both in MyPlayerLoader's realtime data and in the base property, and each
 * change writes both. Hits and death are reported as FSMMessageType messages through
 * MessageDispatcher, while mounting and dismounting are step machines called repeatedly until they
 * return true. Most mini-game Init methods save the player's place through SavePlace, and their
 * Recover counterparts restore it.
 */
using UnityEngine;

/// <summary>
/// 玩家操控的角色: 持有玩家的模型(ctrlPlayer)和他的马(myHorse), 玩家的状态机(MyCtrlPlayerStates)和数据.
/// </summary>
public partial class MyCtrlPlayer : PlayerBase
{
	/// <summary>
	/// Category of the target that UpdateAimTarget picks, decided from the target's base type.
	/// Enemy covers every base type not mapped to Animal or Npc.
	/// </summary>
	public enum AimTargetState
	{
		Nobody,
		Enemy,
		Animal,
		Npc
	}

	#region Members
	/// <summary>
	/// The rider's model. While mounted it is parented under myHorse, and position queries go to
	/// the horse instead.
	/// </summary>
	public Player ctrlPlayer;
	/// <summary>
	/// The horse this player rides. ChangeMyHorse replaces it and also updates GameCtrl.myHorse, so
	/// both refer to the same horse.
	/// </summary>
	public Player myHorse;
	public MyCtrlPlayerData m_dMyCtrlPlayerData;

	//瞄准的目标(敌人的上身), 摄像机看的目标
	public Transform AimTargetPlayer;
	public Transform AimTargetForCamera;

	//玩家开枪能打多远
	public static float GunShootRange = 60f;
	//自动瞄准的范围(距离, 与摄像机方向的夹角)
	public static float AimRange = 35f;
	/// <summary>
	/// Used with AimRange by UpdateAimTarget: a target qualifies only within 35 units horizontally
	/// and within 40 degrees of the camera's flattened forward direction.
	/// </summary>
	public static float AimAngle = 40f;
	//刀的范围
	public static float KnifeRange = 2.2f;
	//离马多近可以直接上马
	public static float GetOnHorseDirectRange = 4f;

	/// <summary>
	/// Mount animation chosen in GetOnHorse's init steps. PlayingGetOnHorse later polls the same
	/// value for completion, so it must not change mid-mount.
	/// </summary>
	private AnimationType getOnHorseAni = AnimationType.horseTakeOn_left;
	private AnimationType getOffHorseAni = AnimationType.horseTakeOff_left;
	#endregion

	#region Methods
	/// <summary>
	/// Links the model back to this controller and copies max and current blood from the saved
	/// realtime data. It then starts the Cowboy idle and builds the state machine, setting the
	/// global state before entering InitialState.
	/// </summary>
	public MyCtrlPlayer(Player player, Player horse) : base(PlayerBaseType.Null, player)
	{
		ctrlPlayer = player;
		myHorse = horse;
		player.m_player = this;
		m_dPlayerBaseData.m_dProperty.modelType = ModelBonesType.Cowboy;

		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		m_dPlayerBaseData.m_dProperty.m_dMaxBlood = data.max_blood;
		m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = data.current_blood;

		player.animationCtrl.InitAnmation(player, player.gameObject, ModelBonesType.Cowboy, AnimalType.Null);
		player.animationCtrl.PlayAnimation(1f, AnimationType.Idle_01, true);

		m_dMyCtrlPlayerData = new MyCtrlPlayerData();
		m_dMyCtrlPlayerData.m_pStateMachine = new StateMachine<MyCtrlPlayer>(this);
		m_dMyCtrlPlayerData.m_pStateMachine.SetGlobalState(MyCtrlPlayerStates.GlobalPlayerState.Instance);
		m_dMyCtrlPlayerData.m_pStateMachine.InitState(MyCtrlPlayerStates.InitialState.Instance);
	}

	public override void MyUpdate()
	{
		if (m_dMyCtrlPlayerData.m_pStateMachine != null)
		{
			m_dMyCtrlPlayerData.m_pStateMachine.Update();
		}
		// Sprint counts only while the sprint button is held and the player is mounted. Once it
		// stops, the horse timer begins its wait before recovering.
		bool sprinting = InputPool.buttonHorseSprint && GameCtrl.GetInstance().GetIsOnHorse();
		m_dMyCtrlPlayerData.m_tHorseTimeCtrl.MyUpdate(sprinting, GameCtrlData.updateTime);
	}

	public override bool HandleMessage(Telegram msg)
	{
		return m_dMyCtrlPlayerData.m_pStateMachine.HandleMessage(msg);
	}

	public StateMachine<MyCtrlPlayer> GetFSM()
	{
		return m_dMyCtrlPlayerData.m_pStateMachine;
	}

	public override void RecoverPreviousState()
	{
		m_dMyCtrlPlayerData.m_pStateMachine.RevertToPreviousState();
	}

	/// <summary>
	/// Null-checks GameCtrl, so position queries still answer from the rider while no GameCtrl
	/// instance exists.
	/// </summary>
	private bool IsOnHorse()
	{
		return GameCtrl.GetInstance() != null && GameCtrl.GetInstance().GetIsOnHorse();
	}

	public Vector3 GetPosition()
	{
		return IsOnHorse() ? myHorse.GetPosition() : ctrlPlayer.GetPosition();
	}

	public Vector3 GetHeading()
	{
		return IsOnHorse() ? myHorse.Heading() : ctrlPlayer.Heading();
	}

	/// <summary>
	/// Moves whichever body is currently controlled (the horse when mounted), with navigation
	/// turned off for the duration of the move.
	/// </summary>
	public void SetPosition(Vector3 pos)
	{
		Player p = IsOnHorse() ? myHorse : ctrlPlayer;
		p.SetNavMesEnable(false);
		p.SetPosition(pos);
		p.SetNavMesEnable(true);
	}

	public void SetRotation(Quaternion rot)
	{
		Player p = IsOnHorse() ? myHorse : ctrlPlayer;
		// Only the yaw of rot is kept; pitch and roll are dropped.
		p.SetRotation(rot.eulerAngles.y);
	}
	#endregion

	#region 血量
	/// <summary>
	/// 玩家受伤. 血没有了就发MyCtrl_ReadyToDie.
	/// </summary>
	public void SubPlayerBlood(float blood, Vector3 fromPos)
	{
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		// No damage is taken while GameCtrl forbids hits or the player is already dead.
		if (!gameCtrl.GetCanHitPlayer() || gameCtrl.GetIsPlayerDead())
		{
			return;
		}

		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		if (data.current_blood <= 0)
		{
			return;
		}

		// Defense is a fraction. Damage 20 with Defense 0.25 gives 15, and Defense at or above 1
		// gives 0, yet the next line still takes at least 1 blood per hit.
		float damage = blood * Mathf.Max(0f, 1f - m_dMyCtrlPlayerData.m_dPropertyAdd.Defense);
		int sub = Mathf.Max(1, Mathf.RoundToInt(damage));
		// Blood is clamped at 0 and then mirrored into the base property, so both copies agree.
		data.current_blood = Mathf.Max(0, data.current_blood - sub);
		MissionCtrl.SpecialPlayerHurt();
		m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = data.current_blood;

		if (UI_Manage.GetInstance() != null && UI_Manage.GetInstance().uiPlayingUICreator != null)
		{
			UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
		}

		// The death flag is set before MyCtrl_ReadyToDie is dispatched. Hits arriving before the
		// state machine reacts are therefore ignored by the check at the top.
		if (data.current_blood <= 0)
		{
			gameCtrl.SetIsPlayerDead(true);
			MessageDispatcher.Instance.DispatchMsg(ID(), ID(), FSMMessageType.MyCtrl_ReadyToDie);
		}
	}

	/// <summary>
	/// Clears animation layer 1 before die01 starts. A mounted horse switches to its riding idle.
	/// </summary>
	public void PlayReadyToDie_Player()
	{
		ctrlPlayer.animationCtrl.StopAnimationLayer1();
		ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.die01, true);
		if (IsOnHorse())
		{
			myHorse.animationCtrl.PlayAnimation(1f, AnimationType.horseRideIdle01_horse, true);
		}
	}

	/// <summary>
	/// Polled while dying; time is forwarded unchanged to IsAnimationFinish for die01.
	/// </summary>
	public bool IsPlayReadyToDieFinish_Player(float time)
	{
		return ctrlPlayer.animationCtrl.IsAnimationFinish(AnimationType.die01, time);
	}

	/// <summary>
	/// 复活: 血满, 起身.
	/// </summary>
	public void PlayRecoverAni_Player()
	{
		// Restores both blood copies and clears the dead flag before the wake-up animation. It
		// also re-enables all of the rider's colliders and refreshes the blood hints.
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		data.current_blood = data.max_blood;
		m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = data.current_blood;
		GameCtrl.GetInstance().SetIsPlayerDead(false);
		ctrlPlayer.EnableAllCollider();
		ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.wakeUp, true);
		if (UI_Manage.GetInstance() != null && UI_Manage.GetInstance().uiPlayingUICreator != null)
		{
			UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
		}
	}
	#endregion

	#region 射击
	/// <summary>
	/// 两枪之间的时间: 手上这种枪(玩家拥有的等级)的射击间隔.
	/// </summary>
	public float GetShootWaitTime()
	{
		// Both this and GetGunDamage look up the currently held gun kind on every call, so a
		// change to gun_kind_ID applies from the next shot.
		return GunLoader.GetOwnedGunLevelData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID).shoot_interval;
	}

	/// <summary>
	/// 一枪的伤害: 手上这种枪(玩家拥有的等级)的攻击力.
	/// </summary>
	public float GetGunDamage()
	{
		return GunLoader.GetOwnedGunLevelData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID).attack;
	}

	/// <summary>
	/// Aims at the upper arm, or at the root transform when the target has no such bone. The follow
	/// marker is shown only when showUI is true and a target exists, and is hidden otherwise. The
	/// UI calls are skipped when the UI manager or its playing UI is missing.
	/// </summary>
	public void SetAimState(AimTargetState state, Player target, bool showUI)
	{
		AimTargetPlayer = target != null ? (target.UpperArm != null ? target.UpperArm : target.transform) : null;
		if (UI_Manage.GetInstance() != null && UI_Manage.GetInstance().uiPlayingUICreator != null)
		{
			if (showUI && AimTargetPlayer != null)
			{
				UI_Manage.GetInstance().uiPlayingUICreator.SetAimFollowTarget(AimTargetPlayer);
				UI_Manage.GetInstance().uiPlayingUICreator.ShowAimFollowTagetUI();
			}
			else
			{
				UI_Manage.GetInstance().uiPlayingUICreator.HideAimFollowTagetUI();
			}
		}
	}

	/// <summary>
	/// 找摄像机前方最近的活的目标, 作为瞄准目标.
	/// </summary>
	public void UpdateAimTarget()
	{
		// Throttled: the search runs only when the timer has run out, then restarts it for
		// ParamData.AimTargetUpdateTime, so the chosen target can lag that long behind the view.
		if (!m_dMyCtrlPlayerData.m_tTimeUpdateAimTarget.IsTimeEnd())
		{
			return;
		}
		m_dMyCtrlPlayerData.m_tTimeUpdateAimTarget.ResetPeriodTime(ParamData.AimTargetUpdateTime);

		Player best = FindTarget(AimRange, AimAngle, GameCtrl.GetInstance().cameraCtrl.transform.forward);
		if (best == null)
		{
			SetAimState(AimTargetState.Nobody, null, false);
			return;
		}
		// Enemy is the default for every base type not listed below.
		AimTargetState state = AimTargetState.Enemy;
		switch (best.m_player.m_dPlayerBaseData.m_dProperty.baseType)
		{
			case PlayerBaseType.Animal:
				state = AimTargetState.Animal;
				break;
			case PlayerBaseType.NonPermanentNpc:
			case PlayerBaseType.MissionPerson:
				state = AimTargetState.Npc;
				break;
		}
		SetAimState(state, best, true);
	}

	/// <summary>
	/// 在range内, 与dir夹角angle内, 最近的活着的角色.
	/// </summary>
	private Player FindTarget(float range, float angle, Vector3 dir)
	{
		// Distances are compared squared on the horizontal plane; range 35 gives a limit of 1225.
		// Each closer candidate lowers the limit, so the loop ends with the nearest live target
		// inside the cone, or null.
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		if (gameCtrl.m_pEnemyFactory == null)
		{
			return null;
		}
		dir.y = 0;
		Vector3 myPos = GetPosition();
		Player best = null;
		float bestDis = range * range;
		foreach (PlayerBase pb in gameCtrl.m_pEnemyFactory.GetActivePlayer())
		{
			// Skips this controller, its own horse and inactive models, and next anything with no
			// blood left.
			if (pb == null || pb == this || pb.m_dPlayer == null || pb.m_dPlayer == myHorse || !pb.m_dPlayer.IsActive())
			{
				continue;
			}
			if (pb.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood <= 0)
			{
				continue;
			}
			Vector3 to = pb.m_dPlayer.GetPosition() - myPos;
			to.y = 0;
			float dis = to.sqrMagnitude;
			if (dis > bestDis)
			{
				continue;
			}
			// The angle test is skipped when the target stands almost on the player or dir is
			// vertical, since a near-zero vector has no usable angle. Such a target passes on
			// distance alone.
			if (to.sqrMagnitude > 0.0001f && dir.sqrMagnitude > 0.0001f && Vector3.Angle(dir, to) > angle)
			{
				continue;
			}
			bestDis = dis;
			best = pb.m_dPlayer;
		}
		return best;
	}

	/// <summary>
	/// 玩家开了一枪: 打瞄准的目标(没有就沿摄像机方向射), 打中的角色掉血, 发BeHit或Die.
	/// </summary>
	public void MyGunShootHit(Vector3 startPos, bool isSecondShoot)
	{
		// The sound and both mission notifications happen before the ray is cast, so they fire on
		// a miss too.
		PlayGunShootEffect(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID, !isSecondShoot);
		MissionCtrl.GetInstance().PlayerAttackedNpc(GetPosition());
		MissionCtrl.SpecialShot();

		// The ray starts at the upper arm, or 1.4 units above the feet when the model has no such
		// bone.
		Vector3 from = ctrlPlayer.UpperArm != null ? ctrlPlayer.UpperArm.position : ctrlPlayer.GetPosition() + Vector3.up * 1.4f;
		Vector3 dir;
		if (AimTargetPlayer != null)
		{
			//准心跟着上半身; 摄像机往上(下)转了, 瞄的点就随视线在目标处往上(下)移(能打到头)
			CameraCtrl cam = GameCtrl.GetInstance().cameraCtrl;
			Vector3 aim = AimTargetPlayer.position;
			// Raises the aim point by distance times tan of the camera's upward turn in degrees.
			// At 10 units away with 5 degrees up that is about 0.87 higher, so tilting the view
			// can move a body shot onto the head; a negative turn lowers it.
			aim.y += Vector3.Distance(cam.transform.position, aim) * Mathf.Tan(cam.cameraTBOrbit.TurnedUp() * Mathf.Deg2Rad);
			dir = aim - from;
		}
		else
		{
			dir = GameCtrl.GetInstance().cameraCtrl.transform.forward;
		}

		RaycastHit hitInfo = new RaycastHit();
		Vector3 hitPos = from + dir.normalized * GunShootRange;
		if (Physics.Raycast(from, dir, out hitInfo, GunShootRange, GameCtrl.PlayerGunMask))
		{
			hitPos = hitInfo.point;
			ColliderBody body = hitInfo.collider.GetComponent<ColliderBody>();
			if (body != null && body.player != null && body.player.m_player != null)
			{
				float damage = GetGunDamage();
				if (body.part == ColliderBodyParts.Head)
				{
					// A head hit doubles the damage and then applies HeadshotUp: attack 40 with
					// HeadshotUp 0.5 gives 40 * 2 * 1.5 = 120, before HitPlayerBase adds its human
					// or nonhuman bonus.
					damage *= 2f * (1f + m_dMyCtrlPlayerData.m_dPropertyAdd.HeadshotUp);
				}
				HitPlayerBase(body.player.m_player, damage, body.part);
			}
			else if (hitInfo.collider.GetComponent<ColliderCollectable>() != null)
			{
				// A collider with no character body can still be a collectable, which is told it
				// was shot.
				hitInfo.collider.GetComponent<ColliderCollectable>().BeShot();
			}
		}

	}

	/// <summary>
	/// 打中一个角色: 掉血, 活着发BeHit, 死了发Die.
	/// </summary>
	public void HitPlayerBase(PlayerBase target, float damage, ColliderBodyParts part, bool byKnife = false)
	{
		PlayerProperty property = target.m_dPlayerBaseData.m_dProperty;
		// Targets already at zero blood are ignored, so hitting a corpse sends no second Die.
		if (property.m_dCurrentBlood <= 0)
		{
			return;
		}
		// Read before the blood changes, and passed to MissionCtrl.SpecialHit as whether the hit
		// started from full blood.
		bool fromFullBlood = property.m_dCurrentBlood >= property.m_dMaxBlood;
		switch (property.baseType)
		{
			case PlayerBaseType.Animal:
			case PlayerBaseType.Zombies:
			case PlayerBaseType.Ogre:
				// Animal, Zombies and Ogre take the NonhumanUp bonus and every other base type
				// takes HumanUp. Either is applied on top of any headshot or knife multiplier from
				// the caller.
				damage *= 1f + m_dMyCtrlPlayerData.m_dPropertyAdd.NonhumanUp;
				break;
			default:
				damage *= 1f + m_dMyCtrlPlayerData.m_dPropertyAdd.HumanUp;
				break;
		}
		property.m_dCurrentBlood = Mathf.Max(0f, property.m_dCurrentBlood - damage);
		MissionCtrl.SpecialHit(target, part == ColliderBodyParts.Head, byKnife, fromFullBlood, property.m_dCurrentBlood <= 0);

		// The overhead blood bar is updated only when the target has a Neck bone to anchor it.
		if (UI_Manage.GetInstance() != null && UI_Manage.GetInstance().uiPlayingUIBloods != null && target.m_dPlayer.Neck != null)
		{
			UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(target.m_dPlayer.Neck, property.m_dCurrentBlood, property.m_dMaxBlood);
		}

		// Die goes out on the hit that empties the blood; BeHit, carrying the body part, goes out
		// otherwise.
		if (property.m_dCurrentBlood <= 0)
		{
			MessageDispatcher.Instance.DispatchMsg(ID(), target.ID(), FSMMessageType.Die);
		}
		else
		{
			MessageDispatcher.Instance.DispatchMsg(ID(), target.ID(), FSMMessageType.BeHit, part);
		}
	}

	/// <summary>
	/// 刀砍: 打身前最近的角色.
	/// </summary>
	public bool KnifeHit()
	{
		// Reuses FindTarget with the short knife range and a 70 degree cone around the rider's
		// heading instead of the camera's.
		Player target = FindTarget(KnifeRange, 70f, ctrlPlayer.Heading());
		if (target == null)
		{
			return false;
		}
		// 30 is used when no knife data exists for the equipped knifeID. KnifeUp then scales
		// either value; for example 30 with KnifeUp 0.2 gives 36.
		float damage = 30f;
		KnifeOriData knifeData = KnifeLoader.GetKnifeOriData(ctrlPlayer.m_dPlayerData.knifeID);
		if (knifeData != null)
		{
			damage = (float)knifeData.knife_atk;
		}
		damage *= 1f + m_dMyCtrlPlayerData.m_dPropertyAdd.KnifeUp;
		HitPlayerBase(target.m_player, damage, ColliderBodyParts.Body, true);
		return true;
	}

	public void PlayGunShootEffect(int gunID, bool isFirstShoot)
	{
		// The sound depends only on the gun type held: shotgun or rifle, and the pistol sound for
		// every other type.
		GunType type = ctrlPlayer.GetCurrentGunType();
		switch (type)
		{
			case GunType.LongGunShotgun:
				AudioController.GetInstance().PlaySound(AudioName.shoot_shotgun, 1);
				break;
			case GunType.LongGunRilfe:
				AudioController.GetInstance().PlaySound(AudioName.shoot_rifle, 1);
				break;
			default:
				AudioController.GetInstance().PlaySound(AudioName.shoot_pistol, 1);
				break;
		}
	}
	#endregion

	#region 马
	/// <summary>
	/// 怎么上马: 自己的马在身边就直接上(SelfHorse), 不在身边就把马叫过来(从身后跑出).
	/// </summary>
	public GetOnHorseType JudgePlayerGetOnHorseType()
	{
		// Uses horizontal distance only. An inactive horse, or one farther than 4 units, is
		// summoned from behind instead.
		Vector3 toHorse = myHorse.GetPosition() - ctrlPlayer.GetPosition();
		toHorse.y = 0;
		if (!myHorse.IsActive() || toHorse.magnitude > GetOnHorseDirectRange)
		{
			return GetOnHorseType.OutFromBack;
		}
		return GetOnHorseType.SelfHorse;
	}

	/// <summary>
	/// 这里能不能把马叫来骑(室内的场景不能).
	/// </summary>
	public bool CanRideHorse(ref string failText)
	{
		// Bar, Cell and Mine are the scenes that refuse; failText is written only on refusal.
		GameScenes scene = GameSceneCtrl.GetCurrentScene();
		if (scene == GameScenes.Bar || scene == GameScenes.Cell || scene == GameScenes.Mine)
		{
			failText = "You can't ride a horse here.";
			return false;
		}
		return true;
	}

	public void ChangeMyHorse(Player horse)
	{
		// A null horse is ignored and the current one kept.
		if (horse != null)
		{
			myHorse = horse;
			GameCtrl.GetInstance().myHorse = horse;
		}
	}

	/// <summary>
	/// 上马时玩家要站的位置(马的左边).
	/// </summary>
	public Vector3 GetGetOnHorsePos()
	{
		// Falls back to 1.2 units on the horse's left when the model has no TakeOnLeftHorse
		// marker; GetGetOffHorsePos does the same with TakeOffLeftHorse.
		if (myHorse.TakeOnLeftHorse != null)
		{
			return myHorse.TakeOnLeftHorse.position;
		}
		return myHorse.GetPosition() - myHorse.transform.right * 1.2f;
	}

	private Vector3 GetGetOffHorsePos()
	{
		if (myHorse.TakeOffLeftHorse != null)
		{
			return myHorse.TakeOffLeftHorse.position;
		}
		return myHorse.GetPosition() - myHorse.transform.right * 1.2f;
	}

	/// <summary>
	/// 一步步上马, 上好了返回true.
	/// </summary>
	public bool GetOnHorse()
	{
		// Advances at most one step per call, so it must be called repeatedly until it returns
		// true. The steps are Null, one of two init steps, PlayerAdjustPos, ReadyGetOnHorse,
		// PlayingGetOnHorse and Finished. The step stays Finished, so a new mount needs
		// currentGetOnHorseStates reset to Null.
		MyCtrlPlayerData data = m_dMyCtrlPlayerData;
		switch (data.currentGetOnHorseStates)
		{
			case MyCtrlPlayerStates.GetOnHorseStates.Null:
				ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
				// The horse's own state machine is told it is being ridden before either approach
				// starts.
				MessageDispatcher.Instance.DispatchMsg(ID(), myHorse.m_player.ID(), FSMMessageType.BeingRide);
				if (JudgePlayerGetOnHorseType() == GetOnHorseType.OutFromBack)
				{
					data.currentGetOnHorseStates = MyCtrlPlayerStates.GetOnHorseStates.GetOnFromBackOutInit;
				}
				else
				{
					data.currentGetOnHorseStates = MyCtrlPlayerStates.GetOnHorseStates.GetOnDirectInit;
				}
				break;
			case MyCtrlPlayerStates.GetOnHorseStates.GetOnFromBackOutInit:
				{
					//马从玩家身后跑过来
					Vector3 back = ctrlPlayer.GetPosition() - ctrlPlayer.Heading().normalized * 8f;
					// The horse appears 8 units behind the player, facing the same way, and runs
					// to a point 1.2 units to the player's right. The 3 second timer caps the wait
					// if it never arrives.
					myHorse.SetActive(true);
					myHorse.SetNavMesEnable(false);
					myHorse.SetPosition(back);
					myHorse.SetRotation(ctrlPlayer.GetRotation().eulerAngles.y);
					myHorse.SetNavMesEnable(true);
					myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.ArriveNoNav, new ArriveParam(ctrlPlayer.GetPosition() + ctrlPlayer.transform.right * 1.2f, Deceleration.fast, SpeedType.Run, 0));
					getOnHorseAni = AnimationType.horseTakeOn_left;
					data.m_tTimeRegulator.ResetPeriodTime(3f);
					data.currentGetOnHorseStates = MyCtrlPlayerStates.GetOnHorseStates.PlayerAdjustPos;
				}
				break;
			case MyCtrlPlayerStates.GetOnHorseStates.GetOnDirectInit:
				// The side comes from where the player stands relative to the horse. The zero
				// timer lets PlayerAdjustPos pass on its first call.
				getOnHorseAni = myHorse.IsStandingOnYourRight(ctrlPlayer.GetPosition()) ? AnimationType.horseTakeOn_right : AnimationType.horseTakeOn_left;
				myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
				data.m_tTimeRegulator.ResetPeriodTime(0f);
				data.currentGetOnHorseStates = MyCtrlPlayerStates.GetOnHorseStates.PlayerAdjustPos;
				break;
			case MyCtrlPlayerStates.GetOnHorseStates.PlayerAdjustPos:
				// Moves on when the horse reaches its target or the timer runs out. A summoned
				// horse always uses the left-side animation set in its init step.
				if (myHorse.IsArriveXZ() || data.m_tTimeRegulator.IsTimeEnd())
				{
					myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
					data.currentGetOnHorseStates = MyCtrlPlayerStates.GetOnHorseStates.ReadyGetOnHorse;
				}
				break;
			case MyCtrlPlayerStates.GetOnHorseStates.ReadyGetOnHorse:
				// The rider is attached to the horse before either mount animation starts, and the
				// camera moves to its mounting position.
				AttachToHorse();
				ctrlPlayer.animationCtrl.PlayAnimation(1f, getOnHorseAni, true);
				myHorse.animationCtrl.PlayAnimation(1f, getOnHorseAni == AnimationType.horseTakeOn_right ? AnimationType.horseTakeOn_right_horse : AnimationType.horseTakeOn_left_horse, true);
				GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse2On, 1f);
				data.currentGetOnHorseStates = MyCtrlPlayerStates.GetOnHorseStates.PlayingGetOnHorse;
				break;
			case MyCtrlPlayerStates.GetOnHorseStates.PlayingGetOnHorse:
				if (ctrlPlayer.animationCtrl.IsAnimationFinish(getOnHorseAni, 0.95f))
				{
					SetPlayerOnHorse();
					data.currentGetOnHorseStates = MyCtrlPlayerStates.GetOnHorseStates.Finished;
					return true;
				}
				break;
			case MyCtrlPlayerStates.GetOnHorseStates.Finished:
				return true;
		}
		return false;
	}

	/// <summary>
	/// 一步步下马(immediately为true时直接下), 下好了返回true.
	/// </summary>
	public bool GetOffHorse(bool immediately)
	{
		MyCtrlPlayerData data = m_dMyCtrlPlayerData;
		// Uses the same per-call stepping as GetOnHorse, through currentGetOffHorseStates.
		// immediately, or not being mounted, skips the animation and places the player at once.
		switch (data.currentGetOffHorseStates)
		{
			case MyCtrlPlayerStates.GetOffHorseStates.Null:
				if (immediately || !GameCtrl.GetInstance().GetIsOnHorse())
				{
					SetPlayerOffHorse();
					data.currentGetOffHorseStates = MyCtrlPlayerStates.GetOffHorseStates.Finished;
					return true;
				}
				myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
				// Dismounting always uses the left-side animation, matching GetGetOffHorsePos.
				getOffHorseAni = AnimationType.horseTakeOff_left;
				ctrlPlayer.animationCtrl.PlayAnimation(1f, getOffHorseAni, true);
				myHorse.animationCtrl.PlayAnimation(1f, AnimationType.horseTakeOff_left_horse, true);
				GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse2Off, 1f);
				data.currentGetOffHorseStates = MyCtrlPlayerStates.GetOffHorseStates.PlayingGetOffAnimation;
				break;
			case MyCtrlPlayerStates.GetOffHorseStates.PlayingGetOffAnimation:
				if (ctrlPlayer.animationCtrl.IsAnimationFinish(getOffHorseAni, 0.95f))
				{
					SetPlayerOffHorse();
					data.currentGetOffHorseStates = MyCtrlPlayerStates.GetOffHorseStates.Finished;
					return true;
				}
				break;
			case MyCtrlPlayerStates.GetOffHorseStates.Finished:
				return true;
		}
		return false;
	}

	/// <summary>
	/// Turns off the rider's navigation and movement collider and gives the horse its movement
	/// collider. It then snaps the rider to the horse's HumanHangParent, or its root, with zero
	/// local offset and rotation.
	/// </summary>
	private void AttachToHorse()
	{
		ctrlPlayer.SetNavMesEnable(false);
		ctrlPlayer.DisableMoveCollider();
		myHorse.EnableMoveCollider();
		ctrlPlayer.EnableTimeRotate = false;//骑手跟着马转
		Transform hang = myHorse.HumanHangParent != null ? myHorse.HumanHangParent : myHorse.transform;
		ctrlPlayer.transform.parent = hang;
		ctrlPlayer.transform.localPosition = Vector3.zero;
		ctrlPlayer.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// 直接把玩家放在马上, 摇杆改为控制马.
	/// </summary>
	public void SetPlayerOnHorse()
	{
		AttachToHorse();
		ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Null, null);
		myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
		myHorse.m_player.SetMyHorseOrRider(ctrlPlayer);
		// Records the horse as the linked body; SetPlayerOffHorse clears it again.
		m_dMyHorseOrPlayer = myHorse;
		ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.horseRideIdle01, true);
		myHorse.animationCtrl.PlayAnimation(1f, AnimationType.horseRideIdle01_horse, true);
		GameCtrl.GetInstance().SetIsOnHorse(true);
	}

	/// <summary>
	/// 直接把玩家放到马的左边地上, 摇杆改为控制玩家.
	/// </summary>
	public void SetPlayerOffHorse()
	{
		Vector3 pos = GetGetOffHorsePos();
		float rotY = myHorse.GetRotation().eulerAngles.y;
		// Reparents the rider to the horse's own parent, putting it back beside the horse in the
		// hierarchy.
		ctrlPlayer.transform.parent = myHorse.transform.parent;
		ctrlPlayer.SetPosition(pos);
		ctrlPlayer.SetRotation(rotY);
		ctrlPlayer.EnableMoveCollider();
		myHorse.DisableMoveCollider();
		ctrlPlayer.EnableTimeRotate = true;
		ctrlPlayer.SetNavMesEnable(true);
		myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
		myHorse.m_player.SetMyHorseOrRider(null);
		m_dMyHorseOrPlayer = null;
		ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
		ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.Idle_01, true);
		myHorse.animationCtrl.PlayAnimation(1f, AnimationType.IdleForTransition_horse, true);
		GameCtrl.GetInstance().SetIsOnHorse(false);
	}

	/// <summary>
	/// 骑马时马转弯的动作.
	/// </summary>
	public void PlayPlayHorseTurnAni(bool enable)
	{
		if (!enable || !myHorse.HorseNeedPlayRotateAni())
		{
			return;
		}
		float angle = myHorse.GetHorseAniRotateAngle();
		bool moving = myHorse.IsMoving();
		// A positive angle plays a right turn and zero or below a left turn. Whether the horse is
		// moving picks the moving or the standing clip.
		if (angle > 0)
		{
			myHorse.animationCtrl.PlayAnimation(1f, moving ? AnimationType.horseTurnRight_horse : AnimationType.horseTurnRight_horse_idle, 0.5f, true);
		}
		else
		{
			myHorse.animationCtrl.PlayAnimation(1f, moving ? AnimationType.horseTurnLeft_horse : AnimationType.horseTurnLeft_horse_idle, 0.5f, true);
		}
	}
	#endregion

	#region 小游戏
	/// <summary>
	/// Place saved when a mini game starts. placeSaved stops SavePlace from overwriting it when a
	/// mini game is replayed before RecoverPlace runs.
	/// </summary>
	private Vector3 savedPosition;
	private Quaternion savedRotation;
	private bool savedOnHorse;
	private bool placeSaved;

	//进小游戏前的位置(再玩一次时不变)
	private void SavePlace()
	{
		if (placeSaved)
		{
			return;
		}
		placeSaved = true;
		savedOnHorse = IsOnHorse();
		// Dismounts first, so the saved position and rotation are the rider's own on foot; the
		// horse is then hidden.
		if (savedOnHorse)
		{
			SetPlayerOffHorse();
		}
		savedPosition = ctrlPlayer.GetPosition();
		savedRotation = ctrlPlayer.GetRotation();
		ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Null, null);
		ctrlPlayer.SetNavMesEnable(false);
		myHorse.SetActive(false);
	}

	private void RecoverPlace()
	{
		// Clears the flag first, so the next mini game saves a fresh place. The rider is
		// reparented to the horse's parent and reactivated, since the Dart setup hides it.
		placeSaved = false;
		ctrlPlayer.transform.parent = myHorse.transform.parent;
		ctrlPlayer.SetActive(true);
		ctrlPlayer.SetPosition(savedPosition);
		ctrlPlayer.SetRotation(savedRotation.eulerAngles.y);
		ctrlPlayer.SetNavMesEnable(true);
		string noHorseText = string.Empty;
		// The horse reappears only in scenes where riding is allowed; the refusal text is
		// discarded.
		myHorse.SetActive(CanRideHorse(ref noHorseText));
		ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.Idle_01, true);
		ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
	}

	//飞镖/21点: 玩家离开画面(坐到桌前)
	public void InitPlayerDart()
	{
		SavePlace();
		// SavePlace already hid the horse, and the rider is hidden too for the table games.
		ctrlPlayer.SetActive(false);
	}

	public void RecoverPlayerDart()
	{
		RecoverPlace();
	}

	public void InitPlayerQuickDraw()
	{
		SavePlace();
		Transform start = QuickDrawPosCtrl.GetInstance().PlayerStartPos;
		ctrlPlayer.SetPosition(start.position);
		ctrlPlayer.SetRotation(start.eulerAngles.y);
		ctrlPlayer.QdPutGunOnFoot();
		ctrlPlayer.PlayQdIdle();
	}

	public void RecoverPlayerQuickDraw()
	{
		ctrlPlayer.MountGunToFoot();
		RecoverPlace();
	}

	public void InitPlayerHorseRide(Transform startPos)
	{
		// Unlike the other mini games, the horse ride keeps the player mounted and saves no place,
		// and RecoverPlayerHorseRide only resets the camera.
		if (!IsOnHorse())
		{
			SetPlayerOnHorse();
		}
		myHorse.SetNavMesEnable(false);
		myHorse.SetPosition(startPos.position);
		myHorse.SetRotation(startPos.eulerAngles.y);
		myHorse.SetNavMesEnable(true);
		GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_HorseRide, 0f);
		GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.Init();
	}

	public void RecoverPlayerHorseRide()
	{
		GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse, 1f);
	}

	public void InitPlayerShootPractice()
	{
		SavePlace();
		// Places the player at the practice spot, moves the gun into the hands and starts the
		// aiming pose. RecoverPlayerShootPractice remounts the gun and then restores the saved
		// place.
		Transform spPos = ShootPracticePosCtrl.GetInstance().GetSpTransform();
		ctrlPlayer.SetPosition(spPos.position);
		ctrlPlayer.SetRotation(spPos.eulerAngles.y);
		ctrlPlayer.EnableGun();
		ctrlPlayer.MountGunToHands();
		ctrlPlayer.PlayGunHoldingAim_Player();
	}

	public void RecoverPlayerShootPractice()
	{
		ctrlPlayer.MountGunToFoot();
		RecoverPlace();
	}

	public void PlayShootPracticeGunEffect(bool isFirstShoot)
	{
		PlayGunShootEffect(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID, isFirstShoot);
	}

	public void PlaySpShootAni()
	{
		ctrlPlayer.PlayShootingAni_Player();
	}

	public bool IsSpAniReachShoot()
	{
		return ctrlPlayer.IsAniReachShoot1_Player();
	}

	public bool IsSpShootAniFinish(float time)
	{
		return ctrlPlayer.IsShootAniFinish_Player(time);
	}

	public void PlaySpAimAni(float crossFadeTime)
	{
		ctrlPlayer.PlayGunHoldingAim_Player();
	}
	#endregion
}
