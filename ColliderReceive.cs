/*
 * Sits with the player and reacts to trigger regions reported by ColliderSend. EnterCollider
 * routes on ColliderType: mission tracking, the follow prompt, the ride-finish message or
 * drop-item handling. ExitCollider hides the prompt again. ColliderSend calls EnterCollider on
 * entry and again each period while the player stays, so these branches repeat during a long stay.
 */
using UnityEngine;

public class ColliderReceive : MonoBehaviour
{
    public Player player;

    public void EnterCollider(ColliderParam colliderParam)
    {
        switch (colliderParam.collideType)
        {
            // Mission regions must carry a ColliderMissionParam in extraCollider; any other object
            // type makes the cast throw.
            case ColliderType.MissionMainSender://mission collider
            case ColliderType.MissionBranchSender:
                if (MissionCtrl.GetInstance() != null)
                {
                    ColliderMissionParam cm = (ColliderMissionParam)colliderParam.extraCollider;
                    MissionCtrl.GetInstance().PlayerEnterMissionRegion(cm.missionType, cm.missionID);
                    // The prompt shows when no mission is running, or when this region's type and
                    // ID match the mission the player holds. That is the main mission if
                    // ReceivedCurMissionMain is set, otherwise the branch mission. For example,
                    // while holding main mission 3, a MissionMainUnlock region with ID 3 shows the
                    // prompt, but any branch region does not.
                    MissionUnlockType unLockType = GameDataSave.ReceivedCurMissionMain ? MissionUnlockType.MissionMainUnlock : MissionUnlockType.MissionBranchUnlock;
                    int missionID = GameDataSave.ReceivedCurMissionMain ? GameDataSave.MissionMainID : GameDataSave.MissionBranchID;
                    if (MissionCtrl.IsInMission() == false || ((cm.missionType == unLockType) && (cm.missionID == missionID)))
                    {
                        UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(true);
                        UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowTarget(colliderParam, UI_Manage.GetInstance().uiCamera, GameCtrl.GetInstance().cameraCtrl.MainCamera);
                    }
                }
                break;
            // Mini-game and scene-transition regions always show the follow prompt.
            case ColliderType.ShootingPractice://mini game collider
            case ColliderType.QuickDraw:
            case ColliderType.HorseRide:
            case ColliderType.Dart:
            case ColliderType.TwentyOne:
            case ColliderType.SceneInOut_Bar:
            case ColliderType.SceneInOut_Cell:
            case ColliderType.SceneInOut_Canyon:
            case ColliderType.SceneInOut_Cemetery:
            case ColliderType.SceneInOut_Forest:
            case ColliderType.SceneInOut_Mine:
            case ColliderType.SceneInOut_NoviceVillage:
                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(true);
                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowTarget(colliderParam, UI_Manage.GetInstance().uiCamera, GameCtrl.GetInstance().cameraCtrl.MainCamera);
                break;
            // GameCtrl must have a mission entity here, because the message is addressed to its
            // ID.
            case ColliderType.DestinationArrive://end of horse ride mission
                AudioController.GetInstance().PlaySound(AudioName.game_ride,1);
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_DestinationArrive);
                break;
            // Until the tutorial has been played, the game controller entity is also told about
            // the pickup.
            case (ColliderType.DropItem):
                if (GameDataSave.HasPlayedTutorial == false)
                {
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.PickItem);
                }
                MissionCtrl.GetInstance().PlayerNearDropItem(colliderParam.followPoint.gameObject, colliderParam.collideType);
                break;
        }
    }

    /// <summary>
    /// The prompt is hidden only if it shows nothing or shows a region of this same type. Leaving
    /// one region therefore does not remove a prompt that another kind of region has taken over.
    /// </summary>
    public void ExitCollider(ColliderParam colliderParam)
    {
        switch (colliderParam.collideType)
        {
            case ColliderType.MissionMainSender:
            case ColliderType.MissionBranchSender:
                ColliderType ctype = UI_Manage.GetInstance().uiPlayingUICreator.GetCurrentColliderType();
                if (ctype == ColliderType.Null || ctype == colliderParam.collideType)
                {
                    UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                }
                if (MissionCtrl.GetInstance() != null)
                {
                    ColliderMissionParam cm = (ColliderMissionParam)colliderParam.extraCollider;
                    MissionCtrl.GetInstance().PlayerExitMissionRegion(cm.missionType, cm.missionID);
                }
                break;
            case ColliderType.ShootingPractice:
            case ColliderType.QuickDraw:
            case ColliderType.HorseRide:
            case ColliderType.Dart:
            case ColliderType.TwentyOne:
            case ColliderType.SceneInOut_Bar:
            case ColliderType.SceneInOut_Cell:
            case ColliderType.SceneInOut_Canyon:
            case ColliderType.SceneInOut_Cemetery:
            case ColliderType.SceneInOut_Forest:
            case ColliderType.SceneInOut_Mine:
            case ColliderType.SceneInOut_NoviceVillage:
                ctype = UI_Manage.GetInstance().uiPlayingUICreator.GetCurrentColliderType();
                if (ctype == ColliderType.Null || ctype == colliderParam.collideType)
                {
                    UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                }
                break;
            case ColliderType.DestinationArrive:
                break;
            case ColliderType.DropItem:
                break;
        }
    }
}

/// <summary>
/// Names the mission that a mission region belongs to.
/// </summary>
public class ColliderMissionParam
{
    public MissionUnlockType missionType;
    public int missionID;

    public ColliderMissionParam(MissionUnlockType _missionType, int _missionID)
    {
        missionType = _missionType;
        missionID = _missionID;
    }
}

/// <summary>
/// The data a trigger region passes to ColliderReceive. For mission types, extraCollider holds a
/// ColliderMissionParam, and ColliderSend.Init writes its own followPoint into it.
/// </summary>
public class ColliderParam
{
    public ColliderType collideType;
    public object extraCollider;
    public Transform followPoint;
}
