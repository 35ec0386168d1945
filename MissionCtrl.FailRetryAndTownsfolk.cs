/*
 * Handles a mission ending in failure, retrying or replaying it, and filling a scene with the
 * inhabitants that are not part of a mission: animals, permanent and non-permanent NPCs, police
 * and collectable boxes. MissionFailedClear tears down whatever the current mission type spawned,
 * drops the received-mission flags and returns the mission entity to idle. RetryMission takes a
 * snapshot of the saved mission progress, calls MissionFailedClear, restores the snapshot with a
 * rewound step index and parses the mission again. SavePlayerState and RecoverPlayerState bracket
 * a mission so that a retry restores health and ammunition. The spawn methods read loader tables,
 * filter by scene and by whether a mission is active, and pass the chosen IDs to generation
 * coroutines, while KilledAI and GeneratePolice keep the NPC and police lists in step with kills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    #region 任务失败退出任务
    /// <summary>
    /// Undoes the world state of the current mission step, chosen by its type, and then clears the
    /// received-mission flags so IsInMission reports false. RetryMission depends on this resetting
    /// the flags and MissionMainID, which is why it saves and restores them around its call here.
    /// </summary>
    public void MissionFailedClear()
    {
        // 怪物恢复默认状态
        RecoverNonNpcAndPolice();

        // 获取当前任务的类型和任务数据
        MissionBaseOriData data = null;
        // data is filled by reference and is read later in the FindHorse branch to look up the
        // step's scene data.
        MissionType type = GetCurMissionType(ref data);
        switch (type)
        {
            // Each enemy's optional mount, reached through m_dMyHorseOrPlayer, is cleared
            // separately, so the rider and the horse each lose their blood bar and minimap hint
            // and each goes through EnemyGC.
            case MissionType.KillEnemy:
                // 设置倒计时失效
                UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();
                // 移除杀敌任务的怪物
                List<PlayerBase> enemysBase = GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList;
                for (int i = 0; i < enemysBase.Count; i++)
                {
                    ClearEnemy(enemysBase[i].m_dPlayer);

                    // 如果use_horse
                    if (enemysBase[i].m_dPlayer.m_player.m_dMyHorseOrPlayer != null)
                    {
                        ClearEnemy(enemysBase[i].m_dPlayer.m_player.m_dMyHorseOrPlayer);
                    }
                }
                // The list is emptied only after the loop, because the loop reads it by index.
                GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList.Clear();
                // 清除掉落物
                for (int i = 0; i < dropItems.Count; i++)
                {
                    if (dropItems[i] != null)
                    {
                        // Null entries are skipped because a drop item may already have been
                        // destroyed, for example by pickup, while its slot is still in the list.
                        UnityEngine.GameObject.Destroy(dropItems[i]);
                    }
                }
                // 移除小地图的箱子
                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.DropItem, null, true);
                // Both the local dropItems list and the mission data's drop list are emptied, so
                // neither keeps references to the destroyed objects.
                dropItems.Clear();
                GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.m_dDropThingsList.Clear();
                // 停止下一个任务的开启
                StopCoroutine("WaitToParseNextMission");
                break;
            case MissionType.ArriveDes:
                // 移除小地图的标示
                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                // 清除寻路信息
                MiniMapCtrl.Instance.ClearPath();
                // 删除目的地特效
                GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect, 0);
                // MiniGameCtrl may not exist in the current scene, so the horse-ride effect is
                // turned back on only when an instance is present.
                if (MiniGameCtrl.GetInstance() != null)
                {
                    MiniGameCtrl.GetInstance().EnableEffect(Effects.HorseRideEffect);
                }
                break;
            case MissionType.ArriveScene:
                // 移除小地图的标示
                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                // 清除寻路信息
                MiniMapCtrl.Instance.ClearPath();
                break;
            // Tears down the mission markers on townsfolk instead of despawning them. Permanent
            // NPCs also lose their added head and body colliders, and every child transform is
            // moved back to GameCtrl.DefaultLayer. Non-permanent NPCs only lose their blood bar
            // and minimap hint.
            case MissionType.KillAllPeople:
                for (int i = 0; i < nonTaskPerNpcPlayers.Count; i++)
                {
                    UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(nonTaskPerNpcPlayers[i].Neck);
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, nonTaskPerNpcPlayers[i].Root, false);
                    if (nonTaskPerNpcPlayers[i].headBoxCollider != null)
                    {
                        UnityEngine.GameObject.Destroy(nonTaskPerNpcPlayers[i].headBoxCollider);
                        nonTaskPerNpcPlayers[i].headBoxCollider = null;
                    }
                    if (nonTaskPerNpcPlayers[i].bodyBoxCollider != null)
                    {
                        UnityEngine.GameObject.Destroy(nonTaskPerNpcPlayers[i].bodyBoxCollider);
                        nonTaskPerNpcPlayers[i].bodyBoxCollider = null;
                    }
                    // GetComponentsInChildren includes the root transform itself, so the NPC's own
                    // object is reset to the default layer as well.
                    Transform[] childTransforms = nonTaskPerNpcPlayers[i].transform.GetComponentsInChildren<Transform>();
                    foreach (Transform transform in childTransforms)
                    {
                        transform.gameObject.layer = GameCtrl.DefaultLayer;
                    }
                }
                for (int i = 0; i < nonTaskNonPerNpcPlayers.Count; i++)
                {
                    UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(nonTaskNonPerNpcPlayers[i].Neck);
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, nonTaskNonPerNpcPlayers[i].Root, false);
                }
                break;
            case MissionType.SmallGame:
                m_dMissionData.ClearSmallGame();
                if (MiniGameCtrl.GetInstance() != null)
                {
                    MiniGameCtrl.GetInstance().EnableEffect(Effects.HorseRideEffect);
                }
                break;
            // When the target is the player's own horse it is kept and restored: the saved
            // realtime horse_ID is used to reapply the horse's material and parameters. Any other
            // target is despawned through ClearEnemy.
            case MissionType.FindHorse:
                // 如果是找的自己的马来完成任务，就不删除了
                if (GameCtrl.GetInstance().m_MissionEntity.GetTargetPlayer() == gameCtrl.m_pCtrlPlayer.myHorse)
                {
                    MyPlayerRealtimeData dRealdata = MyPlayerLoader.GetMyPlayerRealtimeData();
                    HorseOriData horse = HorseLoader.GetHorseOriDataID(dRealdata.horse_ID);
                    gameCtrl.m_pCharacterGenerate.ChangeHorseMaterial(GameCtrl.GetInstance().myHorse.Root.gameObject, CharacterGenerate.GetHorseConfig(horse.src_index), null);
                    gameCtrl.SetHorseParam(dRealdata.horse_ID);
                    // 移除小地图的标示
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                    // 清除寻路信息
                    MiniMapCtrl.Instance.ClearPath();

                    // 控制器全部丢弃
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_Giveuped);

                    // The find-goods table is indexed by the step's mission ID at the saved step
                    // index, and its scene decides whether the dismount reset below is needed.
                    MissionFindGoodsOriData missionSceneData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(data.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

                    // The player is forced off the horse and returned to foot idle, foot gun mount
                    // and joystick movement only when the failed step belongs to the scene now
                    // loaded.
                    if (missionSceneData.gameScene == GameSceneCtrl.GetCurrentScene())
                    {
                        //让玩家下马 解决下马和骑马动作段错误
                        MyCtrlPlayer myPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;

                        myPlayer.SetPlayerOffHorse();
                        GameCtrl.GetInstance().SetIsOnHorse(false);

                        /* 重置玩家相关动作 */
                        myPlayer.ctrlPlayer.MountGunToFoot();
                        myPlayer.ctrlPlayer.animationCtrl.StopAnimationLayer1();
                        myPlayer.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0f, AnimationType.Idle_01, true);
                        myPlayer.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
                        myPlayer.myHorse.animationCtrl.StopAnimationLayer1();

                        /* 重置控制模式摄像机位置 */
                        GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1f);
                    }
                }
                else
                {
                    ClearEnemy(GameCtrl.GetInstance().m_MissionEntity.GetTargetPlayer());
                }
                break;
            // The player's own horse gets its saved material and parameters reapplied, the
            // destination marker and path are removed, and the player's controller is told the
            // mission was given up.
            case MissionType.RideHorseBack:
                MyPlayerRealtimeData data2 = MyPlayerLoader.GetMyPlayerRealtimeData();
                HorseOriData horse2 = HorseLoader.GetHorseOriDataID(data2.horse_ID);
                gameCtrl.m_pCharacterGenerate.ChangeHorseMaterial(GameCtrl.GetInstance().myHorse.Root.gameObject, CharacterGenerate.GetHorseConfig(horse2.src_index), null);
                gameCtrl.SetHorseParam(data2.horse_ID);
                // 移除小地图的标示
                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                // 清除寻路信息
                MiniMapCtrl.Instance.ClearPath();

                // 控制器全部丢弃
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_Giveuped);
                break;
            // FindNpc and BringNpcBack share the cleanup: escorting enemies, with their mounts,
            // and drop items are removed. After the mission entity receives Mission_Giveuped, the
            // target NPC is despawned and unlinked so a later step does not point at a destroyed
            // player.
            case MissionType.FindNpc:
            case MissionType.BringNpcBack:
                // 停止下一个任务的开启
                StopCoroutine("WaitToParseNextMission");
                // 设置倒计时失效
                UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();
                // 移除杀敌任务的怪物
                enemysBase = GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList;
                for (int i = 0; i < enemysBase.Count; i++)
                {
                    ClearEnemy(enemysBase[i].m_dPlayer);

                    // 如果use_horse
                    if (enemysBase[i].m_dPlayer.m_player.m_dMyHorseOrPlayer != null)
                    {
                        ClearEnemy(enemysBase[i].m_dPlayer.m_player.m_dMyHorseOrPlayer);
                    }
                }
                GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList.Clear();
                // 清除掉落物
                for (int i = 0; i < dropItems.Count; i++)
                {
                    if (dropItems[i] != null)
                    {
                        UnityEngine.GameObject.Destroy(dropItems[i]);
                    }
                }
                dropItems.Clear();

                // 任务的类型退出
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Giveuped);
                ClearEnemy(GameCtrl.GetInstance().m_MissionEntity.GetTargetPlayer());
                GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(null);
                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                MiniMapCtrl.Instance.ClearPath();
                break;
            // The enemies are cleared without their mounts here. The spawned goods object is
            // removed from the minimap, destroyed and unlinked from the mission entity only when
            // one exists.
            case MissionType.FindGoods:
                // 停止下一个任务的开启
                StopCoroutine("WaitToParseNextMission");
                // 设置倒计时失效
                UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();
                // 移除杀敌任务的怪物
                enemysBase = GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList;
                for (int i = 0; i < enemysBase.Count; i++)
                {
                    ClearEnemy(enemysBase[i].m_dPlayer);
                }
                GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList.Clear();

                // 任务的类型退出
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Giveuped);
                GameObject go = GameCtrl.GetInstance().m_MissionEntity.GetTargetGameObject();
                if (go != null)
                {
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, go.transform, true);
                    GameObject.Destroy(go);
                    GameCtrl.GetInstance().m_MissionEntity.SetTargetGameObject(null);
                }
                MiniMapCtrl.Instance.ClearPath();
                break;
            case MissionType.BringBootyBack:
                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                MiniMapCtrl.Instance.ClearPath();
                break;
        }

        // 清除当前主线任务的
        if (GameDataSave.ReceivedCurMissionMain)
        {
            // 获取已完成的任务的ID
            List<int> missionMainKind = MissionMainLoader.GetMissionKindIDs();
            for (int i = 0; i < missionMainKind.Count; ++i)
            {
                MissionMainRealData realData = MissionMainLoader.GetMissionMainRealData(missionMainKind[i]);
                if (realData.hasFinished == true)
                {
                    GameDataSave.MissionMainID = i + 1;
                }
            }
        }

        // 停止协成
        StopCoroutine("FinishMission");

        // Keeps the main mission pointer within the table even when every kind is finished.
        // Example: five kinds, all finished, gives 5, which is clamped to 4. This runs whether or
        // not a main mission was received.
        GameDataSave.MissionMainID = Mathf.Min(GameDataSave.MissionMainID, MissionMainLoader.GetMissionKindIDs().Count - 1);

        // 任务退出，将相应的save数据清除
        GameDataSave.ReceivedCurMissionMain = false; // 标识没接收任务任务
        GameDataSave.ReceivedCurMissionBranch = false;

        // 修改玩家的状态
        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Idle);
        UI_Manage.GetInstance().uiPlayingUICreator.UpdateMissionDescribeState();

        // 更新导航信息
        CheckMissionMainNav();
    }
    #endregion


    #region 任务的重新开始
    /// <summary>
    /// Counts a failed round and saves, then snapshots the saved mission flags and IDs, because
    /// MissionFailedClear overwrites them. After the cleanup the snapshot is written back with a
    /// possibly rewound step index, and the mission is parsed again from that step.
    /// </summary>
    public void RetryMission()
    {
        m_dMissionSpecialData.AddFinishRound(1, false);
        SaveGameData();
        // 永久保存的
        bool received_main = GameDataSave.ReceivedCurMissionMain;
        bool received_branch = GameDataSave.ReceivedCurMissionBranch;
        int dMissionMainID = GameDataSave.MissionMainID;
        int dMissionBranchID = GameDataSave.MissionBranchID;

        // The analytics event reports whichever ID matches the mission kind that was received,
        // main before branch.
        if (received_main)
        {
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_retry, dMissionMainID);
        }
        else
        {
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_retry, dMissionBranchID);
        }

        // 获取当前任务的类型和任务数据
        MissionBaseOriData data = null;
        // The type is read, the saved step index is clamped to the last step of the mission, and
        // the type is read again, because clamping can change which step, and so which type, is
        // current.
        MissionType type = GetCurMissionType(ref data);

        // 对index进行校正
        if (data != null && GameDataSave.MissionTypeCurrentIndex >= data.missionTypes.Count)
        {
            GameDataSave.MissionTypeCurrentIndex = data.missionTypes.Count - 1;
        }

        // 检测类型
        type = GetCurMissionType(ref data);

        // The restart step defaults to the current step. Types that leave it alone retry in place,
        // and SmallGame, FindHorse and RideHorseBack restart the mission from step 0.
        int index = GameDataSave.MissionTypeCurrentIndex;
        switch (type)
        {
            case MissionType.KillEnemy:
                // Walks back from the current step to the nearest step that is not KillEnemy and
                // restarts there. Example: types [ArriveDes, KillEnemy, KillEnemy] at step 2 gives
                // index 0, and [KillEnemy, ArriveDes, KillEnemy] at step 2 gives index 1. A run of
                // KillEnemy steps reaching step 0 also gives 0.
                for (int i = GameDataSave.MissionTypeCurrentIndex; i >= 0; i--)
                {
                    if (data.missionTypes[i] != MissionType.KillEnemy)
                    {
                        index = i;
                        break;
                    }
                    else
                    {
                        if (i == 0)
                        {
                            index = 0;
                        }
                    }
                }

                // The knife kill counter is reset and saved so that a retried kill run starts
                // counting from zero.
                m_dMissionSpecialData.KnifeKillEnmiesNum = 0;
                SaveGameData();
                break;
            case MissionType.ArriveDes:
                break;
            case MissionType.ArriveScene:
                break;
            case MissionType.KillAllPeople:
                break;
            case MissionType.SmallGame:
                index = 0;
                break;
            case MissionType.FindHorse:
                index = 0;
                break;
            case MissionType.RideHorseBack:
                index = 0;
                break;
            case MissionType.FindNpc:
                break;
            case MissionType.FindGoods:
                break;
            case MissionType.BringBootyBack:
                break;
            case MissionType.BringNpcBack:
                // Goes back two steps but not below zero. Example: step 3 gives 1, step 1 gives 0.
                index = Mathf.Max(0, GameDataSave.MissionTypeCurrentIndex - 2);
                break;
        }

        MissionFailedClear();

        // 恢复永久保存的数据
        GameDataSave.ReceivedCurMissionMain = received_main;
        GameDataSave.ReceivedCurMissionBranch = received_branch;
        // Restored after MissionFailedClear, which cleared the received flags and recalculated
        // MissionMainID. Without this the mission would not be seen as received and ParseMission
        // would start from the wrong place.
        GameDataSave.MissionTypeCurrentIndex = index;
        GameDataSave.MissionMainID = dMissionMainID;
        GameDataSave.MissionBranchID = dMissionBranchID;


        // 恢复出现状态之前的一些属性
        RecoverPlayerState();

        // 开始解析任务
        ParseMission(false);
    }
    #endregion


    #region 任务的选择开始
    /// <summary>
    /// Only records the replay request in GameDataSave and signals the game controller with
    /// GameReady2ReplayMission. The actual restart is driven by whatever handles that message.
    /// </summary>
    public void ReplayMission(MissionUnlockType missionType, int ID)
    {
        GameDataSave.ShouldReplayMission = true;
        GameDataSave.IsReplayMissionMain = missionType == MissionUnlockType.Main;
        GameDataSave.ReplayMissionID = ID;
        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameReady2ReplayMission);
        CheckMissionMainNav();


        if (GameDataSave.IsReplayMissionMain)
        {
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_replay, GameDataSave.ReplayMissionID);
        }
        else
        {
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_replay, GameDataSave.ReplayMissionID);
        }
    }
    #endregion

    #region 清除当前物体的敌人数据
    /// <summary>
    /// Does nothing for a null player. Otherwise it removes the player's blood bar, anchored at
    /// Neck, and its minimap enemy hint, anchored at Root, before handing the player to the enemy
    /// collector.
    /// </summary>
    public void ClearEnemy(Player player)
    {
        if (player == null)
        {
            return;
        }
        // 删除小地图标示
        UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.Neck);
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, player.Root, false);
        GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player);
    }
    #endregion

    #region 监测当前是否正在执行任务
    /// <summary>
    /// A mission counts as active when either a main or a branch mission has been received.
    /// </summary>
    public static bool IsInMission()
    {
        return (GameDataSave.ReceivedCurMissionBranch || GameDataSave.ReceivedCurMissionMain);
    }
    #endregion


    #region 监测是否在杀多人任务中
    /// <summary>
    /// True only for a KillAllPeople step played in the NoviceVillage scene. The same mission type
    /// in any other scene does not count, which affects police spawning and kill reporting.
    /// </summary>
    public bool IsInMissionKillAllPeople()
    {
        MissionBaseOriData data = null;
        MissionType type = GetCurMissionType(ref data);
        if (type == MissionType.KillAllPeople && GameSceneCtrl.GetCurrentScene() == GameScenes.NoviceVillage)
        {
            return true;
        }
        return false;
    }
    #endregion


    #region 进入任务的玩家保存方法
    /// <summary>
    /// Records the current health and the three ammunition counts so that RecoverPlayerState can
    /// restore them after a failed attempt.
    /// </summary>
    public static void SavePlayerState()
    {
        GameDataSave.MissionSaveBlood = MyPlayerLoader.GetMyPlayerRealtimeData().current_blood;
        GameDataSave.MissionSavePistolBullet = GameDataSave.PistolBullet;
        GameDataSave.MissionSaveRilfeBullet = GameDataSave.RilfeBullet;
        GameDataSave.MissionSaveShotgunBullet = GameDataSave.ShotgunBullet;
    }

    /// <summary>
    /// Each value becomes the larger of its current and saved amounts, so recovery never lowers
    /// anything, and health is at least 1. Example: saved health 80 and current 0 gives 80; saved 0
    /// and current 0 gives 1.
    /// </summary>
    public static void RecoverPlayerState()
    {
        // 恢复玩家的生命值
        int blood = Mathf.Max(MyPlayerLoader.GetMyPlayerRealtimeData().current_blood, GameDataSave.MissionSaveBlood);
        MyPlayerLoader.GetMyPlayerRealtimeData().current_blood = Mathf.Max(1, blood);
        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
        UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();

        // 恢复玩家子弹
        GameDataSave.PistolBullet = Mathf.Max(GameDataSave.PistolBullet, GameDataSave.MissionSavePistolBullet);
        GameDataSave.RilfeBullet = Mathf.Max(GameDataSave.RilfeBullet, GameDataSave.MissionSaveRilfeBullet);
        GameDataSave.ShotgunBullet = Mathf.Max(GameDataSave.ShotgunBullet, GameDataSave.MissionSaveShotgunBullet);

        // The shoot and reload buttons and the player's bullet display are refreshed after the
        // counts change so the UI matches them.
        UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
        GameCtrl.GetInstance().myPlayer.UpdateBullets();
    }

    #endregion


    #region 无任务的动物初始方法
    /// <summary>
    /// For each animal group that may appear now, meaning it is allowed during missions or no
    /// mission is active, that belongs to this scene and whose hour window is valid, this spawns a
    /// random number of animals and passes their bone types and IDs to one generation coroutine.
    /// </summary>
    public void InitNoTaskingAnimal()
    {
        int maxAnimalNum = GameSystemSetting.GetAnimalMaxNum();
        bool inMission = IsInMission();
        List<int> animalKinds = NonTaskAnimalLoader.GetNonTaskAnimalKindIDs();
        for (int i = 0; i < animalKinds.Count; i++)
        {
            NonTaskAnimalOriData animalData = NonTaskAnimalLoader.GetNonTaskAnimalOriData(animalKinds[i]);
            if (animalData.appearWhenTasking || (!animalData.appearWhenTasking && !inMission))
            {
                if (animalData.appearScene == GameSceneCtrl.GetCurrentScene() && MathfVec.IsTimeValid(animalData.earliest_time_hour, animalData.latest_time_hour))
                {
                    // Unity's integer Random.Range excludes its upper bound, so the +1 makes
                    // max_num reachable. Example: min 2 and max 4 yields 2, 3 or 4, which is then
                    // capped by the global animal limit.
                    int createNum = UnityEngine.Random.Range(animalData.min_num, animalData.max_num + 1);
                    createNum = Mathf.Min(createNum, maxAnimalNum);

                    List<ModelBonesType> bonesTypes = new List<ModelBonesType>();
                    List<int> AnimalIndex = new List<int>();
                    // The first createNum entries of animal_IDs are taken in table order, not
                    // picked at random.
                    for (int j = 0; j < createNum; j++)
                    {
                        bonesTypes.Add(ModelTypeConvert.ConvertAnimal2ModelBoneType(AnimalLoader.GetAnimalOriData(animalData.animal_IDs[j]).animalType));
                        AnimalIndex.Add(animalData.animal_IDs[j]);
                    }
                    StartCoroutine(GenerateEnemyModel(bonesTypes, AnimalIndex, animalData.appearPosType, false));
                }
            }
        }
    }
    #endregion

    #region 无任务的固定NPC初始方法
    /// <summary>
    /// Spawns at most one permanent NPC per scene position. Each chosen position is added to
    /// AllMissionPoss before its coroutine starts, so later entries in this loop, and other code
    /// reading that set, see it as taken.
    /// </summary>
    public void InitNoTaskingNpc()
    {
        if (!GameSystemSetting.ShouldShowPermanentNPC())
        {
            return;
        }

        bool inMission = IsInMission();
        List<int> npcKinds = NonTaskPermanentNpcLoader.GetNonTaskPermanentNpcKindIDs();
        for (int i = 0; i < npcKinds.Count; ++i)
        {
            NonTaskPermanentNpcOriData npcData = NonTaskPermanentNpcLoader.GetNonTaskPermanentNpcOriData(npcKinds[i]);

            // 在任务中的或者没有任务的
            if (npcData.appearWhenTasking || (!npcData.appearWhenTasking && !inMission))
            {
                if (npcData.appearScene == GameSceneCtrl.GetCurrentScene())
                {
                    // A position already held by another NPC or by a mission person is skipped
                    // rather than shared.
                    if (AllMissionPoss.Contains(npcData.appearPosType))
                    {
                        continue;
                    }
                    else if (npcData.appearPosType == ScenePosType.NV_StableGroom && AllMissionPoss.Contains(ScenePosType.NV_StableMission))
                    {
                        // 马厩的屋外和屋内重复随机
                        continue;
                    }
                    // The position is claimed here, so a stable groom listed later is still
                    // blocked by the stable mission rule above.
                    AllMissionPoss.Add(npcData.appearPosType);
                    StartCoroutine(GenerateMissionPerson(npcData.animal_ID, npcData.appearPosType, false, npcData.animal_ID, MissionNpcType.PermanentNPC , npcData.animalType));
                }
            }
        }
    }
    #endregion

    #region 无任务的非固定NPC初始方法
    /// <summary>
    /// Builds one list of NPC IDs for each qualifying group. The mandatory IDs come first and are
    /// not counted against the random total. After them come optional IDs chosen by the total drawn
    /// from min_num to max_num, which is capped by the global limit.
    /// </summary>
    public void InitNoPermanentNpc()
    {
        int maxAnimalNum = GameSystemSetting.NoPermanentNpcMaxNumber();
        bool inMission = IsInMission();
        List<int> NonPermanentNpcKind = NonTaskNonPermanentNpcLoader.GetNPCenemyKindIDs();
        for (int i = 0; i < NonPermanentNpcKind.Count; i++)
        {
            NonTaskNonPermanentNpcOriData NonPermanentNpcData = NonTaskNonPermanentNpcLoader.GetNPCenemyOriData(NonPermanentNpcKind[i]);

            // 在任务中的或者没有任务的
            if (NonPermanentNpcData.appearWhenTasking || (!NonPermanentNpcData.appearWhenTasking && !inMission))
            {
                if (NonPermanentNpcData.appearScene == GameSceneCtrl.GetCurrentScene())
                {
                    List<ModelBonesType> bonesTypes = new List<ModelBonesType>();
                    List<int> bonesTypesIndex = new List<int>();
                    // 进行非固定NPC的选择工作
                    if (NonPermanentNpcData.npc_must_IDs.Count > 0 && NonPermanentNpcData.npc_must_IDs[0] >= 0)
                    {
                        bonesTypesIndex.AddRange(NonPermanentNpcData.npc_must_IDs);
                    }
                    // 先随机出最大数目
                    int maxNpcNum = UnityEngine.Random.Range(NonPermanentNpcData.min_num, NonPermanentNpcData.max_num + 1);
                    maxNpcNum = Mathf.Min(maxNpcNum, maxAnimalNum);

                    // 然后按顺序将必出的,选填的材料,收集起来
                    List<int> npcTheRest = new List<int>(NonPermanentNpcData.npc_optional_IDs);

                    //如果 可选的随机池中没有NPC了，继续选择必要的时候可以重复
                    while (npcTheRest.Count > 0 && npcTheRest.Count < maxNpcNum)
                    {
                        bonesTypesIndex.AddRange(npcTheRest);
                        maxNpcNum -= npcTheRest.Count;
                    }
                    // 然后从选填的中选既定数据
                    while (maxNpcNum > 0)
                    {
                        if (npcTheRest.Count > 0)
                        {
                            int randomNum = UnityEngine.Random.Range(0, npcTheRest.Count);
                            bonesTypesIndex.Add(npcTheRest[randomNum]);
                            npcTheRest.RemoveAt(randomNum);
                        }
                        maxNpcNum--;
                    }
                    // 将随机选出来的数据转换为bonetype
                    for (int j = 0; j < bonesTypesIndex.Count; j++)
                    {
                        // Bone types are looked up in NonTaskNpcLoader by each chosen ID, keeping
                        // the same order as bonesTypesIndex, so the two lists line up by index.
                        bonesTypes.Add(ModelTypeConvert.ConvertAnimal2ModelBoneType(NonTaskNpcLoader.GetNPCenemyOriData(bonesTypesIndex[j]).animalType));
                    }
                    StartCoroutine(GenerateNonPermanentNpc(bonesTypes, bonesTypesIndex));
                }
            }
        }
    }
    #endregion

    #region 获取无任务的固定NPC
    /// <summary>
    /// Returns the first permanent NPC whose model type matches, or null when none does.
    /// </summary>
    public Player GetNonTaskPerNpc(ModelBonesType modelType)
    {
        for (int i = 0; i < nonTaskPerNpcPlayers.Count; i++)
        {
            if (nonTaskPerNpcPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.modelType == modelType)
            {
                return nonTaskPerNpcPlayers[i];
            }
        }
        return null;
    }
    #endregion

    #region 玩家开枪射击的反应
    /// <summary>
    /// Sends only the non-permanent NPCs the attack message with the player's position. Permanent
    /// NPCs are not notified.
    /// </summary>
    public void PlayerAttackedNpc(Vector3 playerPos)
    {
        for (int i = 0; i < nonTaskNonPerNpcPlayers.Count; i++)
        {
            MessageDispatcher.Instance.DispatchMsg(-1, nonTaskNonPerNpcPlayers[i].m_player.ID(), FSMMessageType.PlayerAttackNpc, playerPos);
        }
    }
    #endregion

    #region 当杀死一个敌人之后的警察处理
    /// <summary>
    /// Removes the dead player from the first townsfolk list that holds it. Killing a non-permanent
    /// NPC also calls police. In a KillAllPeople mission, either kind of NPC reports a kill to the
    /// mission entity. Police membership is checked separately, so a dead officer is always removed
    /// from the police list.
    /// </summary>
    public void KilledAI(Player player)
    {
        if (nonTaskNonPerNpcPlayers.Contains(player))
        {
            nonTaskNonPerNpcPlayers.Remove(player);
            GeneratePolice();
            if (IsInMissionKillAllPeople())
            {
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_KilledOneEnemy);
            }
        }
        else if (nonTaskPerNpcPlayers.Contains(player))
        {
            nonTaskPerNpcPlayers.Remove(player);
            if (IsInMissionKillAllPeople())
            {
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_KilledOneEnemy);
            }
        }
        else if (noneMissionAnimalPlayers.Contains(player))
        {
            noneMissionAnimalPlayers.Remove(player);
        }

        if (policePlayers.Contains(player))
        {
            policePlayers.Remove(player);
        }
    }

    /// <summary>
    /// Adds one or two officers per call, but only outside any mission and below MAX_POLICE_NUM.
    /// Each call raises CurPoliceLevel, so later waves draw from later police kinds.
    /// </summary>
    public void GeneratePolice()
    {
        // 在杀多人任务中就不出现警察
        if (IsInMissionKillAllPeople())
        {
            return;
        }
        // 并且其他的任务中也不出现警察
        if (IsInMission())
        {
            return;
        }
        // 仅在达到警察的最大数量的时候不会出现警察
        if (policePlayers.Count >= MAX_POLICE_NUM)
        {
            return;
        }

        // 清除敌人位置的占用
        EnemyPosCtrl.GetInstance().ClearHasEnemy();

        // Random.Range(1, 3) yields 1 or 2, which is cut to the free slots. Example: a cap of 5
        // with 4 officers alive gives 1.
        int generatePoliceNum = Mathf.Min(UnityEngine.Random.Range(1, 3), MAX_POLICE_NUM - policePlayers.Count);
        List<int> policeIndexs = new List<int>();
        // 根据玩家杀敌的数量，决定生成什么样的敌人
        List<int> policeKinds = PoliceLoader.GetNPCenemyKindIDs();
        for (int i = 0; i < generatePoliceNum; i++)
        {
            // Each level picks from a window of three kind indices that overlaps the next by one:
            // level 0 uses 0 to 2, level 1 uses 2 to 4, level 2 uses 4 to 6, and level 3 and above
            // use 6 to 8, so the kind list needs at least nine entries.
            switch (CurPoliceLevel)
            {
                case 0:
                    policeIndexs.Add(policeKinds[UnityEngine.Random.Range(0, 3)]);
                    break;
                case 1:
                    policeIndexs.Add(policeKinds[UnityEngine.Random.Range(2, 5)]);
                    break;
                case 2:
                    policeIndexs.Add(policeKinds[UnityEngine.Random.Range(4, 7)]);
                    break;
                default:
                    policeIndexs.Add(policeKinds[UnityEngine.Random.Range(6, 9)]);
                    break;
            }
        }

        CurPoliceLevel++;
        StartCoroutine(GeneratePoliceModel(policeIndexs));
    }
    #endregion

    #region 生成场景的收集品箱子
    /// <summary>
    /// During a FindGoods step no boxes are created. Otherwise up to maxShowNum boxes are placed
    /// under a child named CollectableBox, one for each collectable that is not destroyed, not
    /// hidden and belongs to this scene.
    /// </summary>
    public void InitCollectableBox()
    {
        MissionBaseOriData data = null;
        if (GetInstance().GetCurMissionType(ref data) == MissionType.FindGoods)
        {
            return;
        }
        int maxShowNum = GameSystemSetting.GetMaxShowCollectableBox();
        GameObject mineralContainer = new GameObject();
        // DestroyAllNonTaskBox finds the container by this exact name, so the two strings must
        // match.
        mineralContainer.name = "CollectableBox";
        mineralContainer.transform.parent = this.transform;
        mineralContainer.transform.localPosition = Vector3.zero;
        mineralContainer.transform.localRotation = Quaternion.identity;
        List<int> collectableList = CollectableLoader.GetCollectableKindIDs();
        GameScenes nowScene = GameSceneCtrl.GetCurrentScene();
        UnityEngine.Object boxPrefab = null;
        // The prefab is loaded only when boxes may be shown. With a limit of 0 the loop below
        // never runs, so the null prefab is never instantiated.
        if (maxShowNum > 0)
        {
            boxPrefab = Resources.Load(MyString.CollectableBottlePrefab);
        }
        // j walks every collectable kind, while i counts only boxes actually placed, so skipped
        // entries do not use up the limit.
        for (int i = 0, j = 0; j < collectableList.Count && i < maxShowNum; j++)
        {
            CollectableRealtimeData realData = CollectableLoader.GetCollectableRealtimeData(collectableList[j]);
            if (!realData.destroy)
            {
                CollectableOriData oriData = CollectableLoader.GetCollectableOriData(collectableList[j]);
                if (oriData.hidden != 1)
                {
                    if (oriData.gameScene == nowScene)
                    {
                        i++;
                        GameObject go = Instantiate(boxPrefab) as GameObject;
                        go.transform.parent = mineralContainer.transform;
                        go.transform.position = new Vector3(oriData.Pos_X, oriData.Pos_Y, oriData.Pos_Z);
                        ColliderCollectable _ClooectBottleSc = go.GetComponent<ColliderCollectable>();
                        // The box is given its collectable ID so that its collider script can tell
                        // which entry it represents.
                        _ClooectBottleSc.ID = collectableList[j];
                    }
                }
            }
        }
    }
    #endregion


    #region 销毁当前的收集品箱子
    /// <summary>
    /// 销毁所有的收集品箱子
    /// </summary>
    public void DestroyAllNonTaskBox()
    {
        // Only the first child named CollectableBox is found and destroyed, which removes every
        // box created under it at once.
        Transform container = transform.FindChild("CollectableBox");
        if (container != null)
        {
            Destroy(container.gameObject);
        }
    }
    #endregion

    #region 教程用 生成一个固定的敌人
    /// <summary>
    /// Starts the coroutine that builds the tutorial's single enemy and returns before that
    /// coroutine finishes.
    /// </summary>
    public void GenerateTutorialEnemy()
    {
        StartCoroutine(GenerateTutorialEnemyModel());
    }
    #endregion
}
