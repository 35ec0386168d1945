/*
 * Spawns the characters and objects that missions need: the tutorial enemy, mission NPCs and
 * horses, find and bring-back targets, and a collectable bottle. Each coroutine first obtains a
 * model, either from a cache or by waiting on a generation coroutine and then fetching the result
 * from CharacterGenerate. It then adds or reuses Player, AnimationCtrl and NavMeshAgent components
 * and fills movement and AI data from loader records. Most paths attach a shadow cloned from the
 * shared, lazily loaded ShadowObject, register the player with the enemy factory and dispatch an
 * FSM message that starts its behaviour. Callers must run the coroutines through StartCoroutine,
 * because the spawned object is only complete once they finish.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public partial class MissionCtrl : MonoInstance<MissionCtrl> {

    /// <summary>
    /// Builds the tutorial enemy and stores it in TutorialEnemyPlayer. It can suspend while the
    /// model or gun is generated and once more before the shadow is attached, so the enemy is not
    /// fully set up while the coroutine is still running.
    /// </summary>
    private IEnumerator GenerateTutorialEnemyModel() {
        List<int> EnemyIds = EnemyNpcLoader.GetNPCenemyKindIDs();
        int ID = 36; //New tuto 36
        if (ID >= EnemyIds.Count)
        {
            ID = EnemyIds[EnemyIds.Count - 1];
        }
        ModelBonesType modelBonesType = ModelBonesType.NPC;
        ScenePosType posType = ScenePosType.NV_TutorialEnemyBurnPos1;
        EnemyNpcOriData enemyData = EnemyNpcLoader.GetNPCenemyOriData(ID);
        GameObject gameObjectRef = null;
        // The config string is the cache key. A cached enemy model is reused; otherwise the model
        // is generated and then fetched from CharacterGenerate.
        string config = CharacterGenerate.GetCommonCharacterConfig(enemyData.animalType);
        if (gameCtrl.m_pEnermyGC.GameObjectHas(config)) {
            gameObjectRef = gameCtrl.m_pEnermyGC.GameObjectGet(config);
        } else {
            // The yield waits for generation to finish, so GetCommonCharacter on the next line can
            // find the model under the same config and animal type.
            yield return StartCoroutine(GenerateGameObject(ModelBonesType.NPC, enemyData.animalType, config));
            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config, enemyData.animalType);
        }
        gameObjectRef.transform.parent = gameCtrl.m_pEnemyFactory.transform;
        // BasedOnRenderers stops the legacy animation from updating while none of the model's
        // renderers are visible.
        if (gameObjectRef.animation != null) {
            gameObjectRef.animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }
        // GetComponentsInChildren includes the root's own Transform, so the whole hierarchy, root
        // included, moves to the enemy layer.
        foreach (Transform trs in gameObjectRef.transform.GetComponentsInChildren<Transform>()) {
            trs.gameObject.layer = GameCtrl.EnemyLayer;
        }
        // Changing sharedMaterial's shader affects every renderer that uses that material, not
        // just this model. updateWhenOffscreen keeps the skinned bounds updated while the mesh is
        // off screen.
        foreach (SkinnedMeshRenderer skins in gameObjectRef.transform.GetComponentsInChildren<SkinnedMeshRenderer>()) {
            if (GameSystemSetting.ShouldPlayerUseLightProbe()) {
                skins.useLightProbes = true;
                skins.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            } else {
                skins.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }
            skins.updateWhenOffscreen = true;
        }
        // A cached model may already carry these components, so existing ones are reused and only
        // missing ones are added.
        TutorialEnemyPlayer = gameObjectRef.GetComponent<Player>();
        if (TutorialEnemyPlayer == null) {
            TutorialEnemyPlayer = gameObjectRef.AddComponent<Player>();
        }
        if (gameObjectRef.GetComponent<AnimationCtrl>() == null) {
            gameObjectRef.AddComponent<AnimationCtrl>();
        }
        // This is a provisional placement; the tutorial scene position is applied after setup
        // further down.
        TutorialEnemyPlayer.SetPosition(ModelInitPos.GetInstance().transform.position);
        NavMeshAgent agent = gameObjectRef.GetComponent<NavMeshAgent>();
        if (agent == null) {
            agent = gameObjectRef.AddComponent<NavMeshAgent>();
        }
        // The tutorial enemy uses no obstacle avoidance, unlike mission persons, which use the
        // low-quality mode.
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        agent.radius = 0.3f;
        agent.enabled = true;
        // modelBonesType is fixed to NPC above, so only the NPC case runs here.
        switch (modelBonesType) {
        case ModelBonesType.NPC:
            EnemyNpcOriData npcData = EnemyNpcLoader.GetNPCenemyOriData(ID);
            // Initialisation runs first, then bone binding, then animation setup. The animation
            // controller receives the player, the model, the bone type and the animal type.
            TutorialEnemyPlayer.InitPlayer(PlayerBaseType.EnemyNPC);
            TutorialEnemyPlayer.SetPlayerBones(gameObjectRef.transform, modelBonesType);
            TutorialEnemyPlayer.animationCtrl.InitAnmation(TutorialEnemyPlayer, gameObjectRef, modelBonesType, enemyData.animalType);
            TutorialEnemyPlayer.animationCtrl.PlayAnimation(1f, AnimationType.Idle_01, true);
            TutorialEnemyPlayer.animationCtrl.PlayAnimation(1f, AnimationType.bothHandsIdle_01_ForTransition, true);
            // When the record says the enemy uses a gun, the coroutine waits for the gun to be
            // generated before writing combat stats.
            if (npcData.isUsingGun)
            {
                yield return StartCoroutine(GenerateGun(npcData.gun_ID, TutorialEnemyPlayer));
            }
            // Max and current blood both take max_blood, so the enemy spawns at full health.
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = npcData.max_blood;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = npcData.max_blood;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.EnemyNPC;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.ID = npcData.gun_ID;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
            // A negative item_drop means no drop. must_pick must equal exactly 1 to make pickup
            // mandatory; any other value leaves it optional.
            if (npcData.item_drop >= 0)
            {
                TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = (npcData.must_pick == 1);
                TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = npcData.item_drop;
            }
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.animalType = npcData.animalType;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.maxBulletNum = npcData.bullet_num;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = npcData.bullet_num;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.attack = npcData.attack;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = npcData.shoot_time;
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.HitRate = npcData.hit_rate;
            // Sprinting is disabled, and run_speed fills both the sprint and run limits.
            // Acceleration and deceleration are fixed at 5; horses use 8 elsewhere in this class.
            TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
            TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = npcData.run_speed;
            TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = npcData.run_speed;
            TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = npcData.walk_speed;
            TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5f;
            TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5f;
            // The assembled speed limits are then passed to the steering data.
            TutorialEnemyPlayer.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
            break;
        default:
            break;
        }
        GameRegion.SetColliderRegion(ModelBonesType.NPC, TutorialEnemyPlayer);
        // posType is set above to a tutorial position, so this branch runs. The agent is disabled
        // during the move so the teleport is not bound to the agent's old navmesh position, then
        // re-enabled at the new spot.
        if (posType != ScenePosType.None) {
            Vector3 pos = ScenePosCtrl.GetInstance().GetScenePos(posType).position;
            TutorialEnemyPlayer.SetNavMesEnable(false);
            TutorialEnemyPlayer.SetPosition(pos);
            TutorialEnemyPlayer.SetNavMesEnable(true);
        }
        // Waits one frame before attaching the shadow and registering the enemy.
        yield return null;
        // ShadowObject is loaded from Resources once and then shared by every method here that
        // attaches a shadow.
        if (ShadowObject == null) {
            ShadowObject = Resources.Load("Prefabs/Shadow");
        }
        TutorialEnemyPlayer.Shadow = UnityEngine.Object.Instantiate(ShadowObject) as GameObject;
        TutorialEnemyPlayer.Shadow.SetActiveRecursively(true);
        TutorialEnemyPlayer.Shadow.transform.parent = TutorialEnemyPlayer.gameObject.transform;
        TutorialEnemyPlayer.Shadow.transform.localPosition = ShadowOffset;
        // The enemy is registered with the enemy factory before the tutorial FSM message is sent
        // to its ID.
        GameCtrl.GetInstance().m_pEnemyFactory.RegisterPlayerBase(TutorialEnemyPlayer.m_player);
        MessageDispatcher.Instance.DispatchMsg(-1, TutorialEnemyPlayer.m_player.ID(), FSMMessageType.Npc_Tutorial);
        // The health bar is anchored to the Neck transform and starts at current over max blood,
        // which are equal at this point.
        UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(TutorialEnemyPlayer.Neck);
        UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(TutorialEnemyPlayer.Neck, TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood, TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);
    }

    /// <summary>
    /// Spawns a mission NPC or horse at a named scene position. animalType chooses the model
    /// family. npcID selects the NonTaskNpc record for humans or the AnimalLoader record for
    /// horses. missionNpcType decides where the player is stored and which FSM message it receives.
    /// </summary>
    private IEnumerator GenerateMissionPerson(int npcID,ScenePosType scenePosType,bool setMissionTarget,int missionID, MissionNpcType missionNpcType, AnimalType animalType) {
        string config = string.Empty;
        CharacterGenerate characterGenerate = CharacterGenerate.GetInstance();
        GameObject missionPerson = null;
        // Cowboy, NPC and Lady models share one branch; Horse has its own.
        ModelBonesType modelBonesType = ModelTypeConvert.ConvertAnimal2ModelBoneType(animalType);
        switch (modelBonesType) {
        case ModelBonesType.Cowboy:
        case ModelBonesType.NPC:
        case ModelBonesType.Lady:
            {
                NonTaskNpcOriData npcOriData = NonTaskNpcLoader.GetNPCenemyOriData(npcID);
                // The passed animalType is replaced by the record's type. All later AI data,
                // animation setup and the permanent-NPC message choice use the record's value.
                animalType = npcOriData.animalType;
                config = CharacterGenerate.GetCommonCharacterConfig(npcOriData.animalType);
                // Unlike the tutorial path, there is no cache check here; the coroutine always
                // waits on GenerateCommonCharacter before fetching the model.
                yield return StartCoroutine(characterGenerate.GenerateCommonCharacter(config));
                missionPerson = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config, npcOriData.animalType);
                break;
            }
        case ModelBonesType.Horse:
            {
                // The horse config comes from the caller's animalType; no record lookup happens
                // before the model is built.
                config = CharacterGenerate.GetHorseConfig(animalType);
                yield return StartCoroutine(GenerateGameObject(ModelBonesType.Horse, animalType));
                missionPerson = gameCtrl.m_pCharacterGenerate.GetHorseGO(config);
                break;
            }
        }

        foreach (SkinnedMeshRenderer skins in missionPerson.GetComponentsInChildren<SkinnedMeshRenderer>()) {
            // Mission persons use the AI light-probe setting, while the tutorial enemy uses the
            // player setting.
            if (GameSystemSetting.ShouldAIUseLightProbe()) {
                skins.useLightProbes = true;
                skins.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            } else {
                skins.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }
            skins.updateWhenOffscreen = true;
        }
        // Resolves the spawn transform for the slot and logs the slot name when it cannot be
        // found.
        Transform missionTrans = ScenePosCtrl.GetInstance().GetScenePos(scenePosType);
        if (missionTrans == null) {
            Debug.Log("Mission pos: " + scenePosType.ToString() + " can not find");
        }
        gameCtrl.m_pEnemyFactory.SetEnemyParent(missionPerson.transform, false);
        missionPerson.transform.position = missionTrans.position;
        // The spawn point's world rotation is assigned as local rotation, and scale is reset to
        // one on the next line.
        missionPerson.transform.localRotation = missionTrans.rotation; //New .Fix bug: [FOI-3918]
        missionPerson.transform.localScale = Vector3.one;
        // AnimationCtrl, Player and NavMeshAgent are each reused if present and added otherwise,
        // because the model may come back already set up.
        AnimationCtrl animationCtrl = missionPerson.GetComponent<AnimationCtrl>(); //  new: need to initial animation in every mission npc .
        if (animationCtrl == null) {
            animationCtrl = missionPerson.AddComponent<AnimationCtrl>();
        }
        Player player = missionPerson.GetComponent<Player>();
        if (player == null) {
            player = missionPerson.AddComponent<Player>();
        }
        NavMeshAgent agent = missionPerson.GetComponent<NavMeshAgent>();
        if (agent == null) {
            agent = missionPerson.AddComponent<NavMeshAgent>();
        }
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        agent.radius = 0.3f;
        agent.enabled = true;
        // Initialises the player as a MissionPerson, then records the mission ID, spawn slot,
        // animal type and model type in its data.
        player.InitPlayer(PlayerBaseType.MissionPerson);
        player.m_player.m_dPlayerBaseData.m_dAIdata.ID = missionID;
        player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = scenePosType;
        player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
        player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
        player.SetPlayerBones(missionPerson.transform, modelBonesType);
        // Animation is set up after bones are bound, using the possibly replaced animalType.
        player.animationCtrl.InitAnmation(player, missionPerson, modelBonesType, animalType);
        if (ShadowObject == null) {
            ShadowObject = Resources.Load("Prefabs/Shadow");
        }
        player.Shadow = UnityEngine.Object.Instantiate(ShadowObject) as GameObject;
        player.Shadow.SetActiveRecursively(true);
        player.Shadow.transform.parent = missionPerson.transform;
        player.Shadow.transform.localPosition = ShadowOffset;
        // Speed limits depend on the model family. Humans use the NonTaskNpc record with
        // acceleration and deceleration of 5. Horses use the AnimalLoader record for the same
        // npcID with 8.
        switch (modelBonesType) {
        case ModelBonesType.Cowboy:
        case ModelBonesType.NPC:
        case ModelBonesType.Lady:
            {
                NonTaskNpcOriData npcOriData = NonTaskNpcLoader.GetNPCenemyOriData(npcID);
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = npcOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = npcOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = npcOriData.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5f;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5f;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                break;
            }
        case ModelBonesType.Horse:
            {
                AnimalOriData animalOriData = AnimalLoader.GetAnimalOriData(npcID);
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = animalOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = animalOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = animalOriData.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 8f;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 8f;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                break;
            }
        }
        // Called with the same spawn slot before the new player is registered with the enemy
        // factory.
        DestroyNPCPlayer(scenePosType);
        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);
        // Main and branch NPCs are stored keyed by missionID, set to Idle and moved to the mission
        // layer. Permanent NPCs go to a list, move to the mission layer and get a role message.
        // Non-permanent NPCs only get ModelGenerate, so they keep their current layer and are
        // stored in none of these collections.
        switch (missionNpcType) {
        case MissionNpcType.MainMissionNPC:
            missionMainPlayer.Add(missionID, player);
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Idle);
            foreach (Transform trs in player.transform.GetComponentsInChildren<Transform>()) {
                trs.gameObject.layer = GameCtrl.missionPlayerLayer;
            }
            break;
        case MissionNpcType.BranchMissionNPC:
            missionBranchPlayers.Add(missionID, player);
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Idle);
            foreach (Transform trs in player.transform.GetComponentsInChildren<Transform>()) {
                trs.gameObject.layer = GameCtrl.missionPlayerLayer;
            }
            break;
        case MissionNpcType.PermanentNPC:
            nonTaskPerNpcPlayers.Add(player);
            foreach (Transform trs in player.transform.GetComponentsInChildren<Transform>()) {
                trs.gameObject.layer = GameCtrl.missionPlayerLayer;
            }
            // The role message follows the record's animal type. Pro01 and Pro02 both map to the
            // dancer message, Bid01 and Bid02 to the waiter message, and all six horse types to
            // the horse message. Any other type gets no message.
            switch (animalType) {
            case AnimalType.Sheriff:
                MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Mission_NpcSheriff);
                break;
            case AnimalType.Groom:
                MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Mission_NpcGroom);
                break;
            case AnimalType.Blacksmith:
                MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Mission_NpcBlacksmith);
                break;
            case AnimalType.Shopowner:
                MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Mission_NpcShopowner);
                break;
            case AnimalType.Pro01:
            case AnimalType.Pro02:
                MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Mission_NpcDancer);
                break;
            case AnimalType.Bid01:
            case AnimalType.Bid02:
                MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Mission_NpcWaiter);
                break;
            case AnimalType.BountyHunter:
                MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Mission_NpcBountyHunter);
                break;
            case AnimalType.Horse1:
            case AnimalType.Horse2:
            case AnimalType.Horse3:
            case AnimalType.Horse4:
            case AnimalType.Horse5:
            case AnimalType.Horse6:
                MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Mission_NpcHorse);
                break;
            }
            break;
        case MissionNpcType.NonPermanentNPC:
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.ModelGenerate);
            break;
        }
        // Only when the caller asks does this player become the mission entity's mission player.
        if (setMissionTarget) {
            gameCtrl.m_MissionEntity.SetMissionPlayer(player);
        }
        // In a kill-all mission, every non-horse person becomes an enemy. Because this runs after
        // the switch above, EnemyLayer overwrites the mission layer, and the person also gets a
        // collider region, an enemy minimap hint and a health bar.
        if (IsInMissionKillAllPeople() && modelBonesType != ModelBonesType.Horse) {
            GameRegion.SetColliderRegion(modelBonesType, player);
            foreach (Transform trs in player.transform.GetComponentsInChildren<Transform>()) {
                trs.gameObject.layer = GameCtrl.EnemyLayer;
            }
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, player.Root));
            UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(player.Neck);
            UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(player.Neck, player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood, player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);
        }
    }

    // for new task system :
    
    private IEnumerator GenerateMissionFindAnimals(MissionFindGoodsOriData findAnimalOriData, ScenePosType scenePosType) {
        // goods_ID is used as the animal ID. The model family of its animal type picks the branch:
        // Horse leads to a find-horse mission and Cowboy to a save-NPC mission. For any other
        // type, nothing is spawned.
        AnimalOriData animalOriData = AnimalLoader.GetAnimalOriData(findAnimalOriData.goods_ID);
        GameObject gameObjectRef;
        string config;
        GameObject parent;
        Player player;
        switch (ModelTypeConvert.ConvertAnimal2ModelBoneType(animalOriData.animalType)) {
        case ModelBonesType.Horse:
            // The horse is generated first; then the cached horse is fetched by config and wrapped
            // in a new "Horse" parent at zero local offset and rotation.
            yield return StartCoroutine(GenerateGameObject(ModelBonesType.Horse, animalOriData.animalType));
            gameObjectRef = null;
            config = CharacterGenerate.GetHorseConfig(animalOriData.animalType);
            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetHorseGO(config);
            parent = new GameObject();
            parent.name = "Horse";
            gameObjectRef.transform.parent = parent.transform;
            gameObjectRef.transform.localPosition = Vector3.zero;
            gameObjectRef.transform.localRotation = Quaternion.identity;
            // AddAnimalComponent receives both the wrapper and the model and returns the Player.
            player = AddAnimalComponent(parent, gameObjectRef, animalOriData, scenePosType);
            // The returned Player's head and body colliders are switched from triggers to solid
            // colliders.
            player.headBoxCollider.isTrigger = false;
            player.bodyBoxCollider.isTrigger = false;
            // Every transform under the wrapper, wrapper included, moves to the default layer.
            foreach (Transform trs in parent.transform.GetComponentsInChildren<Transform>()) {
                trs.gameObject.layer = GameCtrl.DefaultLayer;
            }
            // The horse gets no shadow. It is set to Idle, made the mission's target and
            // registered; then the mission entity itself receives Mission_FindHorse.
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Idle);
            GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(player);
            gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);
            MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_FindHorse);
            break;
        case ModelBonesType.Cowboy:
            gameObjectRef = null;
            // Here the config is computed before generation because GenerateGameObject takes it as
            // an argument, and the same key fetches the model afterwards.
            config = CharacterGenerate.GetCommonCharacterConfig(animalOriData.animalType);
            yield return StartCoroutine(GenerateGameObject(ModelBonesType.Cowboy, animalOriData.animalType, config));
            parent = new GameObject();
            parent.name = "Npc";
            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config, animalOriData.animalType);
            gameObjectRef.transform.parent = parent.transform;
            gameObjectRef.transform.localPosition = Vector3.zero;
            gameObjectRef.transform.localRotation = Quaternion.identity;
            player = AddAnimalComponent(parent, gameObjectRef, animalOriData, scenePosType);
            player.headBoxCollider.isTrigger = false;
            player.bodyBoxCollider.isTrigger = false;
            if (ShadowObject == null) {
                ShadowObject = Resources.Load("Prefabs/Shadow");
            }
            // The shadow is parented to the Player's transform, which AddAnimalComponent set up,
            // rather than to the raw model.
            player.Shadow = UnityEngine.Object.Instantiate(ShadowObject) as GameObject;
            player.Shadow.SetActiveRecursively(true);
            player.Shadow.transform.parent = player.transform;
            player.Shadow.transform.localPosition = ShadowOffset;
            foreach (Transform trs in parent.transform.GetComponentsInChildren<Transform>()) {
                trs.gameObject.layer = GameCtrl.DefaultLayer;
            }
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.Idle);
            GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(player);
            gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);
            // An ArrivePos minimap hint is placed at the NPC's Root transform, and then the
            // mission entity receives Mission_SaveNpc.
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, player.Root));
            MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_SaveNpc);
            break;
        }
    }

    /// <summary>
    /// Spawns a target that follows the player back to a destination. Only Cowboy models are
    /// handled; any other animal type creates no character.
    /// </summary>
    private IEnumerator GenerateMissionBringBackAnimals(MissionFindGoodsOriData findAnimalOriData, ScenePosType scenePosType) {
        AnimalOriData animalOriData = AnimalLoader.GetAnimalOriData(findAnimalOriData.goods_ID);
        GameObject gameObjectRef = null;
        GameObject parent = new GameObject();
        Player player = null;
        string config = string.Empty;

        switch (ModelTypeConvert.ConvertAnimal2ModelBoneType(animalOriData.animalType)) {
        case ModelBonesType.Cowboy:
            gameObjectRef = null;
            config = CharacterGenerate.GetCommonCharacterConfig(animalOriData.animalType);
            yield return StartCoroutine(GenerateGameObject(ModelBonesType.Cowboy, animalOriData.animalType, config));
            parent = new GameObject();
            parent.name = "Cowboy";
            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config, animalOriData.animalType);
            gameObjectRef.transform.parent = parent.transform;
            gameObjectRef.transform.localPosition = Vector3.zero;
            gameObjectRef.transform.localRotation = Quaternion.identity;
            player = AddAnimalComponent(parent, gameObjectRef, animalOriData, scenePosType);
            player.headBoxCollider.isTrigger = false;
            player.bodyBoxCollider.isTrigger = false;
            // The spawn point is found by turning the player's heading 90 degrees about Y and
            // stepping 1 unit from the controlled player's position. For example, if the turn
            // yields (1,0,0) and the player is at (10,0,5), desPos is (11,0,5) before navmesh
            // sampling.
            Vector3 heading = GameCtrl.GetInstance().myPlayer.Heading();
            Vector3 posDir = MathfVec.TurnVec3WithAngle(heading, 90, RotatePlane.Y);

            Vector3 desPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() + posDir * 1f;
            // desPos is passed by ref, so the sampler can move it onto the navmesh under the
            // all-areas mask before it is used.
            MathfVec.SampleNavMesh(ref desPos, GameCtrl.NavMeshAllMask);

            // The agent is toggled off around the move so the NPC is placed directly at the
            // sampled point and then resumes navigation from there.
            player.SetNavMesEnable(false);
            player.SetPosition(desPos);
            player.SetNavMesEnable(true);

            foreach (Transform trs in parent.transform.GetComponentsInChildren<Transform>()) {
                trs.gameObject.layer = GameCtrl.DefaultLayer;
            }
            // The NPC starts in idle animation; FollowPlayerToDest then starts its follow
            // behaviour, and it becomes the mission target.
            player.PlayIdle();
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.FollowPlayerToDest);
            GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(player);
            gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);
            break;
        }
    }

    /// <summary>
    /// Places a collectable bottle synchronously, with no coroutine, at world coordinates taken
    /// from the record, and makes it the mission's target object.
    /// </summary>
    private void GenerateCollectableBottle(CollectableOriData boxOriData) {
        // The wrapper sits at the local origin of this controller's GameObject.
        GameObject tmpGo = new GameObject();
        tmpGo.name="CollectableBoxForTask";
        tmpGo.transform.parent = gameObject.transform;
        tmpGo.transform.localPosition = Vector3.zero;
        tmpGo.transform.localRotation = Quaternion.identity;
        // The prefab is loaded from Resources on every call; only ShadowObject is cached.
        UnityEngine.Object BoxObject = Resources.Load(MyString.CollectableBottlePrefab);
        GameObject BoxGameObject = UnityEngine.Object.Instantiate(BoxObject) as GameObject;
        BoxGameObject.transform.parent = tmpGo.transform;
        // Position is set in world space after parenting, so the record's coordinates are absolute
        // whatever the wrapper's placement.
        BoxGameObject.transform.position = new Vector3(boxOriData.Pos_X, boxOriData.Pos_Y, boxOriData.Pos_Z);
        // The bottle prefab is expected to carry ColliderCollectable, which receives the record's
        // ID.
        ColliderCollectable colliderCollectable = BoxGameObject.GetComponent<ColliderCollectable>();
        colliderCollectable.ID = boxOriData.ID;
        GameCtrl.GetInstance().m_MissionEntity.SetTargetGameObject(BoxGameObject);
        // An ArrivePos minimap hint is placed on the bottle's transform.
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, BoxGameObject.transform));
    }
}
