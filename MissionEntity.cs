/*
 * Holds the state of one running mission and drives it through a state machine. MissionEntityData
 * bundles the machine, two time regulators, the current sub-state for each mission kind, the
 * current targets and the list of enemies still to deal with. MissionEntity creates the machine
 * with a global state and an initial state, and advances it once per MyUpdate call. It forwards
 * incoming telegrams to the machine. Its helpers set targets, track enemies and handle the horse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the data for one mission entity. There is one current-state field for each mission kind,
/// so each kind keeps its own progress value.
/// </summary>
public class MissionEntityData {
    public StateMachine<MissionEntity> m_pStateMachine;
    public FlexibleTimeRegulator m_tTimeRegulator;
    public FlexibleTimeRegulatorFirstTime m_tFirstTimeRegulator;
    public MissionStates.RunToDestinationStates m_sCurRunToDestState;
    public MissionStates.RunToSceneStates m_sCurRunToSceneState;
    public MissionStates.FindHorseStates m_sCurFindHorseState;
    public MissionStates.BringHorseBackStates m_sCurBringHorseBack;
    public MissionStates.BringBootyBackStates m_sCurBringBootyBack;
    public MissionStates.KillEnemyStates m_sCurKillEnemyState;
    public MissionStates.SmallGameStates m_sCurSmallGameState;
    public MissionStates.SaveNpcStates m_sCurSaveNpcStates;
    public MissionStates.BringNpcBackStates m_sCurBringNpcBack;
    public MissionStates.FindGoodsStates m_sCurFindGoodsStates;
    public MissionStates.KillAllPeopleStates m_sCurKillAllPeopleState;
    public bool m_bTag;
    public bool FinishedTouchHorse;
    public bool FinishedGetOffHorse;
    public List<PlayerBase> enemyList;
    public GameScenes m_dTargetScene;
    public Vector3 m_dTargetPos;
    public Player m_dTargetPlayer;
    public Player m_dMissionPlayer;
    public GameObject m_dTargetGameObject;
    public int m_dTargetID;
    public List<int> m_dDropThingsList = new List<int>();

    /// <summary>
    /// The state machine is not created here; MissionEntity builds it after this object exists,
    /// because the machine needs the entity as its owner.
    /// </summary>
    public MissionEntityData() {
        m_tTimeRegulator = new FlexibleTimeRegulator();
        m_tFirstTimeRegulator = new FlexibleTimeRegulatorFirstTime();
        enemyList = new List<PlayerBase>();
    }
}

public class MissionEntity : BaseEntity {
    public MissionEntityData m_dMissiondata;
    public MissionCtrl missionCtrl;
    /// <summary>
    /// The global state runs alongside whatever current state is active, and every new mission
    /// starts in InitialState.
    /// </summary>
    public MissionEntity(MissionCtrl _missionCtrl) {
        m_dMissiondata = new MissionEntityData();
        missionCtrl = _missionCtrl;
        m_dMissiondata.m_pStateMachine = new StateMachine<MissionEntity>(this);
        m_dMissiondata.m_pStateMachine.SetGlobalState(MissionStates.GlobalPlayerState.Instance);
        m_dMissiondata.m_pStateMachine.SetCurrentState(MissionStates.InitialState.Instance);
    }

    /// <summary>
    /// Advances the state machine by one tick; it is meant to be called once per frame by the
    /// owner.
    /// </summary>
    public void MyUpdate() {
        if (m_dMissiondata.m_pStateMachine != null) {
            m_dMissiondata.m_pStateMachine.Update();
        }
    }

    public override bool HandleMessage(Telegram msg) {
        // Telegrams from the MessageDispatcher are answered by the active states through the state
        // machine.
        return m_dMissiondata.m_pStateMachine.HandleMessage(msg);
    }

    public StateMachine<MissionEntity> GetFSM() {
        return m_dMissiondata.m_pStateMachine;
    }

    public void SetTargetScene(GameScenes scene) {
        m_dMissiondata.m_dTargetScene = scene;
    }

    public void SetTargetPos(Vector3 pos) {
        m_dMissiondata.m_dTargetPos = pos;
    }

    public void SetTargetPlayer(Player player) {
        m_dMissiondata.m_dTargetPlayer = player;
    }

    public Player GetTargetPlayer() {
        return m_dMissiondata.m_dTargetPlayer;
    }

    public void SetTargetGameObject(GameObject target) {
        m_dMissiondata.m_dTargetGameObject = target;
    }

    public GameObject GetTargetGameObject() {
        return m_dMissiondata.m_dTargetGameObject;
    }

    public void SetTargetID(int ID) {
        m_dMissiondata.m_dTargetID = ID;
    }

    public int GetTargetID() {
        return m_dMissiondata.m_dTargetID;
    }

    public void SetMissionPlayer(Player missionPlayer) {
        m_dMissiondata.m_dMissionPlayer = missionPlayer;
    }

    public bool ContainEnemy(PlayerBase playerBase) {
        return m_dMissiondata.enemyList.Contains(playerBase);
    }

    /// <summary>
    /// Returns on the first enemy whose model type is Zombies; an empty list gives false.
    /// </summary>
    public bool ContainZombies(){
        for (int i = 0; i < m_dMissiondata.enemyList.Count; i++)
        {
            if (m_dMissiondata.enemyList[i].m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.Zombies){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both Ogre and OgreBoss model types count as an ogre.
    /// </summary>
    public bool ContainOgre()
    {
        ModelBonesType type;
        for (int i = 0; i < m_dMissiondata.enemyList.Count; i++)
        {
            type = m_dMissiondata.enemyList[i].m_dPlayerBaseData.m_dProperty.modelType;
            if (type == ModelBonesType.Ogre || type == ModelBonesType.OgreBoss){
                return true;
            }
        }
        return false;
    }

    public void AddEnemy(PlayerBase playerBase) {
        m_dMissiondata.enemyList.Add(playerBase);
    }
    public void DeleteEnemy(PlayerBase playerBase) {
        m_dMissiondata.enemyList.Remove(playerBase);
    }

    public int GetEnemyLeft() {
        return m_dMissiondata.enemyList.Count;
    }
    /// <summary>
    /// Counts only enemies of the given model type, for example two zombies and one ogre give 2 for
    /// Zombies.
    /// </summary>
    public int GetEnemyLeft(ModelBonesType modelBoneType) {
        int result = 0;
        for (int i = 0; i < m_dMissiondata.enemyList.Count; i++)
        {
            if (m_dMissiondata.enemyList[i].m_dPlayerBaseData.m_dProperty.modelType == modelBoneType) {
                result++;
            }
        }
        return result;
    }

    public bool ShouldHintRideHorse() {
        if (GameCtrl.GetInstance().GetIsOnHorse()) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Removes the arrival-position hint and the minimap path. It then moves the saved mission-type
    /// index back by one and sends Mission_FindHorse to this same entity, so the state machine
    /// moves into the find-horse step.
    /// </summary>
    public void BackToFindHorse() {
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
        MiniMapCtrl.Instance.ClearPath();
        GameDataSave.MissionTypeCurrentIndex--;
        MessageDispatcher.Instance.DispatchMsg(ID(), ID(), FSMMessageType.Mission_FindHorse);
    }

    /// <summary>
    /// Replaces the player's horse with a mission animal cloned from it. The clone is placed at the
    /// old horse's position and heading and registered as the mission player's horse. The original
    /// horse is hidden, moved to the MyHorseLayer and given the player's own horse material and
    /// parameters.
    /// </summary>
    public void GenerateNewHorse(Player myHorse) {
        myHorse.SetActive(false);
        int missionID = 0;
        MissionBaseOriData missionBaseOriData = null;
        // The current mission is read from the main or the branch records, depending on
        // ReceivedCurMissionMain.
        if (GameDataSave.ReceivedCurMissionMain) {
            missionID = GameDataSave.ReadMissionMainID();
            missionBaseOriData = MissionMainLoader.GetMissionOriData(missionID);
        } else {
            missionID = GameDataSave.ReadMissionBranchID();
            missionBaseOriData = MissionBranchLoader.GetMissionBranchOriData(missionID);
        }
        int mission_ID = 0;
        // Finds the first FindHorse sub-mission. If there is none, mission_ID stays 0 and the
        // first sub-mission's data is used.
        for (int i = 0; i < missionBaseOriData.mission_IDs.Count; i++)
        {
            if (missionBaseOriData.missionTypes[i] == MissionType.FindHorse) {
                mission_ID = i;
                break;
            }
        }
        MissionFindGoodsOriData oriData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionBaseOriData.mission_IDs[mission_ID]);
        // The animal data comes from the goods_ID of that find-goods sub-mission.
        AnimalOriData animalData = AnimalLoader.GetAnimalOriData(oriData.goods_ID);
        GameObject o = UnityEngine.Object.Instantiate(myHorse.Root.gameObject) as GameObject;
        o.SetActiveRecursively(true);
        GameObject model = new GameObject();
        model.name = "Horse";
        // The cloned horse becomes a child of a new "Horse" object with zero local position and
        // rotation, so that object's transform is the horse's transform.
        o.transform.parent = model.transform;
        o.transform.localPosition = Vector3.zero;
        o.transform.localRotation = Quaternion.identity;
        Player horsePlayer = MissionCtrl.GetInstance().AddAnimalComponent(model, o, animalData, ScenePosType.Null);
        horsePlayer.headBoxCollider.isTrigger = false;
        horsePlayer.bodyBoxCollider.isTrigger = false;
        // Navigation is turned off while the position and yaw are set directly, then turned on
        // again at the new spot.
        horsePlayer.SetNavMesEnable(false);
        horsePlayer.SetPosition(myHorse.GetPosition());
        horsePlayer.SetRotation(myHorse.GetRotation().eulerAngles.y);
        horsePlayer.SetNavMesEnable(true);
        // Sender -1 with Idle puts the new horse into its idle state.
        MessageDispatcher.Instance.DispatchMsg(-1, horsePlayer.m_player.ID(), FSMMessageType.Idle);
        m_dMissiondata.m_dMissionPlayer.m_player.m_dMyHorseOrPlayer = horsePlayer;
        GameCtrl.GetInstance().m_pEnemyFactory.RegisterPlayerBase(horsePlayer.m_player);
        // The original, now inactive, horse is moved to MyHorseLayer and gets the material and
        // parameters of the player's saved horse_ID.
        myHorse.gameObject.layer = GameCtrl.MyHorseLayer;
        MyPlayerRealtimeData myPlayerData = MyPlayerLoader.GetMyPlayerRealtimeData();
        HorseOriData horseOriData = HorseLoader.GetHorseOriDataID(myPlayerData.horse_ID);
        string p = CharacterGenerate.GetHorseConfig(horseOriData.src_index);
        GameCtrl.GetInstance().m_pCharacterGenerate.ChangeHorseMaterial(myHorse.Root.gameObject, p, null);
        GameCtrl.GetInstance().SetHorseParam(myPlayerData.horse_ID);
    }
}
