/*
 * Drives the story (main) mission and side (branch) missions for the current scene. It reads saved
 * progress from GameDataSave and places a receive marker effect, a minimap hint and a giver NPC
 * for the main mission and for each unlocked, unfinished branch mission here. It then builds the
 * scene for whichever step the received mission is on. A mission's steps are two parallel lists,
 * missionTypes and mission_IDs, indexed by GameDataSave.MissionTypeCurrentIndex. ParseMission
 * builds the current step and messages the mission FSM entity, or navigates toward the step's
 * scene. InitMissionData must run before ParseMission, because it caches the gameCtrl field that
 * the BringNpcBack step reads.
 */
using UnityEngine;
using valrovel;
using System.Collections;
using System.Collections.Generic;
public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    /// <summary>
    /// Static offset shared by all instances; it is not read anywhere in this class.
    /// </summary>
    public static Vector3 ShadowOffset = new Vector3(0, 0.03f, 0);
    private GameObject oldMissionPlayerParent;
    private UnityEngine.Object ShadowObject;
    private int CurPoliceLevel;
    /// <summary>
    /// Holds per-run mission state; SmallGame steps reset its small game part through
    /// ClearSmallGame before the mini game message is sent.
    /// </summary>
    public MissionData m_dMissionData = new MissionData();
    public MissionSpecialData m_dMissionSpecialData = new MissionSpecialData();
    /// <summary>
    /// Appended with the effect kind each time a main or branch receive marker is played during
    /// setup, in the same order as those markers are placed.
    /// </summary>
    private List<Effects> listEffects = new List<Effects>();
    /// <summary>
    /// Every scene position that gets a mission giver NPC or marker is appended here, once per
    /// placement, so the same position can appear more than once across passes.
    /// </summary>
    private List<ScenePosType> AllMissionPoss = new List<ScenePosType>();
    [HideInInspector]
    public Dictionary<int, Player> missionMainPlayer = new Dictionary<int, Player>();
    /// <summary>
    /// Maps a main mission ID to the scene position holding its marker. It is filled as soon as the
    /// marker is played, so InitMissionBranch can see it in the same pass, before any NPC coroutine
    /// finishes.
    /// </summary>
    public Dictionary<int, ScenePosType> missionMainEffect = new Dictionary<int, ScenePosType>();
    public Dictionary<int, Player> missionBranchPlayers = new Dictionary<int, Player>();
    /// <summary>
    /// Maps a branch mission ID to its marker position; InitMissionBranch checks it to avoid
    /// placing a second marker for the same ID.
    /// </summary>
    public Dictionary<int, ScenePosType> missionBranchEffect = new Dictionary<int, ScenePosType>();
    public List<Player> nonTaskPerNpcPlayers = new List<Player>();//任务无关角色
    public List<Player> nonTaskNonPerNpcPlayers = new List<Player>();//任务无关角色
    public List<Player> noneMissionAnimalPlayers = new List<Player>();//非任务马匹
    public List<Player> policePlayers = new List<Player>();//警察
    [HideInInspector]
    public Player TutorialEnemyPlayer;//刷新的入侵者
    /// <summary>
    /// Starts at 3 but is overwritten from GameSystemSetting every time InitMissionNpc runs.
    /// </summary>
    public static int MAX_POLICE_NUM = 3;                               //最大  警察数目
    public static bool ShouldNavMission = false;//是否应该寻路到前一个场景
    /// <summary>
    /// Together with ShouldNavMission and NavMissionID, these statics describe a pending navigation
    /// target and outlive scene reloads of this component.
    /// </summary>
    public static MissionUnlockType NavMissionType = MissionUnlockType.Main;
    public static int NavMissionID = 0;
    /// <summary>
    /// Delay in seconds before a chained KillEnemy step is parsed. ParseMission overwrites it from
    /// the next step's wait_time before WaitToParseNextMission reads it.
    /// </summary>
    private float waitTime = 30f;
    string ShowWords = string.Empty;
    public List<GameObject> dropItems = new List<GameObject>();
    private GameCtrl gameCtrl;
    public static MissionCtrl GetInstance()
    {
        return MonoInstance<MissionCtrl>.instance;
    }
    //初始化任务
    public void InitMissionData()
    {
        // gameCtrl is cached first so that later code in this class can use the field instead of
        // calling GameCtrl.GetInstance again.
        gameCtrl = GameCtrl.GetInstance();
        ReadGameData();
        oldMissionPlayerParent = new GameObject("old mission player"); //存储换场景主角功能暂时无用
        // From here on the enemy factory parents its spawned enemies under this new scene object
        // rather than leaving them at the hierarchy root.
        gameCtrl.m_pEnemyFactory.SetEnemyParent(oldMissionPlayerParent.transform, false);
    }
    
    //生成无任务npc和动物
    public void InitMissionNpc()
    {
        // The police cap is refreshed from the settings before any NPC is spawned.
        MAX_POLICE_NUM = GameSystemSetting.GetPoliceMaxNum();
        // Main setup runs before branch setup so that missionMainEffect already holds the main
        // marker's position when branches pick theirs. A branch sharing that position is then
        // skipped.
        InitMissionMain(true);
        InitMissionBranch(true);
        CheckShouldNavMission();
        InitNoTaskingAnimal();
        InitNoTaskingNpc();
        // The long-lived non-task NPCs are only spawned once the tutorial has been played; the
        // animals and roaming NPCs above are spawned in every case.
        if (GameDataSave.HasPlayedTutorial)
        {
            InitNoPermanentNpc();//长期非任务NPC
        }
        InitCollectableBox();
    }
    ///判断是否在进行章线任务
    public MissionState GetMissionMainState()
    {
        // The state depends only on the saved "received" flag, so this method can only produce
        // NoMission or DoingMission.
        MissionState resultState = MissionState.NoMission;
        {
            if (GameDataSave.ReceivedCurMissionMain)
                resultState = MissionState.DoingMission;
            else
                resultState = MissionState.NoMission;
        }
        return resultState;
    }
    ///判断是否在进行支线任务
    public MissionState GetMissionBranchState()
    {
        // Same mapping as GetMissionMainState, but driven by the branch flag.
        MissionState resultState = MissionState.NoMission;
        {
            if (GameDataSave.ReceivedCurMissionBranch)
                resultState = MissionState.DoingMission;
            else
                resultState = MissionState.NoMission;
        }
        return resultState;
    }
    public void InitMissionMain(bool firstTimeStart)
    {
        // Nothing about the main mission is set up when the settings hide it, including resuming a
        // received main mission.
        if (!GameSystemSetting.ShouldShowMainMission())
        {
            return;
        }
        #region 过完序章后，直接去棺材铺才触发开场白影响
        // When no main mission is received, the current ID is rebuilt from the finished flags.
        // Each finished kind at index i sets the ID to i + 1, so the last finished index wins. For
        // example, with 5 kinds where 0, 1 and 2 are finished, the ID becomes 3.
        if (!GameDataSave.ReceivedCurMissionMain)
        {
            List<int> kindIDs = MissionMainLoader.GetMissionKindIDs();
            for (int i = 0; i < kindIDs.Count; i++)
            {
                if (MissionMainLoader.GetMissionMainRealData(kindIDs[i]).hasFinished)
                {
                    GameDataSave.MissionMainID = i + 1;
                }
            }
            // Clamp so the ID never passes the last kind. With 5 kinds all finished, the loop
            // gives 5 and this lowers it to 4. With no kinds finished, the saved ID is kept,
            // subject to this clamp.
            GameDataSave.MissionMainID = Mathf.Min(GameDataSave.MissionMainID, kindIDs.Count - 1);
        }
        #endregion
        int curMissionMainID = GameDataSave.ReadMissionMainID();
        // An ID at or beyond the kind count means there is no main mission to place or resume.
        if (curMissionMainID >= MissionMainLoader.GetMissionKindIDs().Count)
        {
            return;
        }
        MissionState state = GetMissionMainState();
        MissionMainOriData mainMissionData = MissionMainLoader.GetMissionOriData(curMissionMainID);
        switch (state)
        {
            case MissionState.NoMission:
                if (IsInMission())
                {
                    return;
                }
                if (MissionMainLoader.GetMissionMainRealData(GameDataSave.MissionMainID).hasFinished)
                {
                    return;
                }
                // The marker, giver NPC and minimap hint are only built when the player is in the
                // mission's receive scene. Otherwise only the navigation check below runs.
                if (mainMissionData.missionReceiveScene == GameSceneCtrl.GetCurrentScene())
                {
                    Transform actPos = ScenePosCtrl.GetInstance().GetScenePos(mainMissionData.missionRecPosType);
                    if (actPos == null)
                    {
                        return;
                    }
                    // Any non-task NPC and effect already standing on the receive position are
                    // removed before the mission giver is placed there.
                    DestroyNPCPlayer(mainMissionData.missionRecPosType);
                    DestroyNpcEffct(mainMissionData.missionRecPosType);
                    AllMissionPoss.Add(mainMissionData.missionRecPosType);
                    listEffects.Add(Effects.MissionMainEffect);
                    GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionMainEffect, new EffectParam(actPos.position, Vector3.zero, -1, null, mainMissionData.missionRecPosType, true),
                    new ColliderMissionParam(MissionUnlockType.Main, GameDataSave.MissionMainID));
                    // Dictionary.Add throws when the key already exists, so this path may record a
                    // given main mission ID only once during the object's lifetime.
                    missionMainEffect.Add(GameDataSave.MissionMainID, mainMissionData.missionRecPosType);
                    // The giver is spawned by a coroutine, so it appears after this method
                    // returns. Its animal type is read from the non-task NPC table using the
                    // mission's animal ID.
                    StartCoroutine(GenerateMissionPerson(mainMissionData.mission_animal_ID, mainMissionData.missionRecPosType, false, GameDataSave.MissionMainID, MissionNpcType.MainMissionNPC,
                    NonTaskNpcLoader.GetNPCenemyOriData(mainMissionData.mission_animal_ID).animalType));
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.MissionMainPos, actPos.position, GameDataSave.MissionMainID));
                    // During the tutorial the hint is created but then hidden, so it exists and
                    // can be shown later without being regenerated.
                    if (!GameDataSave.HasPlayedTutorial)
                    {
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.SetHintsActive(MiniMapHintsType.MissionMainPos, null, false);
                    }
                    GameCtrl.GetInstance().m_MissionEntity.SetTargetPos(actPos.position);
                }
                CheckMissionMainNav();
                break;
            case MissionState.DoingMission:
                // A received main mission skips marker placement and goes straight to rebuilding
                // its current step.
                ParseMission(firstTimeStart);
                break;
        }
    }

    public void InitMissionBranch(bool firstTimeStart)
    {
        if (!GameSystemSetting.ShouldShowBranchMission())
        {
            return;
        }
        // Branch setup is abandoned entirely while a kill-all-people step is active.
        if (IsInMissionKillAllPeople())
            return;
        GameScenes curGameScene = GameSceneCtrl.GetCurrentScene();
        List<int> missionBranchAll = MissionBranchLoader.GetMissionBranchKindIDs();
        List<MissionBranchOriData> missionBranchList = new List<MissionBranchOriData>();
        // First pass: collect every branch whose receive scene is this scene, which is unfinished
        // and unlocked, and whose position no spawned main NPC already occupies.
        for (int i = 0; i < missionBranchAll.Count; i++)
        {
            MissionBranchOriData branchMissionData = MissionBranchLoader.GetMissionBranchOriData(missionBranchAll[i]);
            MissionBranchRealData realData = MissionBranchLoader.GetMissionBranchRealData(missionBranchAll[i]);
            bool hasMain = false;
            // Compares the branch's receive position with the AI position of each main mission
            // Player already registered, stopping at the first match.
            foreach (int item in missionMainPlayer.Keys)
            {
                if (missionMainPlayer[item].m_player.m_dPlayerBaseData.m_dAIdata.scenePosType == branchMissionData.missionRecPosType)
                {
                    hasMain = true;
                    break;
                }
            }
            if (hasMain)// 支线和主线条件冲突
            { continue; }
            if (branchMissionData.missionReceiveScene == curGameScene && !realData.hasFinished && MissionBranchLoader.IfMissionUnlock(missionBranchAll[i]))
            {
                missionBranchList.Add(branchMissionData);
            }
        }
        // Second pass: place markers for the collected branches. It stops as soon as IsInMission
        // reports true, so later branches in the list get nothing.
        for (int i = 0; i < missionBranchList.Count; i++)
        {
            if (IsInMission())
            {
                break;
            }
            // The branch the player has already received gets no new receive marker; its current
            // step is handled by ParseMission below instead.
            if (GameDataSave.ReceivedCurMissionBranch)
            {
                if (missionBranchList[i].ID == GameDataSave.MissionBranchID)
                {
                    continue;
                }
            }
            // Checks the main marker map rather than the main NPC map, because the main marker map
            // is filled synchronously and so covers markers placed earlier in this same
            // InitMissionNpc call.
            bool hasMainEffect = false;
            foreach (int item in missionMainEffect.Keys)
            {
                if (missionMainEffect[item] == missionBranchList[i].missionRecPosType)
                {
                    hasMainEffect = true;
                    break;
                }
            }
            // A branch that already owns a marker only gets its minimap hint re-created, and only
            // when the UI does not already hold a hint for that ID.
            if (missionBranchEffect.ContainsKey(missionBranchList[i].ID))
            {
                if (!UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.ContainMissionHint(MiniMapHintsType.MissionBranchPos, missionBranchList[i].ID))
                {
                    Transform actPos = ScenePosCtrl.GetInstance().GetScenePos(missionBranchList[i].missionRecPosType);
                    if (actPos != null)
                    {
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.MissionBranchPos, actPos.position, missionBranchList[i].ID));
                    }
                }
            }
            // A new marker is placed only for branches without one, at a position the main mission
            // has not claimed. Because of the ContainsKey check, the Add below cannot hit a
            // duplicate key.
            if (!missionBranchEffect.ContainsKey(missionBranchList[i].ID) && !hasMainEffect)
            {
                // The position is cleared before the transform lookup, so an occupying NPC and
                // effect are removed even when the position transform is missing and the branch is
                // skipped.
                DestroyNPCPlayer(missionBranchList[i].missionRecPosType);
                DestroyNpcEffct(missionBranchList[i].missionRecPosType);
                Transform actPos = ScenePosCtrl.GetInstance().GetScenePos(missionBranchList[i].missionRecPosType);
                if (actPos == null)
                {
                    continue;
                }

                AllMissionPoss.Add(missionBranchList[i].missionRecPosType);
                StartCoroutine(GenerateMissionPerson(missionBranchList[i].mission_animal_ID, missionBranchList[i].missionRecPosType, false, missionBranchList[i].ID, MissionNpcType.BranchMissionNPC,
                NonTaskNpcLoader.GetNPCenemyOriData(missionBranchList[i].mission_animal_ID).animalType));
                listEffects.Add(Effects.MissionBranchEffect);
                GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionBranchEffect, new EffectParam(actPos.position, Vector3.zero, -1, null, missionBranchList[i].missionRecPosType, true),
                new ColliderMissionParam(MissionUnlockType.Branch, missionBranchList[i].ID));
                missionBranchEffect.Add(missionBranchList[i].ID, missionBranchList[i].missionRecPosType);

                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.MissionBranchPos, actPos.position, missionBranchList[i].ID));
            }
        }
        // After the markers are placed, a received branch mission has its current step built.
        // Because GetMissionType prefers the main mission, this parses the main mission's step
        // when both flags are set.
        MissionState state = GetMissionBranchState();
        switch (state)
        {
            case MissionState.NoMission:
                break;
            case MissionState.DoingMission:
                ParseMission(firstTimeStart);
                break;
        }
    }

    //获取当前任务类型
    MissionType GetMissionType(ref MissionBaseOriData missionData, int index)
    {
        // Returns Null when neither flag is set, leaving missionData as the caller passed it.
        if (!GameDataSave.ReceivedCurMissionMain && !GameDataSave.ReceivedCurMissionBranch)
        {
            return MissionType.Null;
        }
        // The main mission takes priority: the branch data is only loaded when no main mission is
        // received.
        if (GameDataSave.ReceivedCurMissionMain)
        {
            int curMissionMainID = GameDataSave.ReadMissionMainID();
            missionData = MissionMainLoader.GetMissionOriData(curMissionMainID);
            // An index past the end of the step list yields Null. For example, with 3 steps
            // (indices 0 to 2), index 3 returns Null, which callers treat as no step.
            if (index >= missionData.missionTypes.Count)
            {
                return MissionType.Null;
            }
        }
        else
        {
            int curMissionBranchID = GameDataSave.ReadMissionBranchID();
            missionData = MissionBranchLoader.GetMissionBranchOriData(curMissionBranchID);
            if (index >= missionData.missionTypes.Count)
            {
                return MissionType.Null;
            }
        }
        return missionData.missionTypes[index];
    }
    //获取当前任务类型
    public MissionType GetCurMissionType()
    {
        MissionBaseOriData missionData = null;
        // missionData starts as null and is filled by GetMissionType when a mission is received,
        // but it is discarded here.
        return GetMissionType(ref missionData, GameDataSave.MissionTypeCurrentIndex);
    }
    public MissionType GetCurMissionType(ref MissionBaseOriData missionData)
    {
        return GetMissionType(ref missionData, GameDataSave.MissionTypeCurrentIndex);
    }

    /// <summary>
    /// The parameter name shadows the waitTime field, so this method only writes the caller's
    /// variable; ParseMission copies it into the field itself.
    /// </summary>
    public bool IsNextKillEnemyContinue(ref float waitTime)
    {
        MissionBaseOriData missionData = null;
        // Looks one step ahead. The KillEnemy row is loaded with the ID at that same index,
        // because the type and ID lists are parallel.
        int index = GameDataSave.MissionTypeCurrentIndex + 1;
        MissionType type = GetMissionType(ref missionData, index);
        switch (type)
        {
            case MissionType.KillEnemy:
                MissionKillEnemyOriData killEnemyData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionData.mission_IDs[index]);
                waitTime = killEnemyData.wait_time;
                // Only a positive wait makes the next kill step start on a timer. With wait_time
                // 0, the next step must be reached through the normal step completion path.
                return waitTime > 0f;
        }
        return false;
    }

    void ParseMission(bool firstTimeStart)
    {
        // The mission description UI is refreshed before the step is built, including when the
        // step type turns out to be Null and no case matches.
        UI_Manage.GetInstance().uiPlayingUICreator.UpdateMissionDescribeState();
        MissionBaseOriData missionData = null;
        MissionType curType = GetCurMissionType(ref missionData);
        switch (curType)
        {
            // Each step case follows the same pattern: it loads the step's row from its loader
            // using mission_IDs at the current index. If the row's scene is the current scene, it
            // builds the step and messages the mission entity; otherwise it navigates to that
            // scene.
            case MissionType.ArriveDes:
                SavePlayerState();
                if (MiniGameCtrl.GetInstance() != null)
                {
                    MiniGameCtrl.GetInstance().DisableEffect(Effects.HorseRideEffect);
                }
                MissionArriveDesOriData arriveDesData = MissionArriveDesLoader.GetMissionArriveDesOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (arriveDesData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    Debug.Log(arriveDesData.scenePosType.ToString());
                    // The destination position feeds three things: the mission entity's target, a
                    // destination effect with no scene position key, and an arrival hint on the
                    // minimap.
                    Vector3 maskVec = ScenePosCtrl.GetInstance().GetScenePos(arriveDesData.scenePosType).position;
                    GameCtrl.GetInstance().m_MissionEntity.SetTargetPos(maskVec);
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_RunToDes);
                    GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.DestinationEffect, new EffectParam(maskVec, Vector3.zero, -1, null, ScenePosType.Null, true));
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, maskVec));
                }
                else
                {
                    NavToMissionScene(arriveDesData.gameScene);
                }
                break;
            case MissionType.ArriveScene:
                SavePlayerState();
                MissionArriveSceneOriData arriveSceneData = MissionArriveSceneLoader.GetMissionArriveSceneOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (arriveSceneData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    // Arriving in the required scene is the whole objective, so being there
                    // already completes the step at once.
                    FinishedSmallStage();
                }
                else
                {
                    NavToMissionScene(arriveSceneData.gameScene);
                }
                break;
            case MissionType.KillEnemy:
                // Non-mission NPCs and police are hidden before enemies are spawned, in both the
                // in-scene and navigation cases.
                HideNonNpcAndPolice();
                MissionKillEnemyOriData killEnemyData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                bool isPreKillEnemy = false;
                // Consecutive kill steps count as one fight. If the previous step was also
                // KillEnemy, the player state is not saved again. For example, with types
                // [ArriveDes, KillEnemy, KillEnemy], index 2 skips the save. The index >= 1 test
                // prevents reading index -1 at the start.
                if (GameDataSave.MissionTypeCurrentIndex >= 1 && missionData.missionTypes[GameDataSave.MissionTypeCurrentIndex - 1] == MissionType.KillEnemy)
                {
                    isPreKillEnemy = true;
                }
                if (!isPreKillEnemy)
                {
                    SavePlayerState();
                }
                if (killEnemyData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    if (EnemyPosCtrl.GetInstance() != null)
                    {
                        // Previously claimed enemy positions are cleared before the new enemies
                        // are generated, so the new wave can reuse them.
                        EnemyPosCtrl.GetInstance().ClearHasEnemy();
                    }
                    StartCoroutine(GenerateEnemyModel(killEnemyData.enemyTypes, killEnemyData.enemy_IDs, killEnemyData.scenePosType));
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_KillEnemy);
                }
                else
                {
                    NavToMissionScene(killEnemyData.gameScene);
                }
                #region 连续杀敌
                float nextWaitTime = 0;
                // For a chained kill step with a positive wait, the wait is stored in the field
                // and a named coroutine is started with the next index. Starting it by name also
                // allows StopCoroutine by the same string.
                if (IsNextKillEnemyContinue(ref nextWaitTime))
                {
                    waitTime = nextWaitTime;
                    StartCoroutine("WaitToParseNextMission", GameDataSave.MissionTypeCurrentIndex + 1);
                }
                #endregion
                break;
            case MissionType.KillAllPeople:
                SavePlayerState();
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_KillAllPeople);

                {
                    #region 任务目标----非特定NPC处理
                    // Persistent non-task NPCs become kill targets: their colliders are put into a
                    // combat region and their transforms moved to the enemy layer. Each also gets
                    // an enemy minimap hint and a health bar at its neck, filled with its current
                    // and maximum blood.
                    for (int i = 0; i < nonTaskPerNpcPlayers.Count; i++)
                    {
                        GameRegion.SetColliderRegion(nonTaskPerNpcPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.modelType, nonTaskPerNpcPlayers[i]);
                        // GetComponentsInChildren includes the root transform itself but skips
                        // inactive children, so only active parts are moved to the enemy layer.
                        foreach (var item in nonTaskPerNpcPlayers[i].transform.GetComponentsInChildren<Transform>())
                        {
                            item.gameObject.layer = GameCtrl.EnemyLayer;
                        }
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, nonTaskPerNpcPlayers[i].Root));
                        UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(nonTaskPerNpcPlayers[i].Neck);
                        UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(nonTaskPerNpcPlayers[i].Neck, nonTaskPerNpcPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood, nonTaskPerNpcPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);

                    }
                    #endregion
                    #region 非任务目标游走NPC            
                    // Roaming non-task NPCs are only marked on the minimap; their layer and
                    // colliders are left unchanged.
                    for (int i = 0; i < nonTaskNonPerNpcPlayers.Count; i++)
                    {
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, nonTaskNonPerNpcPlayers[i].Root));

                    }
                }
                    #endregion
                break;
            ///小游戏
            case MissionType.SmallGame:
                SavePlayerState();
                MissionSmallGameOriData smallGameData = MissionSmallGameLoader.GetMissionSmallGameOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (smallGameData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    m_dMissionData.ClearSmallGame();
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_PlaySmallGame);
                }
                else
                {
                    NavToMissionScene(smallGameData.gameScene);
                }
                break;
            case MissionType.FindHorse:
                SavePlayerState();
                MissionFindGoodsOriData findHorseData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (findHorseData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    // A mounted player is dismounted first, with the flag cleared, the gun moved
                    // to the foot mount, animations reset, the camera retargeted and the on-foot
                    // FSM message sent. After that the player's own horse is hidden in every case.
                    if (GameCtrl.GetInstance().GetIsOnHorse())
                    {
                        MyCtrlPlayer myCtrlPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;
                        myCtrlPlayer.SetPlayerOffHorse();
                        GameCtrl.GetInstance().SetIsOnHorse(false);
                        myCtrlPlayer.ctrlPlayer.MountGunToFoot();
                        myCtrlPlayer.ctrlPlayer.animationCtrl.StopAnimationLayer1();
                        myCtrlPlayer.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0, AnimationType.Idle_01);
                        myCtrlPlayer.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
                        myCtrlPlayer.myHorse.animationCtrl.StopAnimationLayer1();
                        GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1f);
                        MessageDispatcher.Instance.DispatchMsg(myCtrlPlayer.ID(), myCtrlPlayer.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
                    }
                    GameCtrl.GetInstance().myHorse.SetActive(false);
                    StartCoroutine(GenerateMissionFindAnimals(findHorseData, findHorseData.scenePosType));
                }
                else
                {
                    NavToMissionScene(findHorseData.gameScene);
                }
                break;
            case MissionType.RideHorseBack:
                SavePlayerState();
                #region 前置任务找到酒吧顺其自然回到该剧情和场景
                // In the Bar scene nothing more is set up for this step.
                if (GameSceneCtrl.GetCurrentScene() == GameScenes.Bar)
                {
                    return;
                }
                #endregion
                // The horse to ride back comes from the first FindHorse step of this mission. If
                // there is none, index 0 is used.
                int findHorseIndex = 0;
                for (int i = 0; i < missionData.mission_IDs.Count; i++)
                {
                    if (missionData.missionTypes[i] == MissionType.FindHorse)
                    {
                        findHorseIndex = i;
                        break;
                    }
                }
                MissionFindGoodsOriData findHorseData2 = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[findHorseIndex]);
                // The found step's goods ID is looked up as an animal, and that animal's type is
                // used to restyle the player's horse.
                AnimalOriData horseData1 = AnimalLoader.GetAnimalOriData(findHorseData2.goods_ID);
                StartCoroutine(ChangeHorseClothes(horseData1.animalType));
                GameCtrl.GetInstance().SetHorseParam(3);
                // The player's own horse becomes the mission target for this step.
                GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(GameCtrl.GetInstance().myHorse);
                // The giver is respawned at the receive position only when the player is in the
                // receive scene. The step has no navigation fallback when the player is elsewhere.
                if (missionData.missionReceiveScene == GameSceneCtrl.GetCurrentScene())
                {
                    AllMissionPoss.Add(missionData.missionRecPosType);
                    StartCoroutine(GenerateMissionPerson(missionData.mission_animal_ID, missionData.missionRecPosType, true, missionData.ID, missionData.isMissionMain ? MissionNpcType.MainMissionNPC : MissionNpcType.BranchMissionNPC,
                    NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType));
                    Transform actPos = ScenePosCtrl.GetInstance().GetScenePos(missionData.missionRecPosType);
                    if (actPos == null)
                    {
                        return;
                    }
                }
                break;
            case MissionType.FindNpc:
                SavePlayerState();
                findHorseData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (findHorseData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    StartCoroutine(GenerateMissionFindAnimals(findHorseData, findHorseData.scenePosType));
                    // A find step can also carry enemies, referenced through kill_enemy_id and
                    // spawned the same way as a KillEnemy step.
                    if (findHorseData.hasEnemy)
                    {
                        HideNonNpcAndPolice();
                        if (EnemyPosCtrl.GetInstance() != null)
                        {
                            EnemyPosCtrl.GetInstance().ClearHasEnemy();
                        }
                        MissionKillEnemyOriData killEnemyDataFind = MissionKillEnemyLoader.GetMissionKillEnemyOriData(findHorseData.kill_enemy_id);
                        StartCoroutine(GenerateEnemyModel(killEnemyDataFind.enemyTypes, killEnemyDataFind.enemy_IDs, killEnemyDataFind.scenePosType));
                    }
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_SaveNpc);
                }
                else
                {
                    NavToMissionScene(findHorseData.gameScene);
                }
                break;
            case MissionType.FindGoods:
                // Non-task collectable boxes are removed before the mission's goods bottle is
                // generated, and the bottle's collectable ID becomes the mission entity's target.
                DestroyAllNonTaskBox();
                SavePlayerState();
                findHorseData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (findHorseData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    CollectableOriData findGoodBottle = CollectableLoader.GetCollectableOriData(findHorseData.goods_ID);
                    GenerateCollectableBottle(findGoodBottle);
                    GameCtrl.GetInstance().m_MissionEntity.SetTargetID(findGoodBottle.ID);
                    if (findHorseData.hasEnemy)
                    {
                        HideNonNpcAndPolice();
                        if (EnemyPosCtrl.GetInstance() != null)
                        {
                            EnemyPosCtrl.GetInstance().ClearHasEnemy();
                        }
                        MissionKillEnemyOriData killEnemyDataFind = MissionKillEnemyLoader.GetMissionKillEnemyOriData(findHorseData.kill_enemy_id);
                        StartCoroutine(GenerateEnemyModel(killEnemyDataFind.enemyTypes, killEnemyDataFind.enemy_IDs, killEnemyDataFind.scenePosType));
                    }

                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_FindGoods);
                }
                else
                {
                    NavToMissionScene(findHorseData.gameScene);
                }
                break;
            case MissionType.BringBootyBack:
                SavePlayerState();
                MissionBringBackOriData bringBootyBackData = MissionBringBackLoader.GetMissionBringBackOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (bringBootyBackData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    // The giver returns to the mission's receive position to take the booty.
                    // Without that position transform nothing is spawned and no message is sent.
                    Transform actPos = ScenePosCtrl.GetInstance().GetScenePos(missionData.missionRecPosType);
                    if (actPos == null)
                    {
                        return;
                    }
                    AllMissionPoss.Add(missionData.missionRecPosType);
                    StartCoroutine(GenerateMissionPerson(missionData.mission_animal_ID, missionData.missionRecPosType, true, missionData.ID, missionData.isMissionMain ? MissionNpcType.MainMissionNPC : MissionNpcType.BranchMissionNPC,
                    NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType));
                    if (missionData.isMissionMain)
                    {
                        GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionMainEffect, new EffectParam(actPos.position, Vector3.zero, -1, null, missionData.missionRecPosType, true),
                        new ColliderMissionParam(MissionUnlockType.Main, missionData.ID));
                        // Main markers are keyed by the saved main ID and branch markers by the
                        // mission's own ID. Dictionary.Add throws if that key is already recorded.
                        missionMainEffect.Add(GameDataSave.MissionMainID, missionData.missionRecPosType);
                    }
                    else
                    {
                        GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionBranchEffect, new EffectParam(actPos.position, Vector3.zero, -1, null, missionData.missionRecPosType, true),
                        new ColliderMissionParam(MissionUnlockType.Branch, missionData.ID));
                        missionBranchEffect.Add(missionData.ID, missionData.missionRecPosType);
                    }
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_BringBootyBack);
                }
                else
                {
                    NavToMissionScene(bringBootyBackData.gameScene);
                }
                break;
            case MissionType.BringNpcBack:
                SavePlayerState();
                bringBootyBackData = MissionBringBackLoader.GetMissionBringBackOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                // -1 marks that no FindNpc step was found. Unlike the ride-back case, the step is
                // then abandoned without sending any message.
                findHorseIndex = -1;
                for (int i = 0; i < missionData.mission_IDs.Count; i++)
                {
                    if (missionData.missionTypes[i] == MissionType.FindNpc)
                    {
                        findHorseIndex = i;
                        break;
                    }
                }
                if (findHorseIndex == -1)
                {
                    return;
                }
                AllMissionPoss.Add(missionData.missionRecPosType);
                MissionFindGoodsOriData findHorseData1 = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[findHorseIndex]);
                AnimalOriData horseData = AnimalLoader.GetAnimalOriData(findHorseData1.goods_ID);
                // The existing target is only reused when its animal type matches the one from the
                // FindNpc step. Otherwise a fresh companion is generated and the
                // FollowPlayerToDest message goes to nobody.
                Player findPlayer = gameCtrl.m_MissionEntity.GetTargetPlayer();
                if (findPlayer == null || findPlayer.m_player.m_dPlayerBaseData.m_dAIdata.animalType != horseData.animalType)
                {
                    findPlayer = null;
                    StartCoroutine(GenerateMissionBringBackAnimals(findHorseData1, ScenePosType.Null));
                }
                else
                {
                    MessageDispatcher.Instance.DispatchMsg(-1, findPlayer.m_player.ID(), FSMMessageType.FollowPlayerToDest);
                }
                if (bringBootyBackData.hasEnemy)
                {
                    HideNonNpcAndPolice();
                    MissionKillEnemyOriData killEnemyData1 = MissionKillEnemyLoader.GetMissionKillEnemyOriData(bringBootyBackData.kill_enemy_id);
                    // Enemies spawn only when their own scene matches the current one. The
                    // non-mission NPCs and police are still hidden when it does not.
                    if (killEnemyData1.gameScene == GameSceneCtrl.GetCurrentScene())
                    {
                        if (EnemyPosCtrl.GetInstance() != null)
                        {
                            EnemyPosCtrl.GetInstance().ClearHasEnemy();
                        }
                        StartCoroutine(GenerateEnemyModel(killEnemyData1.enemyTypes, killEnemyData1.enemy_IDs, killEnemyData1.scenePosType));
                    }
                }
                // The giver and marker are placed at the bring-back position rather than the
                // receive position, and only in this step's scene.
                if (bringBootyBackData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    Transform actPos = ScenePosCtrl.GetInstance().GetScenePos(bringBootyBackData.scenePosType);
                    if (actPos == null)
                    {
                        return;
                    }
                    StartCoroutine(GenerateMissionPerson(missionData.mission_animal_ID, bringBootyBackData.scenePosType, true, missionData.ID, missionData.isMissionMain ? MissionNpcType.MainMissionNPC : MissionNpcType.BranchMissionNPC,
                    NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType));
                    if (missionData.isMissionMain)
                    {
                        GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionMainEffect, new EffectParam(actPos.position, Vector3.zero, -1, null, bringBootyBackData.scenePosType, true),
                        new ColliderMissionParam(MissionUnlockType.Main, missionData.ID));
                        missionMainEffect.Add(GameDataSave.MissionMainID, bringBootyBackData.scenePosType);
                    }
                    else
                    {
                        GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionBranchEffect, new EffectParam(actPos.position, Vector3.zero, -1, null, bringBootyBackData.scenePosType, true),
                        new ColliderMissionParam(MissionUnlockType.Branch, missionData.ID));
                        missionBranchEffect.Add(missionData.ID, bringBootyBackData.scenePosType);
                    }
                }
                // Sent even when the player is in another scene, because this case has no
                // navigation fallback. It is skipped only when the early returns above are taken.
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_BringNpcBack);
                break;
        }
    }

    public IEnumerator WaitToParseNextMission(int nextIndex)
    {
        yield return new WaitForSeconds(waitTime);
        // The step advances only if no other path has already moved past the current index during
        // the wait. For example, with nextIndex 3 and index still 2 after the delay, the index
        // becomes 3 and that step is parsed; at index 3 or higher nothing happens.
        if (nextIndex > GameDataSave.MissionTypeCurrentIndex)
        {
            GameDataSave.MissionTypeCurrentIndex = GameDataSave.MissionTypeCurrentIndex + 1;
            ParseMission(false);
        }
    }

    bool ShouldShowHints;
    float ShowTime;
    void DealHints(bool _isFirstStart, string _words, float _showTime)
    {
        // On a first start the hint is queued for GameSceneAfterLoad instead of being shown at
        // once. A later call before the scene loads replaces the queued words and time.
        if (_isFirstStart)
        {
            ShouldShowHints = true;
            ShowWords = _words;
            ShowTime = _showTime;
        }
        else
        {
            UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(_words, _showTime);
        }
    }

    public void GameSceneAfterLoad()
    {
        if (ShouldShowHints)
        {
            // The flag is cleared before playing, so each queued hint is shown at most once per
            // queuing.
            ShouldShowHints = false;
            UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(ShowWords, ShowTime);
        }
    }

}
