/*
 * Manages a scene's entrance and exit markers, each looked up by type. CreateMissionHints puts one
 * mission-hint effect above the marker leading toward the next hop on the way to a target scene.
 * InitSceneInOutPos starts a door or portal effect at each marker and records it, so DisableEffect
 * and EnableEffect can hide and restore those effects together. GetSceneInOutPlayerPos and
 * GetSceneInOutCameraPos choose the spawn pose from lastFightingScene: saved data, the PlayerBurn
 * marker, ModelInitPos, or the marker leading back to the previous scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneInOutPosCtrl : MonoInstance<SceneInOutPosCtrl>
{
    /// <summary>
    /// Lookups return the first marker of a type, so any later marker with the same type is never
    /// used.
    /// </summary>
    public List<SceneInOutPos> sceneInOutList;

    /// <summary>
    /// The single live hint instance. CreateMissionHints destroys the old one before making a new
    /// one, while DestroyMissionHints only deactivates it.
    /// </summary>
    private GameObject MissionHintsEffect = null;

    /// <summary>
    /// Effects started by InitSceneInOutPos, in the order they were started; DisableEffect and
    /// EnableEffect walk this list.
    /// </summary>
    private List<Effects> listEffects = new List<Effects>(); 

    public static SceneInOutPosCtrl GetInstance()
    {
        return MonoInstance<SceneInOutPosCtrl>.instance;
    }


    /// <summary>
    /// Finds the next hop from GetNextScene, picks the marker leading there, and chooses a
    /// placement preset. locaPos1 with scale 1 raises the hint 1.5 above the marker; locaPos2 with
    /// scale 2 raises it 2 and doubles its size. Example: heading to NoviceVillage from Bar gives
    /// ToNoviceVillage with the 1.5 offset at scale 1; from any other scene it gets the 2 offset at
    /// scale 2.
    /// </summary>
    public void CreateMissionHints(GameScenes gameScene, MissionUnlockType missionType)
    {
        // The old hint is hidden first, so every early return below leaves no stale hint on
        // screen.
        DestroyMissionHints();

        if (GameSceneCtrl.GetCurrentScene() == gameScene)
        {
            return;
        }

        SceneInOutPos ctrl = null;
        GameScenes nextS = GameSceneCtrl.GetNextScene(GameSceneCtrl.GetCurrentScene(), gameScene);
        Vector3 locaPos = Vector3.zero;
        Vector3 locaPos1 = new Vector3(0, 1.5f, 0.1f);
        Vector3 locaPos2 = new Vector3(0, 2f, 0.1f);
        Vector3 scale = Vector3.one;
        Vector3 scale1 = Vector3.one;
        Vector3 scale2 = new Vector3(2, 2, 2);
        switch (nextS)
        {
            case GameScenes.Bar:
                ctrl = GetSceneInOutPos(SceneInOutType.ToBar);
                locaPos = locaPos1;
                scale = scale1;

                break;

            case GameScenes.NoviceVillage:
                if (GameSceneCtrl.GetCurrentScene() == GameScenes.Bar)
                {
                    ctrl = GetSceneInOutPos(SceneInOutType.ToNoviceVillage);
                    locaPos = locaPos1;
                    scale = scale1;
                }
                else
                {
                    ctrl = GetSceneInOutPos(SceneInOutType.ToNoviceVillage);
                    locaPos = locaPos2;
                    scale = scale2;
                }
                break;

            case GameScenes.Cell:
                ctrl = GetSceneInOutPos(SceneInOutType.ToCell);
                locaPos = locaPos2;
                scale = scale2;
                break;

            case GameScenes.Canyon:
                ctrl = GetSceneInOutPos(SceneInOutType.ToCanyon);
                locaPos = locaPos2;
                scale = scale2;
                break;

            // Forest tries ToForest with the large preset, then ToForest1, then ToForest2 with the
            // small preset. The preset always matches the marker that was actually found.
            case GameScenes.Forest:
                ctrl = GetSceneInOutPos(SceneInOutType.ToForest);
                locaPos = locaPos2;
                scale = scale2;

                if (ctrl == null)
                {
                    ctrl = GetSceneInOutPos(SceneInOutType.ToForest1);
                    locaPos = locaPos1;
                    scale = scale1;
                }

                if (ctrl == null)
                {
                    ctrl = GetSceneInOutPos(SceneInOutType.ToForest2);
                    locaPos = locaPos1;
                    scale = scale1;
                }
                break;

            case GameScenes.Mine:
                ctrl = GetSceneInOutPos(SceneInOutType.ToMine);
                locaPos = locaPos1;
                scale = scale1;
                break;

            case GameScenes.Cemetery:
                ctrl = GetSceneInOutPos(SceneInOutType.ToCemetery);
                locaPos = locaPos2;
                scale = scale2;
                break;

        }

        // If no marker leads to the next hop, no new hint is made and the old one stays hidden.
        if (null == ctrl)
        {
            return;
        }

        // The previous instance is destroyed before a new one is made, so at most one hint object
        // exists.
        if (MissionHintsEffect != null)
        {
            GameObject.Destroy(MissionHintsEffect);
        }
        switch (missionType)
        {
            case MissionUnlockType.Main:
                MissionHintsEffect = GameObject.Instantiate(Resources.Load("Prefabs/MissionMainEffect")) as GameObject;
                break;

            case MissionUnlockType.Branch:
                MissionHintsEffect = GameObject.Instantiate(Resources.Load("Prefabs/MissionSideEffect")) as GameObject;
                break;

        }

        // The local pose is set after parenting, so the offset, rotation and scale are relative to
        // the marker's TransmitEffect.
        MissionHintsEffect.transform.parent = ctrl.TransmitEffect;
        MissionHintsEffect.transform.localRotation = Quaternion.identity;
        MissionHintsEffect.transform.localPosition = locaPos;
        MissionHintsEffect.transform.localScale = scale;
        MissionHintsEffect.SetActiveRecursively(true);
    }

    /// <summary>
    /// Only deactivates the hint; the object stays until the next CreateMissionHints destroys it.
    /// </summary>
    public void DestroyMissionHints()
    {
        if (MissionHintsEffect != null)
        {
            MissionHintsEffect.SetActiveRecursively(false);
        }
    }


    /// <summary>
    /// Returns at once on very low-end phones, so listEffects stays empty and DisableEffect and
    /// EnableEffect do nothing. Otherwise, each marker gets the effect for its type, placed at
    /// TransmitEffect's position and Euler angles. Types with no case, such as PlayerBurn, get no
    /// effect.
    /// </summary>
    public void InitSceneInOutPos()
    {
        if (GameSystemSetting.IsVeryBadPhone())
        {
            return;
        }
         // Reads the singleton's list, not necessarily this component's own field.
         List<SceneInOutPos> listSceneInOutPos = GetInstance().sceneInOutList;
         for (int i = 0; i < listSceneInOutPos.Count; i++)
         {
             switch (listSceneInOutPos[i].type)
             {
                 case SceneInOutType.ToBar:
                     listEffects.Add(Effects.SceneInOut_Bar_Door);
                     GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Bar_Door, new EffectParam(
                         listSceneInOutPos[i].TransmitEffect.position,
                         listSceneInOutPos[i].TransmitEffect.eulerAngles), null);
                     break;
                 case SceneInOutType.ToCanyon:
                     listEffects.Add(Effects.SceneInOut_Canyon_Transmit);
                     GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Canyon_Transmit, new EffectParam(
                         listSceneInOutPos[i].TransmitEffect.position,
                         listSceneInOutPos[i].TransmitEffect.eulerAngles), null);
                     break;
                 case SceneInOutType.ToCell:
                     listEffects.Add(Effects.SceneInOut_Cell_Transmit);
                     GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Cell_Transmit, new EffectParam(
                         listSceneInOutPos[i].TransmitEffect.position,
                         listSceneInOutPos[i].TransmitEffect.eulerAngles), null);
                     break;
                 case SceneInOutType.ToCemetery:
                     listEffects.Add(Effects.SceneInOut_Cemetery_Transmit);
                     GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Cemetery_Transmit, new EffectParam(
                         listSceneInOutPos[i].TransmitEffect.position,
                         listSceneInOutPos[i].TransmitEffect.eulerAngles), null);
                     break;
                 // All three Forest markers share one effect choice: a door when the current scene
                 // is Mine, a portal otherwise.
                 case SceneInOutType.ToForest:
                 case SceneInOutType.ToForest1:
                 case SceneInOutType.ToForest2:
                     if (GameSceneCtrl.GetCurrentScene() == GameScenes.Mine)
                     {
                         listEffects.Add(Effects.SceneInOut_Forest_Door);
                         GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Forest_Door, new EffectParam(
                             listSceneInOutPos[i].TransmitEffect.position,
                             listSceneInOutPos[i].TransmitEffect.eulerAngles), null);
                     }
                     else
                     {
                         listEffects.Add(Effects.SceneInOut_Forest_Transmit);
                         GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Forest_Transmit, new EffectParam(
                                                  listSceneInOutPos[i].TransmitEffect.position,
                                                  listSceneInOutPos[i].TransmitEffect.eulerAngles), null);
                     }
                     break;
                 case SceneInOutType.ToMine:
                     listEffects.Add(Effects.SceneInOut_Mine_Door);
                     GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Mine_Door, new EffectParam(
                         listSceneInOutPos[i].TransmitEffect.position,
                         listSceneInOutPos[i].TransmitEffect.eulerAngles), null);
                     break;
                 // Leading to NoviceVillage shows a door when standing in Bar, a portal elsewhere.
                 case SceneInOutType.ToNoviceVillage:
                     if (GameSceneCtrl.GetCurrentScene() == GameScenes.Bar)
                     {
                         listEffects.Add(Effects.SceneInOut_NoviceVillage_Door);
                         GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_NoviceVillage_Door, new EffectParam(
                             listSceneInOutPos[i].TransmitEffect.position,
                             listSceneInOutPos[i].TransmitEffect.eulerAngles), null);
                     }
                     else
                     {
                         listEffects.Add(Effects.SceneInOut_NoviceVillage_Transmit);
                         GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_NoviceVillage_Transmit, new EffectParam(
                                                  listSceneInOutPos[i].TransmitEffect.position,
                         listSceneInOutPos[i].TransmitEffect.eulerAngles), null);
                     }
                     break;

             }
         }
    }

    /// <summary>
    /// Linear scan that returns null when no marker matches. The Forest fallbacks and the null
    /// check in CreateMissionHints rely on that null.
    /// </summary>
    public SceneInOutPos GetSceneInOutPos(SceneInOutType type)
    {
        for (int i = 0; i < sceneInOutList.Count; i++)
        {
            if (sceneInOutList[i].type == type)
            {
                return sceneInOutList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// If the last scene equals the current one, the saved pose is used, with the rotation stored
    /// as Euler angles. With no previous scene (Null), the saved pose is used after the first
    /// spawn; before it, the PlayerBurn marker is used, or ModelInitPos if there is none. Otherwise
    /// the player appears at the marker leading back to the previous scene; for example, returning
    /// from Canyon uses ToCanyon's pose. These branches expect that marker to exist. Scenes with no
    /// case leave position and rotation as passed in.
    /// </summary>
    public void GetSceneInOutPlayerPos(ref Vector3 position, ref Quaternion rotation)
    {
        SceneInOutPos ctrl= null;

        //如果进入场景时，该场景与上一个要去的场景是同一个场景的话：（比如从A城到达教堂下，再跳2次教堂场景结東时，position值不对）
        if (GameSceneCtrl.lastFightingScene == GameSceneCtrl.GetCurrentScene())
        {
            position = GameDataSave.ReadCurrentPlayerPosition();
            rotation = Quaternion.Euler(GameDataSave.ReadCurrentPlayerRotation());
            return;
        }

        switch (GameSceneCtrl.lastFightingScene)
        {
            case GameScenes.Null:
                if (GameDataSave.PlayerHasBurn)
                {
                    position = GameDataSave.ReadCurrentPlayerPosition();
                    rotation = Quaternion.Euler(GameDataSave.ReadCurrentPlayerRotation());
                }
                else
                {
                    ctrl = GetSceneInOutPos(SceneInOutType.PlayerBurn);
                    if (ctrl == null)
                    {
                        position = ModelInitPos.GetInstance().transform.position;
                        rotation = ModelInitPos.GetInstance().transform.rotation;
                    }
                    else
                    {
                        position = ctrl.transform.position;
                        rotation = ctrl.transform.rotation;
                    }
                }
                break;
            case GameScenes.Bar:
                ctrl = GetSceneInOutPos(SceneInOutType.ToBar);
                position = ctrl.transform.position;
                rotation = ctrl.transform.rotation;
                break;
            case GameScenes.Canyon:
                ctrl = GetSceneInOutPos(SceneInOutType.ToCanyon);
                position = ctrl.transform.position;
                rotation = ctrl.transform.rotation;
                break;
            case GameScenes.Cell:
                ctrl = GetSceneInOutPos(SceneInOutType.ToCell);
                position = ctrl.transform.position;
                rotation = ctrl.transform.rotation;
                break;
            // Falls back only to ToForest1, not to ToForest2.
            case GameScenes.Forest:

                ctrl = GetSceneInOutPos(SceneInOutType.ToForest);
                if (ctrl == null)
                {
                    ctrl = GetSceneInOutPos(SceneInOutType.ToForest1);
                }
                position = ctrl.transform.position;
                rotation = ctrl.transform.rotation;
                break;
            case GameScenes.NoviceVillage:
                ctrl = GetSceneInOutPos(SceneInOutType.ToNoviceVillage);
                position = ctrl.transform.position;
                rotation = ctrl.transform.rotation;
                break;
            case GameScenes.Mine:
                ctrl = GetSceneInOutPos(SceneInOutType.ToMine);
                position = ctrl.transform.position;
                rotation = ctrl.transform.rotation;
                break;
            case GameScenes.Cemetery:
                ctrl = GetSceneInOutPos(SceneInOutType.ToCemetery);
                position = ctrl.transform.position;
                rotation = ctrl.transform.rotation;
                break;
        }
    }

    /// <summary>
    /// Follows the same scene decision as GetSceneInOutPlayerPos but reads each marker's
    /// CameraInitPos. When the last scene equals the current one, the camera takes the saved player
    /// pose.
    /// </summary>
    public void GetSceneInOutCameraPos(ref Vector3 position, ref Quaternion rotation)
    {
        SceneInOutPos ctrl = null;
        //如果进入场景时，该场景与上一个要去的场景是同一个场景的话：（比如从A城到达教堂下，再跳2次教堂场景结東时，position值不对）
        if (GameSceneCtrl.lastFightingScene == GameSceneCtrl.GetCurrentScene())
        {
            position = GameDataSave.ReadCurrentPlayerPosition();
            rotation = Quaternion.Euler(GameDataSave.ReadCurrentPlayerRotation());
            return;
        }

        switch (GameSceneCtrl.lastFightingScene)
        {
            case GameScenes.Null:
                if (GameDataSave.PlayerHasBurn)
                {
                    position = GameDataSave.ReadCurrentPlayerPosition();
                    rotation = Quaternion.Euler(GameDataSave.ReadCurrentPlayerRotation());
                }
                else
                {
                    ctrl = GetSceneInOutPos(SceneInOutType.PlayerBurn);
                }
                break;
            case GameScenes.Bar:
                ctrl = GetSceneInOutPos(SceneInOutType.ToBar);
                position = ctrl.CameraInitPos.position;
                rotation = ctrl.CameraInitPos.rotation;
                break;
            case GameScenes.Canyon:
                ctrl = GetSceneInOutPos(SceneInOutType.ToCanyon);
                position = ctrl.CameraInitPos.position;
                rotation = ctrl.CameraInitPos.rotation;
                break;
            case GameScenes.Cell:
                ctrl = GetSceneInOutPos(SceneInOutType.ToCell);
                position = ctrl.CameraInitPos.position;
                rotation = ctrl.CameraInitPos.rotation;
                break;
            // As for the player, Forest falls back to ToForest1 when no ToForest marker exists.
            case GameScenes.Forest:
                ctrl = GetSceneInOutPos(SceneInOutType.ToForest);
                if (ctrl == null)
                {
                    ctrl = GetSceneInOutPos(SceneInOutType.ToForest1);
                }
                position = ctrl.transform.position;
                rotation = ctrl.transform.rotation;
                break;
            case GameScenes.NoviceVillage:
                ctrl = GetSceneInOutPos(SceneInOutType.ToNoviceVillage);
                position = ctrl.CameraInitPos.position;
                rotation = ctrl.CameraInitPos.rotation;
                break;
            case GameScenes.Mine:
                ctrl = GetSceneInOutPos(SceneInOutType.ToMine);
                position = ctrl.CameraInitPos.position;
                rotation = ctrl.CameraInitPos.rotation;
                break;
            case GameScenes.Cemetery:
                ctrl = GetSceneInOutPos(SceneInOutType.ToCemetery);
                position = ctrl.CameraInitPos.position;
                rotation = ctrl.CameraInitPos.rotation;
                break;
        }
    }

    /// <summary>
    /// Hides every recorded effect; EnableEffect restores them. Repeated entries are handled once
    /// per entry.
    /// </summary>
    public void DisableEffect()
    {
        for (int i = 0; i < listEffects.Count; i++)
        {
            GunParticalEffectsCtrl.GetInstance().HideEffect(listEffects[i]);
        }
    }

    public void EnableEffect()
    {
        for (int i = 0; i < listEffects.Count; i++)
        {
            GunParticalEffectsCtrl.GetInstance().RecoverEffect(listEffects[i]);
        }
    }
}
