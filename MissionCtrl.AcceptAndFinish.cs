/*
 * Runs a mission from start to finish inside the MissionCtrl singleton. It accepts a main or
 * branch mission, spawns the mission giver with its effect and minimap hint, guides the player
 * toward it, steps through the mission's ordered list of stage types, and pays out rewards on
 * completion. Progress lives in GameDataSave: the current main and branch IDs, the received flags
 * and MissionTypeCurrentIndex. The missionMainEffect and missionBranchEffect dictionaries map a
 * mission ID to the scene position of its spawned giver. Each stage ends in FinishedSmallStage,
 * which either parses the next stage or, after the last one, finishes the mission.
 * MissionSuccessCalculate must run before MissionSuccessClear, because the clear step sets
 * hasFinished, and the calculation reads that flag to choose first-clear or replay rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MissionSpecial = MissionSpecialType;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    /// <summary>
    /// 胜利条件类型
    /// </summary>
    public void WinOneSmallGame(MiniGameType gameType)
    {
        // Picks the active mission by the main flag alone: when no main mission is received, the
        // branch ID is used.
        MissionBaseOriData missionOriData = null;
        if (GameDataSave.ReceivedCurMissionMain)
            missionOriData = MissionMainLoader.GetMissionOriData(GameDataSave.MissionMainID);
        else
            missionOriData = MissionBranchLoader.GetMissionBranchOriData(GameDataSave.MissionBranchID);

        // A mini-game win only counts while the current stage of the active mission is a
        // small-game stage; in any other stage it is ignored.
        if (missionOriData.missionTypes[GameDataSave.MissionTypeCurrentIndex] != MissionType.SmallGame)
            return;

        MissionSmallGameOriData mission = MissionSmallGameLoader.GetMissionSmallGameOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

        switch (gameType)
        {
            case MiniGameType.TwentyOne:
                {
                    // The win counter goes up for every TwentyOne win during a small-game stage,
                    // before the mission's own mini-game type is checked. With finish_time 3, the
                    // third win completes the stage.
                    m_dMissionData.CurWinSmallGameNum++;
                    if (mission.miniGameType == gameType && m_dMissionData.CurWinSmallGameNum >= mission.finish_time)
                    {
                        FinishedSmallStage();
                    }
                    break;
                }
            case MiniGameType.Dart:
                {
                    // For darts, finish_time is an upper bound on the fewest rounds recorded in
                    // m_dMissionData. A best of 5 rounds against finish_time 6 passes; a best of 7
                    // does not.
                    if (mission.miniGameType == gameType && m_dMissionData.DartFinishMinRound <= mission.finish_time)
                    {
                        FinishedSmallStage();
                    }
                    break;
                }
            case MiniGameType.HorseRide:
                {
                    // HorseRideWinSilver must be at most finish_time to complete the stage.
                    if (mission.miniGameType == gameType && m_dMissionData.HorseRideWinSilver <= mission.finish_time)
                    {
                        FinishedSmallStage();
                    }
                    break;
                }
            case MiniGameType.ShootPractice:
                {
                    // For shooting practice the round count must be strictly greater than
                    // finish_time: with finish_time 10, round 11 completes the stage and round 10
                    // does not.
                    if (mission.miniGameType == gameType && m_dMissionData.ShootPracticeCurrentRounds > mission.finish_time)
                    {
                        FinishedSmallStage();
                    }
                    break;
                }
            case MiniGameType.QuickDraw:
                {
                    // Same strict comparison as shooting practice, applied to the QuickDraw round
                    // count.
                    if (mission.miniGameType == gameType && m_dMissionData.QuickDrawCurrentRounds > mission.finish_time)
                    {
                        FinishedSmallStage();
                    }
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// 点击任务接受按钮
    /// </summary>
    /// <param name="missitionType">任务类型，是支线or主线</param>
    /// <param name="missionID"></param>
    public void AcceptMission(MissionUnlockType missitionType, int missionID)
    {
        // Any tracked mission is dropped before the new one is taken. TrackMissionCancel also
        // sends the mission entity to idle and re-runs CheckMissionMainNav.
        if (ShouldNavMission)
            TrackMissionCancel();
        // Special-objective data starts fresh for the new mission: it is cleared, the start time
        // is set to now, and the round count begins at 1. The save then happens before the mission
        // IDs below are written.
        m_dMissionSpecialData.ClearData();
        m_dMissionSpecialData.SetMissionStartTimeSecond(MathfVec.GetNativeSeconds());
        m_dMissionSpecialData.AddFinishRound(1, false);
        SaveGameData();
        // Both kinds of mission-giver minimap hint and any drawn minimap path are removed, since
        // the giver's spot no longer needs pointing out.
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.MissionMainPos, null, true);
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.MissionBranchPos, null, true);
        MiniMapCtrl.Instance.ClearPath();
        switch (missitionType)
        {
            case MissionUnlockType.Main:
                {
                    GameDataSave.MissionMainID = missionID;
                    GameDataSave.ReceivedCurMissionMain = true;
                    // The stage index resets to 0 so that ParseMission starts from the mission's
                    // first stage type.
                    GameDataSave.MissionTypeCurrentIndex = 0;
                    ParseMission(false);
                    // Sends an analytics event for accepting a main mission, carrying its ID.
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_accp, missionID);
                    break;
                }
            case MissionUnlockType.Branch:
                {
                    GameDataSave.ReceivedCurMissionBranch = true;
                    GameDataSave.MissionBranchID = missionID;
                    // Same reset as for main missions: the branch starts from its first stage.
                    GameDataSave.MissionTypeCurrentIndex = 0;
                    ParseMission(false);
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_accp, missionID);
                    break;
                }
            default:
                break;
        }
        // Tells the game controller's state machine that a mission was accepted, then re-evaluates
        // automatic navigation now that a mission is received.
        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameAcceptedMission);
        CheckMissionMainNav();
    }

    /// <summary>
    /// 场景下生成对话特效和NPC
    /// </summary>
    /// <param name="missitionType"></param>
    /// <param name="missionID"></param>
    public void GenerateAppointMissionNPC(MissionUnlockType missitionType, int missionID)
    {
        // The effect dictionary acts as a spawn guard: a mission ID already present means its
        // giver is up, so a repeat call does nothing. Before spawning, every NPC and mission
        // effect at the same scene position is removed, which leaves one giver per position.
        MissionBaseOriData missionData = null;
        switch (missitionType)
        {
            case MissionUnlockType.Main:
                missionData = MissionMainLoader.GetMissionOriData(missionID);
                if (missionMainEffect.ContainsKey(missionID))
                    return;
                DestroyNPCPlayer(missionData.missionRecPosType);
                DestroyNpcEffct(missionData.missionRecPosType);
                AllMissionPoss.Add(missionData.missionRecPosType);
                listEffects.Add(Effects.MissionMainEffect);
                Transform pos = ScenePosCtrl.GetInstance().GetScenePos(missionData.missionRecPosType);

                // Plays the looping main-mission marker at the giver position. The
                // ColliderMissionParam carries the unlock type and mission ID so the effect can be
                // tied back to this mission.
                GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionMainEffect,
                    new EffectParam(pos.position, Vector3.zero, -1.0f, null, missionData.missionRecPosType, true),
                    new ColliderMissionParam(MissionUnlockType.Main, missionData.ID));
                // The entry is recorded after the effect starts. DestroyNpcEffct and
                // DestroyMissionEffect later look it up by mission ID and by position.
                missionMainEffect.Add(missionID, missionData.missionRecPosType);


                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam
                    (
                        MiniMapHintsType.MissionMainPos, pos.position, missionID
                    ));
                // Spawns the giver through a coroutine, using the NPC type looked up from the
                // mission's animal ID.
                StartCoroutine(GenerateMissionPerson(missionData.mission_animal_ID, missionData.missionRecPosType, false, missionID, MissionNpcType.MainMissionNPC, NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType));

                break;
            case MissionUnlockType.Branch:
                // The branch path mirrors the main path, using the branch effect, the branch
                // dictionary and the branch minimap hint type.
                missionData = MissionBranchLoader.GetMissionBranchOriData(missionID);
                if (missionBranchEffect.ContainsKey(missionID))
                    return;
                DestroyNPCPlayer(missionData.missionRecPosType);
                DestroyNpcEffct(missionData.missionRecPosType);                
                AllMissionPoss.Add(missionData.missionRecPosType);
                listEffects.Add(Effects.MissionBranchEffect);
                Transform pos1 = ScenePosCtrl.GetInstance().GetScenePos(missionData.missionRecPosType);
                GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionBranchEffect,
                    new EffectParam(pos1.position, Vector3.zero, -1.0f, null, missionData.missionRecPosType, true),
                    new ColliderMissionParam(MissionUnlockType.Branch, missionData.ID));
                missionBranchEffect.Add(missionID, missionData.missionRecPosType);


                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam
                    (
                        MiniMapHintsType.MissionBranchPos, pos1.position, missionID
                    ));

                // Spawns the branch giver the same way, tagged as a branch mission NPC.
                StartCoroutine(GenerateMissionPerson(missionData.mission_animal_ID, missionData.missionRecPosType, false, missionID, MissionNpcType.BranchMissionNPC, NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType));

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 销毁指定位置的NPC玩家
    /// </summary>
    /// <param name="scenePosType"></param>
    public void DestroyNPCPlayer(ScenePosType scenePosType)
    {
        // Matches are collected first and removed afterwards, because removing from a Dictionary
        // or List while a foreach runs over it throws InvalidOperationException. deletePlayers
        // gathers matches from all three collections so that they are destroyed together at the
        // end.
        List<Player> deletePlayers = new List<Player>();
        List<int> deleteKeys = new List<int>();
        foreach (int key in missionMainPlayer.Keys)
        {
            if (missionMainPlayer[key].m_player.m_dPlayerBaseData.m_dAIdata.scenePosType == scenePosType)
            {
                deletePlayers.Add(missionMainPlayer[key]);
                deleteKeys.Add(key);
            }
        }
        for (int i = 0; i < deleteKeys.Count; i++)
        {
            missionMainPlayer.Remove(deleteKeys[i]);
        }
        // deleteKeys is cleared so the same list can be reused for the branch dictionary.
        deleteKeys.Clear();

        foreach (int key in missionBranchPlayers.Keys)
        {
            if (missionBranchPlayers[key].m_player.m_dPlayerBaseData.m_dAIdata.scenePosType == scenePosType)
            {
                deletePlayers.Add(missionBranchPlayers[key]);
                deleteKeys.Add(key);
            }
        }
        for (int i = 0; i < deleteKeys.Count; i++)
        {
            missionBranchPlayers.Remove(deleteKeys[i]);
        }
        deleteKeys.Clear();

        List<Player> deleteNonePlayers = new List<Player>();
        // Non-task NPCs sit in a collection of players rather than a keyed dictionary, so they are
        // removed by reference.
        foreach (Player player in nonTaskPerNpcPlayers)
        {
            if (player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType == scenePosType)
            {
                deletePlayers.Add(player);
                deleteNonePlayers.Add(player);
            }
        }
        for (int i = 0; i < deleteNonePlayers.Count; i++)
        {
            nonTaskPerNpcPlayers.Remove(deleteNonePlayers[i]);
        }

        for (int i = 0; i < deletePlayers.Count; i++)
        {
            // If the mission entity's current mission player is about to be destroyed, that
            // reference is cleared first.
            if (gameCtrl.m_MissionEntity.m_dMissiondata.m_dMissionPlayer == deletePlayers[i])
            {
                gameCtrl.m_MissionEntity.SetMissionPlayer(null);
            }
            // Each player is unregistered from the enemy factory before its GameObject is
            // destroyed.
            gameCtrl.m_pEnemyFactory.DeletePlayerBase(deletePlayers[i].m_player);
            Destroy(deletePlayers[i].gameObject);
        }
    }

    /// <summary>
    /// 销毁指定位置的特效
    /// </summary>
    /// <param name="scenePosType"></param>
    private void DestroyNpcEffct(ScenePosType scenePosType)
    {
        // deleteTypes and deleteKeys are filled in step, so index i in both lists describes the
        // same mission effect.
        List<MissionUnlockType> deleteTypes = new List<MissionUnlockType>();
        List<int> deleteKeys = new List<int>();
        foreach (var key in missionMainEffect.Keys)
        {
            if (missionMainEffect[key] == scenePosType)
            {
                deleteTypes.Add(MissionUnlockType.Main);
                deleteKeys.Add(key);
            }
        }
        foreach (var key in missionBranchEffect.Keys)
        {
            if (missionBranchEffect[key] == scenePosType)
            {
                deleteTypes.Add(MissionUnlockType.Branch);
                deleteKeys.Add(key);
            }
        }

        for (int i = 0; i < deleteTypes.Count; i++)
        {
            // Deletes the particle effect for that mission. The switch then removes the matching
            // entry and that mission's minimap hint.
            DestroyMissionEffect(deleteTypes[i], deleteKeys[i]);
            switch (deleteTypes[i])
            {
                case MissionUnlockType.Main:
                    missionMainEffect.Remove(deleteKeys[i]);
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyMissionHint(MiniMapHintsType.MissionMainPos, deleteKeys[i]);
                    break;
                case MissionUnlockType.Branch:
                    missionBranchEffect.Remove(deleteKeys[i]);
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyMissionHint(MiniMapHintsType.MissionBranchPos, deleteKeys[i]);
                    break;
                default:
                    break;
            }
            // The position is freed in AllMissionPoss once a mission effect there has been
            // removed.
            if (AllMissionPoss.Contains(scenePosType))
            {
                AllMissionPoss.Remove(scenePosType);
            }
        }
    }

    /// <summary>
    /// 销毁指定任务的特效
    /// </summary>
    /// <param name="missionType"></param>
    /// <param name="missionID"></param>
    private void DestroyMissionEffect(MissionUnlockType missionType, int missionID)
    {
        switch (missionType)
        {
            case MissionUnlockType.Main:
                // Does nothing for a mission with no recorded effect. Otherwise it drops the
                // entry, deletes the particle effect keyed by mission ID, and hides the follow UI.
                if (missionMainEffect.ContainsKey(missionID))
                {
                    missionMainEffect.Remove(missionID);
                    GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.MissionMainEffect, missionID);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                }

                break;
            case MissionUnlockType.Branch:
                if (missionBranchEffect.ContainsKey(missionID))
                {
                    missionBranchEffect.Remove(missionID);
                    GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.MissionBranchEffect, missionID);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                }
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Stores the destination scene on the mission entity, then sends Mission_RunToScene so its
    /// state machine starts heading there.
    /// </summary>
    private void NavToMissionScene(GameScenes desScene)
    {
        GameCtrl.GetInstance().m_MissionEntity.SetTargetScene(desScene);
        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_RunToScene);
    }

    private void NavToDesPosition(ScenePosType posType)
    {
        // Positions with no transform in the current scene are skipped, so no navigation starts.
        Transform t = ScenePosCtrl.GetInstance().GetScenePos(posType);
        if (t == null)
            return;
        NavToDesPosition(t.position);
    }

    private void NavToDesPosition(Vector3 position)
    {
        // The target is set before the message is sent, so the Mission_RunToDes state reads the
        // new position.
        GameCtrl.GetInstance().m_MissionEntity.SetTargetPos(position);
        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_RunToDes);
    }

    public bool IsMissionMainBeCoverd()
    {
        // The next main mission is taken as one past the list index of the last finished entry.
        // With 5 entries of which indices 0 to 2 are finished, missionID is 3. That number is then
        // used directly as the mission ID.
        int missionID = 0;
        List<int> missionIDs = MissionMainLoader.GetMissionKindIDs();
        for (int i = 0; i < missionIDs.Count; i++)
        {
            if (MissionMainLoader.GetMissionMainRealData(missionIDs[i]).hasFinished)
                missionID = i + 1;
        }
        // When the last entry is finished, missionID equals the list count and there is no next
        // main mission.
        if (missionID >= missionIDs.Count)
            return false;
        MissionMainOriData missionData = MissionMainLoader.GetMissionOriData(missionID);
        // Returns true only when the next main mission is received in the current scene and its
        // giver effect has not been spawned.
        if (missionData.missionReceiveScene != GameSceneCtrl.GetCurrentScene())
            return false;
        if (missionMainEffect.ContainsKey(missionID))        
            return false;
        
        return true;
    }

    public void CheckMissionMainNav()
    {
        // Automatic main-mission guidance stays off while the player tracks a mission by hand,
        // while a mission is in progress, and while a replay is pending. The scene entrance hints
        // are cleared before those last two checks.
        if (ShouldNavMission)
            return;
        SceneInOutPosCtrl.GetInstance().DestroyMissionHints();
        if (IsInMission())
            return;
        if (GameDataSave.ShouldReplayMission)
            return;
        int missionID = 0;
        // Finds the next main mission the same way as IsMissionMainBeCoverd.
        List<int> missionIDs = MissionMainLoader.GetMissionKindIDs();
        for (int i = 0; i < missionIDs.Count; i++)
        {
            if (MissionMainLoader.GetMissionMainRealData(missionIDs[i]).hasFinished)
                missionID = i + 1;
        }
        if (missionID >= missionIDs.Count)
            return;
        MissionMainOriData missionData = MissionMainLoader.GetMissionOriData(missionID);
        if (missionData.missionReceiveScene == GameSceneCtrl.GetCurrentScene())
        {
            // In the right scene, navigation only starts once the giver effect exists.
            if (!missionMainEffect.ContainsKey(missionID))
                return;
            NavToDesPosition(missionData.missionRecPosType);
        }
        else
        {
            // In another scene, an entrance hint is placed and the mission entity is sent toward
            // the mission's receive scene.
            SceneInOutPosCtrl.GetInstance().CreateMissionHints(missionData.missionReceiveScene, MissionUnlockType.Main);
            NavToMissionScene(missionData.missionReceiveScene);
        }
    }

    /// <summary>
    /// 检查是否是需要导航的任务
    /// </summary>
    public void CheckShouldNavMission()
    {
        if (ShouldNavMission)
        {
            // Re-runs TrackMission with the stored type and ID. GenerateAppointMissionNPC returns
            // early when the giver already exists, so this does not spawn a second one.
            TrackMission(NavMissionType, NavMissionID);
        }
    }

    /// <summary>
    /// 开启任务的玩家导航
    /// </summary>
    /// <param name="missitionType"></param>
    /// <param name="missionID"></param>
    public void TrackMission(MissionUnlockType missitionType, int missionID)
    {
        // The tracking fields are stored first so that CheckShouldNavMission can replay the same
        // request later.
        ShouldNavMission = true;
        NavMissionType = missitionType;
        NavMissionID = missionID;
        MissionBaseOriData missionData = null;
        switch (missitionType)
        {
            case MissionUnlockType.Main:
                missionData = MissionMainLoader.GetMissionOriData(missionID);
                break;
            case MissionUnlockType.Branch:
                missionData = MissionBranchLoader.GetMissionBranchOriData(missionID);
                break;
            default:
                break;
        }

        // In the receive scene, the giver is spawned and the player is guided to its position.
        // Elsewhere, the player is guided to the scene first.
        if (missionData.missionReceiveScene == GameSceneCtrl.GetCurrentScene())
        {
            GenerateAppointMissionNPC(missitionType, missionID);
            NavToDesPosition(missionData.missionRecPosType);
        }
        else
        {
            SceneInOutPosCtrl.GetInstance().CreateMissionHints(missionData.missionReceiveScene, missitionType);
            NavToMissionScene(missionData.missionReceiveScene);
        }
        // Refreshes the replay-mission UI so it shows the tracking state that was just set.
        UI_Manage.GetInstance().uiReplayMissionCreator.UpdateState();
    }

    /// <summary>
    /// 取消任务的玩家导航
    /// </summary>
    public void TrackMissionCancel()
    {
        // ShouldNavMission must be false before CheckMissionMainNav runs, because that method
        // returns at once while a mission is being tracked.
        ShouldNavMission = false;
        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Idle);
        CheckMissionMainNav();
        UI_Manage.GetInstance().uiReplayMissionCreator.UpdateState();
    }

    /// <summary>
    /// 离开游戏场景
    /// </summary>
    public bool GameSceneExit(GameScenes scene)
    {
        // Returns true after opening the MissionGiveUp window when leaving through this exit would
        // abandon the current stage, and false when no confirmation is needed. GetCurMissionType
        // fills missionData through the ref parameter.
        MissionBaseOriData missionData = null;
        MissionType missionType = GetCurMissionType(ref missionData);
        switch (missionType)
        {
            case MissionType.ArriveDes:
                // Arrival stages only prompt for main mission 11.
                if (GameDataSave.ReceivedCurMissionMain && GameDataSave.MissionMainID == 11)
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI));
                    return true;
                }
                break;
            case MissionType.KillAllPeople:
                // Kill-all stages only prompt when leaving NoviceVillage.
                if (GameSceneCtrl.GetCurrentScene() == GameScenes.NoviceVillage)
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI));
                    return true;
                }
                break;
            case MissionType.FindHorse:
                // Find, kill and small-game stages prompt when the player is in the scene where
                // the stage takes place.
                MissionFindGoodsOriData missionFindData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (missionFindData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI));
                    return true;
                }
                break;
            case MissionType.KillEnemy:
                MissionKillEnemyOriData missionKillEnemyData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (missionKillEnemyData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI));
                    return true;
                }

                break;
            case MissionType.SmallGame:
                MissionSmallGameOriData missionSmallGameData = MissionSmallGameLoader.GetMissionSmallGameOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (missionSmallGameData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI));
                    return true;
                }
                break;
            case MissionType.RideHorseBack:
                // Leaving without a horse prompts, except in the Bar scene.
                if (GameCtrl.GetInstance().GetIsOnHorse() == false && GameSceneCtrl.GetCurrentScene() != GameScenes.Bar)
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI));
                    return true;
                }

                break;
            case MissionType.BringNpcBack:
                MissionBringBackOriData missionBringBackData = MissionBringBackLoader.GetMissionBringBackOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

                if (missionBringBackData.hasEnemy)
                {
                    MissionKillEnemyOriData missionKillData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionBringBackData.kill_enemy_id);
                    // When the escort has an enemy fight, leaving its scene while enemies remain
                    // prompts.
                    if (missionKillData.gameScene == GameSceneCtrl.GetCurrentScene() && GameCtrl.GetInstance().m_MissionEntity.GetEnemyLeft() > 0)
                    {
                        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI));
                        return true;
                    }
                }
                // GetNextScene gives the scene that lies on the way from here toward the escort's
                // destination. Taking any other exit prompts.
                GameScenes gameScene = GameSceneCtrl.GetNextScene(GameSceneCtrl.GetCurrentScene(), missionBringBackData.gameScene);
                if (gameScene != scene)
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI));
                    return true;
                }
                break;
            case MissionType.FindNpc:
                // Reuses missionFindData from the FindHorse case. A variable declared in a switch
                // section is in scope across the whole switch, and it is assigned again here.
                missionFindData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (missionFindData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI));
                    return true;
                }
                break;
        }
        // Any other stage type, or no blocking condition met, lets the player leave without a
        // prompt.
        return false;
    }

    /// <summary>
    /// 主线小阶段完成
    /// </summary>
    public void FinishedSmallStage()
    {
        // Restores the normal NPCs and police, and sends the mission entity to idle, before moving
        // on.
        RecoverNonNpcAndPolice();
        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Idle);
        int missionID = 0;
        MissionBaseOriData missionData = null;
        if (GameDataSave.ReceivedCurMissionMain)
        {
            missionID = GameDataSave.ReadMissionMainID();
            missionData = MissionMainLoader.GetMissionOriData(missionID);
        }
        else
        {
            missionID = GameDataSave.ReadMissionBranchID();
            missionData = MissionBranchLoader.GetMissionBranchOriData(missionID);
        }

        if (missionData == null)
            return;
        // An index already past the last stage leaves the method with no effect.
        if (GameDataSave.MissionTypeCurrentIndex >= missionData.missionTypes.Count)
            return;
        // Sets the delay in seconds before the success window appears. Arrival stages use 0.2,
        // small games 1.0, bring-booty stages 0.1, and every other type, KillEnemy included, keeps
        // 1.5.
        float waitTime = 1.5f;
        switch (missionData.missionTypes[GameDataSave.MissionTypeCurrentIndex])
        {
            case MissionType.ArriveDes:
            case MissionType.ArriveScene:
                waitTime = 0.2f;
                // Arrival stages also remove the destination hint, the drawn path and the
                // destination effect, and re-enable the horse-ride effect when a MiniGameCtrl
                // exists.
                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                MiniMapCtrl.Instance.ClearPath();
                GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect, 0);
                if (MiniGameCtrl.GetInstance() != null)
                {
                    MiniGameCtrl.GetInstance().EnableEffect(Effects.HorseRideEffect);
                }

                break;
            case MissionType.KillEnemy:
                break;
            case MissionType.SmallGame:
                waitTime = 1.0f;
                break;
            case MissionType.BringBootyBack:
                waitTime = 0.1f;
                break;
        }

        // Advances to the next stage; passing the last one completes the mission.
        GameDataSave.MissionTypeCurrentIndex++;
        if (GameDataSave.MissionTypeCurrentIndex >= missionData.missionTypes.Count)
        {
            // Main mission 11 ends the game directly: rewards are calculated, the mission is
            // cleared, and GameFinish is sent, all without the success window.
            if (GameDataSave.ReceivedCurMissionMain && missionID == 11)
            {
                UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();
                MissionSuccessCalculate();
                MissionSuccessClear();
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameFinish);
            }
            else
            {
                // Starts the coroutine by its name string, passing waitTime as its single
                // argument.
                StartCoroutine("FinishMission", waitTime);
            }
        }
        else
        {
            // Otherwise the next stage in the list is set up.
            ParseMission(false);
        }
    }

    /// <summary>
    /// 完成任务
    /// </summary>
    public IEnumerator FinishMission(float waitTime)
    {
        // The mission timer is disabled before the delay so it stops at once. The success window
        // appears after waitTime seconds.
        UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();
        yield return new WaitForSeconds(waitTime);
        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionSuccess, UIWindows.PlayingUI));
    }


    /// <summary>
    /// 完成任务结算
    /// </summary>
    public void MissionSuccessCalculate()
    {
        MissionUnlockType missionType = MissionUnlockType.Main;
        int missionID = GameDataSave.MissionMainID;
        // The branch flag decides which mission is being paid out. With no branch received, the
        // current main ID is used.
        if (GameDataSave.ReceivedCurMissionBranch)//判断当前任务是否已经是支线任务
        {
            missionType = MissionUnlockType.Branch;
            missionID = GameDataSave.MissionBranchID;
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_win, missionID);
        }
        else
        {
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_win, missionID);
        }

        List<int> dropGoodsIDs = new List<int>();
        List<int> dropGoodNums = new List<int>();
        List<int> specialGoodsIDs = new List<int>();
        List<int> specialGoodsNums = new List<int>();
        switch (missionType)
        {
            case MissionUnlockType.Main:
                MissionMainOriData missionData = MissionMainLoader.GetMissionOriData(missionID);
                MissionMainRealData missionMainData = MissionMainLoader.GetMissionMainRealData(missionID);
                // An already finished mission pays the replay rewards, up to two. A first clear
                // pays up to three rewards. Slots whose ID is 0 or less are skipped.
                if (missionMainData.hasFinished)
                {
                    if (missionData.replay_ID1 > 0)
                    {
                        dropGoodsIDs.Add(missionData.replay_ID1);
                        dropGoodNums.Add(missionData.replay_num1);
                    }
                    if (missionData.replay_ID2 > 0)
                    {
                        dropGoodsIDs.Add(missionData.replay_ID2);
                        dropGoodNums.Add(missionData.replay_num2);
                    }
                }
                else
                {
                    if (missionData.reward_ID1 > 0)
                    {
                        dropGoodsIDs.Add(missionData.reward_ID1);
                        dropGoodNums.Add(missionData.reward_num1);
                    }
                    if (missionData.reward_ID2 > 0)
                    {
                        dropGoodsIDs.Add(missionData.reward_ID2);
                        dropGoodNums.Add(missionData.reward_num2);
                    }
                    if (missionData.reward_ID3 > 0)
                    {
                        dropGoodsIDs.Add(missionData.reward_ID3);
                        dropGoodNums.Add(missionData.reward_num3);
                    }
                }

                // Each special objective pays at most once, guarded by its hasFinishedSpecial
                // flag. A slot set to Null is marked finished straight away, so it never pays.
                if (missionData.specialMission01 != MissionSpecial.Null)
                {
                    if (!missionMainData.hasFinishedSpecial1 && CheckSpecialFinished(missionData.specialMission01, missionData.special_01_para))
                    {
                        specialGoodsIDs.Add(missionData.special_ID1);
                        specialGoodsNums.Add(missionData.special_num1);
                        missionMainData.hasFinishedSpecial1 = true;
                    }
                }
                else
                {
                    missionMainData.hasFinishedSpecial1 = true;
                }
                if (missionData.specialMission02 != MissionSpecial.Null)
                {
                    if (!missionMainData.hasFinishedSpecial2 && CheckSpecialFinished(missionData.specialMission02, missionData.special_02_para))
                    {
                        specialGoodsIDs.Add(missionData.special_ID2);
                        specialGoodsNums.Add(missionData.special_num2);
                        missionMainData.hasFinishedSpecial2 = true;
                    }
                }
                else
                {
                    missionMainData.hasFinishedSpecial2 = true;
                }

                break;
            case MissionUnlockType.Branch:
                MissionBranchOriData missionBranchData = MissionBranchLoader.GetMissionBranchOriData(missionID);
                MissionBranchRealData missionBranchMainData = MissionBranchLoader.GetMissionBranchRealData(missionID);
                if (missionBranchMainData.hasFinished)
                {
                    if (missionBranchData.replay_ID1 > 0)
                    {
                        dropGoodsIDs.Add(missionBranchData.replay_ID1);
                        dropGoodNums.Add(missionBranchData.replay_num1);
                    }
                    if (missionBranchData.replay_ID2 > 0)
                    {
                        dropGoodsIDs.Add(missionBranchData.replay_ID2);
                        dropGoodNums.Add(missionBranchData.replay_num2);
                    }
                }
                else
                {
                    if (missionBranchData.reward_ID1 > 0)
                    {
                        dropGoodsIDs.Add(missionBranchData.reward_ID1);
                        dropGoodNums.Add(missionBranchData.reward_num1);
                    }
                    if (missionBranchData.reward_ID2 > 0)
                    {
                        dropGoodsIDs.Add(missionBranchData.reward_ID2);
                        dropGoodNums.Add(missionBranchData.reward_num2);
                    }
                    if (missionBranchData.reward_ID3 > 0)
                    {
                        dropGoodsIDs.Add(missionBranchData.reward_ID3);
                        dropGoodNums.Add(missionBranchData.reward_num3);
                    }
                }
                if (missionBranchData.specialMission01 != MissionSpecial.Null)
                {
                    // Branch missions follow the same special-objective rules, checked through the
                    // singleton instance.
                    if (!missionBranchMainData.hasFinishedSpecial1 && GetInstance().CheckSpecialFinished(missionBranchData.specialMission01, missionBranchData.special_01_para))
                    {
                        specialGoodsIDs.Add(missionBranchData.special_ID1);
                        specialGoodsNums.Add(missionBranchData.special_num1);
                        missionBranchMainData.hasFinishedSpecial1 = true;
                    }
                }
                else
                {
                    missionBranchMainData.hasFinishedSpecial1 = true;
                }
                if (missionBranchData.specialMission02 != MissionSpecial.Null)
                {
                    if (!missionBranchMainData.hasFinishedSpecial2 && GetInstance().CheckSpecialFinished(missionBranchData.specialMission02, missionBranchData.special_02_para))
                    {
                        specialGoodsIDs.Add(missionBranchData.special_ID2);
                        specialGoodsNums.Add(missionBranchData.special_num2);
                        missionBranchMainData.hasFinishedSpecial2 = true;
                    }
                }
                else
                {
                    missionBranchMainData.hasFinishedSpecial2 = true;
                }
                break;
            default:
                break;
        }
        // Gold rewards get the achievement bonus GetMoreGold as a fraction of the amount. For
        // example, 100 with 0.25 gives 125, and 7 with 0.15 gives 7 + (int)1.05 = 8, since the
        // bonus is truncated.
        for (int j = 0; j < dropGoodsIDs.Count; j++)
        {
            DropGoodsType dropType = GoodsLoader.GetGoodsOriData(dropGoodsIDs[j]).dropGoodsType;
            //金钱从成就获得
            if (dropType == DropGoodsType.Gold && GameCtrl.GetInstance() != null)
            {
                float _goldAchPct = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
                if (_goldAchPct > float.Epsilon)
                {
                    dropGoodNums[j] += (int)(_goldAchPct * dropGoodNums[j]);
                }
            }

            // Only the drop type and amount are passed on; the goods ID is used only to look up
            // that type.
            AddPlayerGoods(dropType, dropGoodNums[j]);
        }
        // Special rewards get the same gold bonus. Unlike the drops above, they are added without
        // an ID check.
        for (int j = 0; j < specialGoodsIDs.Count; j++)
        {
            DropGoodsType dropType = GoodsLoader.GetGoodsOriData(specialGoodsIDs[j]).dropGoodsType;
            //金钱从成就获得
            if (dropType == DropGoodsType.Gold && GameCtrl.GetInstance() != null)
            {
                float _goldAchPct = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
                if (_goldAchPct > float.Epsilon)
                {
                    specialGoodsNums[j] += (int)(_goldAchPct * specialGoodsNums[j]);
                }
            }
            AddPlayerGoods(dropType, specialGoodsNums[j]);
        }
    }

    /// <summary>
    /// 任务成功后的清除动作
    /// </summary>
    public void MissionSuccessClear()
    {
        if (GameDataSave.ReceivedCurMissionMain)
        {
            // Marking the mission finished here decides that the next payout for it uses replay
            // rewards.
            MissionMainLoader.GetMissionMainRealData(GameDataSave.MissionMainID).hasFinished = true;//将当前任务改为已完成

            DestroyMissionEffect(MissionUnlockType.Main, GameDataSave.MissionMainID);

            // MissionMainID moves to one past the index of the last finished entry, capped at
            // count minus 1. With 12 entries all finished, it becomes 12 and is capped to 11.
            List<int> missionIDs = MissionMainLoader.GetMissionKindIDs();
            for (int i = 0; i < missionIDs.Count; i++)
            {
                if (MissionMainLoader.GetMissionMainRealData(missionIDs[i]).hasFinished)
                    GameDataSave.MissionMainID = i + 1;
            }
            GameDataSave.MissionMainID = Mathf.Min(GameDataSave.MissionMainID, MissionMainLoader.GetMissionKindIDs().Count - 1);

            // Counts the finish toward the daily main-mission total and refreshes the mission
            // button.
            DailyMissionLoader.GetDailyMissionRealtimeData().FinishMainMissionNum++;
            UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
        }
        else
        {
            MissionBranchLoader.GetMissionBranchRealData(GameDataSave.MissionBranchID).hasFinished = true;//将当前任务改为已完成
            DestroyMissionEffect(MissionUnlockType.Branch, GameDataSave.MissionBranchID);
            DailyMissionLoader.GetDailyMissionRealtimeData().FinishSideMissionNum++;
        }
        // Both received flags and the stage index are reset, which leaves no active mission before
        // navigation is checked again.
        GameDataSave.MissionTypeCurrentIndex = 0;
        GameDataSave.ReceivedCurMissionMain = false;
        GameDataSave.ReceivedCurMissionBranch = false;
        UI_Manage.GetInstance().uiPlayingUICreator.UpdateMissionDescribeState();
        CheckMissionMainNav();
    }

    /// <summary>
    /// 新运行一天后初始化可以接取的任务
    /// </summary>
    public void InitNextMission()
    {
        // Re-initialises the main and branch missions that can be taken, then restarts guidance
        // toward the next main mission.
        InitMissionMain(false);
        InitMissionBranch(false);
        CheckMissionMainNav();
    }
}
