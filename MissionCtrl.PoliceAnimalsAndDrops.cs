/*
 * Turns spawned models into mission AI units and handles item drops. AddPoliceComponent is a
 * coroutine that sets up a police NPC in order: it sets layers and shaders, attaches Player,
 * AnimationCtrl and NavMeshAgent, loads stats from PoliceLoader, waits on GenerateGun and places
 * the unit; one frame later it registers the unit and sends ModelGenerate. AddAnimalComponent does
 * similar set-up synchronously for horse and cowboy rigs, then adds a shadow. Drops flow through
 * GetDropGoods to roll an item, PlayerNearDropItem when one is picked up, and AddPlayerGoods to
 * credit saved counters. Shared state includes policePlayers, dropItems, the mission-player
 * dictionaries and the cached ShadowObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    /// <summary>
    /// This is a coroutine, so it must be started with StartCoroutine, and callers cannot count on
    /// the unit being registered until it has run past its final frame yield. ID selects the police
    /// row from PoliceLoader, and posType chooses between a fixed scene spawn and a random spot
    /// near the player.
    /// </summary>
    IEnumerator AddPoliceComponent(GameObject enermy, ModelBonesType modelBonesType, AnimalType animalType, int ID , ScenePosType posType)
    {
        // Places the model under the enemy factory's transform, so spawned police units share one
        // hierarchy.
        enermy.transform.parent = GameCtrl.GetInstance().m_pEnemyFactory.transform;

        // With BasedOnRenderers, Unity stops animating the model while none of its renderers are
        // visible. Models without a legacy Animation component are skipped.
        if (enermy.animation != null)
            enermy.animation.cullingType = AnimationCullingType.BasedOnRenderers;

        //设置层级
        foreach (Transform trs in enermy.transform.GetComponentsInChildren<Transform>())
        {
            // GetComponentsInChildren includes the root itself, so the whole hierarchy, root
            // included, moves to the enemy layer.
            trs.gameObject.layer = GameCtrl.EnemyLayer;
        }

        //设置shader
        foreach (SkinnedMeshRenderer skins in enermy.transform.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            // The shader is set on sharedMaterial, so the change reaches every renderer using that
            // material, not just this model. Light-probe mode picks a lit mobile shader; otherwise
            // an unlit one is used.
            if (GameSystemSetting.ShouldAIUseLightProbe())
            {
                skins.useLightProbes = true;

                skins.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            }
            else
                skins.sharedMaterial.shader = Shader.Find("Unlit/Texture");

            // Keeps the skinned mesh updating even when it is off screen, so its bounds follow the
            // animated pose.
            skins.updateWhenOffscreen = true;
        }

        // Components are added only when absent, so running this on a model that is already set up
        // reuses its existing Player, AnimationCtrl and NavMeshAgent.
        Player player = enermy.GetComponent<Player>();
        if (player == null)
        {
            player = enermy.AddComponent<Player>();
        }
        if (enermy.GetComponent<AnimationCtrl>() == null)
        {
            enermy.AddComponent<AnimationCtrl>();
        }
        //add initial pos
        player.SetPosition(ModelInitPos.GetInstance().transform.position);

        NavMeshAgent agent = enermy.GetComponent<NavMeshAgent>() as NavMeshAgent;
        if (agent == null)
        {
            agent = enermy.AddComponent<NavMeshAgent>() as NavMeshAgent;
        }
        // Low-quality avoidance and a 0.3 radius apply to every police unit regardless of rig. The
        // agent is enabled here, before the model is moved to its spawn point.
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        agent.radius = 0.3f;
        agent.enabled = true;

        // Only the NPC rig is configured. For Horse the switch does nothing, but the unit is still
        // positioned, registered and given a blood bar below.
        switch (modelBonesType)
        {
            case ModelBonesType.Horse:
                break;
            case ModelBonesType.NPC:
                {
                    PoliceOriData policeOriData = PoliceLoader.GetNPCenemyOriData(ID);

                    // InitPlayer, SetPlayerBones and InitAnmation run in this order before any
                    // clip is played or any data is written.
                    player.InitPlayer(PlayerBaseType.EnemyNPC);

                    player.SetPlayerBones(enermy.transform, modelBonesType);

                    player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);

                    // Starts the body idle and the two-handed transition idle, both looped.
                    player.animationCtrl.PlayAnimation(1f, AnimationType.Idle_01, true);
                    player.animationCtrl.PlayAnimation(1f, AnimationType.bothHandsIdle_01_ForTransition, true);

                    // A negative gun_ID leaves the unit unarmed. Otherwise the coroutine waits
                    // here until GenerateGun has built and mounted the weapon, and every frame
                    // that takes delays the steps below.
                    if (policeOriData.gun_ID >= 0)
                    {
                        yield return StartCoroutine(GenerateGun(policeOriData.gun_ID, player));
                    }


                    // Current blood starts equal to max, so a new unit spawns at full health.
                    // These values also seed the blood bar created at the end.
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = policeOriData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = policeOriData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.EnemyNPC;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.gunID = policeOriData.gun_ID;
                    // Drop fields are written only when item_drop is non-negative; otherwise
                    // hasDropItem and dropItemID keep whatever the data object already held.
                    // must_pick counts as true only when it equals exactly 1.
                    if (policeOriData.item_drop >= 0)
                    {
                        player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = policeOriData.must_pick == 1 ? true : false;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = policeOriData.item_drop;
                    }
                    player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                    player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                    // The magazine starts full, because current and max bullets both take
                    // bullet_num.
                    player.m_player.m_dPlayerBaseData.m_dAIdata.maxBulletNum = policeOriData.bullet_num;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = policeOriData.bullet_num;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attack = policeOriData.attack;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = policeOriData.shoot_time;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.HitRate = policeOriData.hit_rate;

                    // Sprint is off and MaxSprintSpeed equals run_speed, so the unit's top speed
                    // is its run speed. Acceleration and deceleration are both fixed at 5.
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = policeOriData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = policeOriData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = policeOriData.walk_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5;

                    // Pushes the finished speed limits into steering. It is called only after
                    // every speed field above has been written.
                    player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);

                }
                break;
        }

        // Collider regions and the policePlayers list apply to every rig type, NPC or not.
        GameRegion.SetColliderRegion(modelBonesType, player);
        policePlayers.Add(player);

        // A named spawn point comes from EnemyPosCtrl, while ScenePosType.NULL spawns the unit
        // near the controlled player instead.
        if (posType != ScenePosType.NULL)
        {
            Vector3 pos = EnemyPosCtrl.GetInstance().GetEnemyBurnPos(modelBonesType, posType);
            // The nav agent is switched off while the position is set and switched back on
            // afterwards, so the move goes straight to the transform rather than through the
            // agent.
            player.SetNavMesEnable(false);
            player.SetPosition(pos);
            player.SetNavMesEnable(true);
        }
        else
        {
            //generate from random position around player
            Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
            Vector3 burnPos = Vector3.zero;

            bool GenerateOK = false;
            for (int i = 0; i < 4; ++i)
            {
                // Both direction components come from 0..1, so the offset points into the +x/+z
                // quadrant, at a distance of 15 to 30 units. Example: dir (0.6,0,0.8) at distance
                // 20 gives playerPos + (12,0,16). If both components are 0, the normalized vector
                // is zero and the sample sits at the player.
                Vector3 dir = new Vector3(UnityEngine.Random.Range(0, 1f), 0, UnityEngine.Random.Range(0, 1f));
                Vector3 sampPos = dir.normalized * UnityEngine.Random.Range(15f, 30f) + playerPos;

                Vector3 hitPos = Vector3.zero;
                // Makes up to four tries. A try succeeds when SampleNavMesh finds a navmesh point
                // within 5 units of the sample, which it writes into burnPos through ref.
                if (MathfVec.SampleNavMesh(sampPos, GameCtrl.NavMeshAllMask, ref burnPos, 5f))
                {
                    GenerateOK = true;
                    break;
                }
            }

            // After four misses, the spot comes from EnemyPosCtrl.GetPoliceBurnPos, called with
            // 100 and 900.
            if (GenerateOK == false)
                burnPos = EnemyPosCtrl.GetInstance().GetPoliceBurnPos(playerPos, 100, 900);

            player.SetNavMesEnable(false);
            player.SetPosition(burnPos);
            player.SetNavMesEnable(true);
        }

        // Waits one frame after placement. After that it registers the unit with the enemy
        // factory, creates its blood bar at the Neck bone and sends ModelGenerate to the unit.
        yield return null;

        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);

        UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(player.Neck);
        UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(player.Neck, player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood, player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);

        //Send msg model generate
        MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.ModelGenerate);
    }


    #region 动物化代码
    /// <summary>
    /// Synchronous counterpart for horses and cowboys. Parent receives the Player, AnimationCtrl
    /// and NavMeshAgent components, while animalObject supplies the bones and animation. The rig
    /// type is derived from animalOriData.animalType, and the configured Player is returned.
    /// </summary>
    public Player AddAnimalComponent(GameObject Parent, GameObject animalObject, AnimalOriData animalOriData, ScenePosType posType)
    {
        ModelBonesType modelBonesType = ModelTypeConvert.ConvertAnimal2ModelBoneType(animalOriData.animalType);
        // Parenting goes through the factory's SetEnemyParent rather than assigning the transform
        // directly.
        GameCtrl.GetInstance().m_pEnemyFactory.SetEnemyParent(Parent.transform, false);

        if (animalObject.animation != null)
            animalObject.animation.cullingType = AnimationCullingType.BasedOnRenderers;

        //设置层级
        foreach (Transform trs in Parent.transform.GetComponentsInChildren<Transform>())
        {
            // Layer and shader changes walk Parent's hierarchy, so animalObject is covered only if
            // it is a descendant of Parent.
            trs.gameObject.layer = GameCtrl.AnimalLayer;
        }

        //设置shader
        foreach (SkinnedMeshRenderer skins in Parent.transform.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            if (GameSystemSetting.ShouldAIUseLightProbe())
            {
                skins.useLightProbes = true;

                skins.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            }
            else
                skins.sharedMaterial.shader = Shader.Find("Unlit/Texture");

            skins.updateWhenOffscreen = true;
        }

        Player player = Parent.GetComponent<Player>();
        if (player == null)
        {
            player = Parent.AddComponent<Player>();
        }
        if (Parent.GetComponent<AnimationCtrl>() == null)
        {
            Parent.AddComponent<AnimationCtrl>();
        }
        //add initial pos
        player.SetPosition(ModelInitPos.GetInstance().transform.position);

        NavMeshAgent agent = Parent.GetComponent<NavMeshAgent>() as NavMeshAgent;
        if (agent == null)
        {
            agent = Parent.AddComponent<NavMeshAgent>() as NavMeshAgent;
        }
        // Unlike police units, no obstacle avoidance type is set here, so the agent keeps its
        // current setting.
        agent.radius = 0.3f;
        agent.enabled = true;

        // Only Horse and Cowboy are configured. Zombies and any other rig keep default data, stay
        // at the initial spot and get no collider region, though they still receive a shadow
        // below.
        switch (modelBonesType)
        {
            #region 马
            case ModelBonesType.Horse:
                {
                    // Horses get blood, drop, ID and speed data. No weapon is generated and no
                    // idle clip is started here.
                    player.InitPlayer(PlayerBaseType.Horse);

                    player.SetPlayerBones(animalObject.transform, modelBonesType);

                    player.animationCtrl.InitAnmation(player, animalObject, modelBonesType, animalOriData.animalType);

                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = animalOriData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = animalOriData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Horse;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.ID = animalOriData.ID;
                    // As with police, drop fields are set only for a non-negative item_drop, and
                    // must_pick is true only when it equals 1.
                    if (animalOriData.item_drop >= 0)
                    {
                        player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = animalOriData.must_pick == 1 ? true : false;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = animalOriData.item_drop;
                    }
                    player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                    player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalOriData.animalType;

                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = animalOriData.walk_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = animalOriData.run_speed;

                    Transform trans = null;
                    // The spawn uses the ScenePosCtrl transform for posType, taking both its
                    // position and its yaw. When posType is NULL or no transform comes back, the
                    // ModelInitPos transform is used instead.
                    if (posType != ScenePosType.NULL)
                    {
                        trans = ScenePosCtrl.GetInstance().GetScenePos(posType);
                    }

                    if (trans != null)
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(trans.position);
                        player.SetRotation(trans.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }
                    else
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(ModelInitPos.GetInstance().transform.position);
                        player.SetRotation(ModelInitPos.GetInstance().transform.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }

                    GameRegion.SetColliderRegion(modelBonesType, player);
                }
                break;
            #endregion
            case ModelBonesType.Zombies:
                break;
            #region cowboy
            case ModelBonesType.Cowboy:
                {
                    // Cowboys get the same data and placement as horses, plus the two looping idle
                    // clips used by police NPCs. No gun is generated here.
                    player.InitPlayer(PlayerBaseType.Cowboy);

                    player.SetPlayerBones(animalObject.transform, modelBonesType);

                    player.animationCtrl.InitAnmation(player, animalObject, modelBonesType, animalOriData.animalType);

                    player.animationCtrl.PlayAnimation(1f, AnimationType.Idle_01, true);
                    player.animationCtrl.PlayAnimation(1f, AnimationType.bothHandsIdle_01_ForTransition, true);

                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = animalOriData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = animalOriData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Cowboy;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.ID = animalOriData.ID;
                    if (animalOriData.item_drop >= 0)
                    {
                        player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = animalOriData.must_pick == 1 ? true : false;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = animalOriData.item_drop;
                    }
                    player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                    player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalOriData.animalType;

                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = animalOriData.walk_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = animalOriData.run_speed;

                    Transform trans = null;
                    if (posType != ScenePosType.NULL)
                    {
                        trans = ScenePosCtrl.GetInstance().GetScenePos(posType);
                    }

                    if (trans != null)
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(trans.position);
                        player.SetRotation(trans.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }
                    else
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(ModelInitPos.GetInstance().transform.position);
                        player.SetRotation(ModelInitPos.GetInstance().transform.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }


                    GameRegion.SetColliderRegion(modelBonesType, player);
                }
                break;
            #endregion
        }

        // The shadow prefab is loaded from Resources once and cached in ShadowObject, where every
        // later call reuses it.
        if (ShadowObject == null)
            ShadowObject = Resources.Load("Prefabs/Shadow");

        // Each player gets its own shadow instance, parented to the player and offset by
        // ShadowOffset so that it follows the model.
        player.Shadow = Instantiate(ShadowObject) as GameObject;
        player.Shadow.SetActiveRecursively(true);
        player.Shadow.transform.parent = player.gameObject.transform;
        player.Shadow.transform.localPosition = MissionCtrl.ShadowOffset;

        return player;
    }
    #endregion


    /// <summary>
    /// Coroutine used by AddPoliceComponent. It reads the gun row, waits for CharacterGenerate to
    /// build the model named by gun_src_index, then takes a gun from the enemy gun pool, or the
    /// generated one when the pool returns null.
    /// </summary>
    IEnumerator GenerateGun(int gun_ID, Player player)
    {
        GunOriData gunData = GunLoader.GetGunOriData(gun_ID);

        string GunConfig = MyString.GunName[gunData.gun_src_index];
        yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateGuns(GunConfig));

        GameObject gun = gameCtrl.m_pEnermyGC.GunGet(gun_ID) ?? gameCtrl.m_pCharacterGenerate.GetGunGO(GunConfig);
        player.m_dPlayerData.gunID = gun_ID;
        // Only the gun's root object is moved to the enemy layer; its children keep their own
        // layers.
        gun.layer = GameCtrl.EnemyLayer;

        if (GameSystemSetting.ShouldAIUseLightProbe())
        {
            gun.renderer.useLightProbes = true;

            gun.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
        else
            gun.renderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");

        // gun_type is cast straight to GunType. RightGun fills gunR; DoubleGun fills gunR and a
        // second gunL; the long guns fill gunM. Any other value sets only the current gun type.
        player.SetCurrentGunType((GunType)gunData.gun_type);
        switch ((GunType)gunData.gun_type)
        {
            case GunType.RightGun:
                {
                    //右枪
                    player.gunR = gun;
                    player.MountGunToFoot();
                }
                break;
            case GunType.DoubleGun:
                {
                    //双枪
                    player.gunR = gun;
                    // The left gun comes from the pool first, falling back to a clone of the right
                    // gun, so the two hands hold separate objects.
                    player.gunL = gameCtrl.m_pEnermyGC.GunGet(gun_ID) ?? Instantiate(gun) as GameObject;
                }
                break;
            case GunType.LongGunShotgun:
            case GunType.LongGunRilfe:
                {
                    //长枪
                    player.gunM = gun;
                }
                break;
        }
        // Mounting runs after the switch, so every gun type, including unlisted ones, reaches
        // MountGunToFoot.
        player.MountGunToFoot();
    }

    /// <summary>
    /// Knife counterpart of GenerateGun: it does the same row lookup, generation wait and
    /// pool-or-generated fallback, then mounts the knife to the right hand.
    /// </summary>
    IEnumerator GenerateKnife(int knife_ID, Player player)
    {
        KnifeOriData knifeData = KnifeLoader.GetKnifeOriData(knife_ID);

        string KnifeConfig = MyString.KnifeName[knifeData.knife_src_index];
        yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateKnifes(KnifeConfig));


        GameObject knife = gameCtrl.m_pEnermyGC.KnifeGet(knife_ID) ?? gameCtrl.m_pCharacterGenerate.GetKnifeGO(KnifeConfig);
        player.m_dPlayerData.knifeID = knife_ID;

        if (GameSystemSetting.ShouldAIUseLightProbe())
        {
            knife.renderer.useLightProbes = true;

            knife.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
        else
            knife.renderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");

        // As with guns, only the knife's root object is moved to the enemy layer.
        knife.layer = GameCtrl.EnemyLayer;


        player.knife = knife;
        player.MountKnifeToRightHand();
    }


    /// <summary>
    /// Coroutine that re-skins the player's horse for animalType. It polls once per frame until the
    /// horse's Root exists, so starting it before the horse model is built just waits.
    /// </summary>
    IEnumerator ChangeHorseClothes(AnimalType animalType)
    {

        Player myHorse = GameCtrl.GetInstance().myHorse;

        while (myHorse.Root == null)
        {
            yield return null;
        }

        // The body, head and movement colliders move to the default layer; any that is null is
        // skipped.
        if (myHorse.bodyBoxCollider != null)
            myHorse.bodyBoxCollider.gameObject.layer = GameCtrl.DefaultLayer;

        if (myHorse.headBoxCollider != null)
            myHorse.headBoxCollider.gameObject.layer = GameCtrl.DefaultLayer;

        if (myHorse.MoveCollider != null)
            myHorse.MoveCollider.gameObject.layer = GameCtrl.DefaultLayer;

        //get horse data
        Vector3 horsePos = myHorse.GetPosition();
        // Position and yaw are captured before SetPlayerOnHorse and written back after it, so the
        // horse ends where it stood before the call.
        Quaternion horseRot = myHorse.GetRotation();

        GameCtrl.GetInstance().SetPlayerOnHorse();

        myHorse.SetPosition(horsePos);
        myHorse.SetRotation(horseRot.eulerAngles.y);

        // Swaps the material using the config for animalType, then notifies the mission entity
        // with Mission_BringHorseBack.
        gameCtrl.m_pCharacterGenerate.ChangeHorseMaterial(GameCtrl.GetInstance().myHorse.Root.gameObject, CharacterGenerate.GetHorseConfig(animalType), null);

        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_BringHorseBack);
    }

    #region 任务行为逻辑
    /// <summary>
    /// Gets the mission player.
    /// </summary>
    /// <param name="missionType">Mission type.</param>
    /// <param name="missionID">Mission I.</param>
    public Player GetMissionPlayer(MissionUnlockType missionType, int missionID)
    {

        // Only Main and Branch missions have player dictionaries. Other mission types, and IDs not
        // found in the dictionary, return null.
        switch (missionType)
        {
            case MissionUnlockType.Main:
                {
                    if (missionMainPlayer.ContainsKey(missionID))
                        return missionMainPlayer[missionID];
                }
                break;
            case MissionUnlockType.Branch:
                {
                    if (missionBranchPlayers.ContainsKey(missionID))
                        return missionBranchPlayers[missionID];
                }
                break;
        }
        return null;
    }

    /// <summary>
    /// player entered mission region
    /// </summary>
    /// <param name="missionType">Mission type.</param>
    /// <param name="missionID">Mission I.</param>
    public void PlayerEnterMissionRegion(MissionUnlockType missionType, int missionID)
    {
        // A null result is ignored, so entering the region of a mission with no registered player
        // sends nothing.
        Player player = GetMissionPlayer(missionType, missionID);

        if (player != null)
        {
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.EnterMissionArea);
        }
    }

    /// <summary>
    /// player exit mission region
    /// </summary>
    /// <param name="missionType">Mission type.</param>
    /// <param name="missionID">Mission I.</param>
    public void PlayerExitMissionRegion(MissionUnlockType missionType, int missionID)
    {
        // Like entering, exiting sends nothing when the mission has no registered player.
        Player player = GetMissionPlayer(missionType, missionID);

        if (player != null)
        {
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.ExitMissionArea);
        }
    }

    /// <summary>
    /// dropItems tracks spawned drops until PlayerNearDropItem removes them. Duplicates are not
    /// checked here.
    /// </summary>
    public void AddDropItems(GameObject dropItem)
    {
        dropItems.Add(dropItem);
    }

    /// <summary>
    /// 获取掉落物品
    /// </summary>
    /// <param name="dropItemID">Drop item I.</param>
    /// <param name="DropGoodsID">Drop goods I.</param>
    /// <param name="DropGoodsNum">Drop goods number.</param>
    public bool GetDropGoods(int dropItemID, ref int DropGoodsID, ref int DropGoodsNum)
    {
        // A negative ID means there is no drop table, and the ref outputs stay unchanged.
        if (dropItemID < 0)
        {
            return false;
        }

        DropItemOriData dropItemOriData = DropItemLoader.GetDropItemOriData(dropItemID);

        int getItemID = -1;
        int getItemNumber = 0;

        // One roll in 0..1 is compared against cumulative probabilities, checked in order 1, 2, 3,
        // so at most one entry wins. Example: probs 0.2, 0.3 and 0.5 with a roll of 0.35: item 1
        // fails (0.35 > 0.2) and item 2 passes (0.35 <= 0.5).
        float random = UnityEngine.Random.Range(0, 1f);

        //item 1
        if (dropItemOriData.item1_id >= 0 && random <= dropItemOriData.item1_prob)
        {
            getItemID = dropItemOriData.item1_id;
            // Integer Random.Range excludes its upper bound, hence the +1. For example, min 2 and
            // max 4 yields 2, 3 or 4.
            getItemNumber = UnityEngine.Random.Range(dropItemOriData.item1_min, dropItemOriData.item1_max + 1);
        }

        //item 2
        if (getItemID < 0 && dropItemOriData.item2_id >= 0 && random <= dropItemOriData.item1_prob + dropItemOriData.item2_prob)
        {
            getItemID = dropItemOriData.item2_id;
            getItemNumber = UnityEngine.Random.Range(dropItemOriData.item2_min, dropItemOriData.item2_max + 1);
        }

        //item 3
        if (getItemID < 0 && dropItemOriData.item3_id >= 0 && random <= dropItemOriData.item1_prob + dropItemOriData.item2_prob + dropItemOriData.item3_prob)
        {
            getItemID = dropItemOriData.item3_id;
            getItemNumber = UnityEngine.Random.Range(dropItemOriData.item3_min, dropItemOriData.item3_max + 1);
        }

        // When nothing matches, the ref outputs keep the caller's values and false is returned.
        if (getItemID >= 0)
        {
            DropGoodsID = getItemID;
            DropGoodsNum = getItemNumber;
            return true;
        }


        return false;
    }

    /// <summary>
    /// 玩家拾取物品
    /// </summary>
    /// <param name="skinObject">Skin object.</param>
    /// <param name="collideType">Collide type.</param>
    public void PlayerNearDropItem(GameObject skinObject, ColliderType collideType)
    {
        // The object is removed from tracking before any destroy, so dropItems does not keep a
        // reference to it.
        if (dropItems.Contains(skinObject))
        {
            dropItems.Remove(skinObject);
        }

        DropItemCtrl dropItemCtrl = skinObject.GetComponent<DropItemCtrl>();

        // A negative GoodIDs marks an empty drop. The object is destroyed with no reward, no
        // message and no UI entry.
        if (dropItemCtrl.GoodIDs < 0)
        {
            Destroy(skinObject);
            return;
        }

        GoodsOriData goodsData = GoodsLoader.GetGoodsOriData(dropItemCtrl.GoodIDs);

        //获取道具
        AddPlayerGoods(goodsData.dropGoodsType, dropItemCtrl.GoodNum);


        // The listed types notify the mission entity with Mission_PickedSkin, passing the
        // DropItemCtrl as payload. WHISKY is not listed and sends no message.
        switch (goodsData.dropGoodsType)
        {
            case DropGoodsType.BloodVial:
            case DropGoodsType.BigBloodVial:
            case DropGoodsType.PistolAmmo:
            case DropGoodsType.ShotgunAmmo:
            case DropGoodsType.RifleAmmo:
            case DropGoodsType.DeerSkin:
            case DropGoodsType.CheetahSkin:
            case DropGoodsType.BearSkin:
            case DropGoodsType.WolfSkin:
            case DropGoodsType.FoxSkin:
            case DropGoodsType.GunPart1:
            case DropGoodsType.GunPart2:
            case DropGoodsType.GunPart3:
            case DropGoodsType.GunPart4:
            case DropGoodsType.Gold:
            case DropGoodsType.Diamond:
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_PickedSkin, dropItemCtrl);
                break;
        }

        // The pickup UI entry and the Destroy run for every goods type, listed or not.
        UI_Manage.GetInstance().ui_PlayingUIDropList.GenerateDropItem(goodsData.dropGoodsType, dropItemCtrl.GoodNum);

        Destroy(skinObject);
    }

    /// <summary>
    /// Adds the player goods.
    /// </summary>
    /// <param name="goodTypes">Good types.</param>
    /// <param name="number">Number.</param>
    public static void AddPlayerGoods(DropGoodsType goodTypes, int number)
    {
        // Health vials and ammo are clamped to 0..their saved maximum; for example, holding 8
        // vials with a max of 10 and picking up 5 stores 10. Skins, gun parts, bottles, gold and
        // gems are only floored at 0, so a negative number lowers them but never below zero.
        switch (goodTypes)
        {
            case DropGoodsType.BloodVial:
                GameDataSave.MinBloodCurNum += number;
                GameDataSave.MinBloodCurNum = Mathf.Clamp(GameDataSave.MinBloodCurNum, 0, GameDataSave.MinBloodMaxNum);
                UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
                break;
            case DropGoodsType.BigBloodVial:
                GameDataSave.MaxBloodCurNum += number;
                GameDataSave.MaxBloodCurNum = Mathf.Clamp(GameDataSave.MaxBloodCurNum, 0, GameDataSave.MaxBloodMaxNum);
                UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
                break;
            case DropGoodsType.PistolAmmo:
                GameDataSave.PistolBullet += number;
                GameDataSave.PistolBullet = Mathf.Clamp(GameDataSave.PistolBullet, 0, GameDataSave.PistolBulletMax);
                // The player's bullet refresh runs only when a GameCtrl instance exists, while the
                // shoot and reload button check runs either way.
                if (GameCtrl.GetInstance() != null)
                    GameCtrl.GetInstance().myPlayer.UpdateBullets();
                UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
                break;
            case DropGoodsType.ShotgunAmmo:
                GameDataSave.ShotgunBullet += number;
                GameDataSave.ShotgunBullet = Mathf.Clamp(GameDataSave.ShotgunBullet, 0, GameDataSave.ShotgunBulletMax);
                if (GameCtrl.GetInstance() != null)
                    GameCtrl.GetInstance().myPlayer.UpdateBullets();
                UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
                break;
            case DropGoodsType.RifleAmmo:
                GameDataSave.RilfeBullet += number;
                GameDataSave.RilfeBullet = Mathf.Clamp(GameDataSave.RilfeBullet, 0, GameDataSave.RilfeBulletMax);
                if (GameCtrl.GetInstance() != null)
                    GameCtrl.GetInstance().myPlayer.UpdateBullets();
                UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
                break;
            case DropGoodsType.DeerSkin:
                GameDataSave.AniSkinDeer += number;
                GameDataSave.AniSkinDeer = Mathf.Max(GameDataSave.AniSkinDeer, 0);
                break;
            case DropGoodsType.CheetahSkin:
                GameDataSave.AniSkinCheetah += number;
                GameDataSave.AniSkinCheetah = Mathf.Max(GameDataSave.AniSkinCheetah, 0);
                break;
            case DropGoodsType.BearSkin:
                GameDataSave.AniSkinBeer += number;
                GameDataSave.AniSkinBeer = Mathf.Max(GameDataSave.AniSkinBeer, 0);
                break;
            case DropGoodsType.WolfSkin:
                GameDataSave.AniSkinWolf += number;
                GameDataSave.AniSkinWolf = Mathf.Max(GameDataSave.AniSkinWolf, 0);
                break;
            case DropGoodsType.FoxSkin:
                GameDataSave.AniSkinFox += number;
                GameDataSave.AniSkinFox = Mathf.Max(GameDataSave.AniSkinFox, 0);
                break;
            case DropGoodsType.GunPart1:
                GameDataSave.GunPart1 += number;
                GameDataSave.GunPart1 = Mathf.Max(GameDataSave.GunPart1, 0);
                break;
            case DropGoodsType.GunPart2:
                GameDataSave.GunPart2 += number;
                GameDataSave.GunPart2 = Mathf.Max(GameDataSave.GunPart2, 0);
                break;
            case DropGoodsType.GunPart3:
                GameDataSave.GunPart3 += number;
                GameDataSave.GunPart3 = Mathf.Max(GameDataSave.GunPart3, 0);
                break;
            case DropGoodsType.GunPart4:
                GameDataSave.GunPart4 += number;
                GameDataSave.GunPart4 = Mathf.Max(GameDataSave.GunPart4, 0);
                break;
            case DropGoodsType.WHISKY:
                {
                    // The achievement counter rises by one per pickup, whatever the number.
                    AchievementLoader.GetAchievementRealtimeData().collect_whisky_num++;
                    GameDataSave.CollectableBottle += number;
                    GameDataSave.CollectableBottle = Mathf.Max(GameDataSave.CollectableBottle, 0);
                }
                break;
            case DropGoodsType.Gold:
                {
                    AudioController.GetInstance().PlaySound(AudioName.get_golds, 1f);
                    // Gold and gems go through AddGold and AddGem, are then floored at 0, and the
                    // money display refreshes afterwards.
                    GameDataSave.AddGold(number);
                    GameDataSave.Gold = Mathf.Max(GameDataSave.Gold, 0);
                    UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
                }
                break;
            case DropGoodsType.Diamond:
                {
                    AudioController.GetInstance().PlaySound(AudioName.get_diamonds, 1f);
                    GameDataSave.AddGem(number);
                    GameDataSave.Gem = Mathf.Max(GameDataSave.Gem, 0);
                    UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
                }
                break;
        }
    }

    /// <summary>
    /// Reports whether the current mission step involves fighting in this scene. KillEnemy returns
    /// true. FindNpc, FindGoods and BringNpcBack return true only when their payload has enemies in
    /// the current scene. Every other type, listed or not, returns false.
    /// </summary>
    public bool IsMissionKillingEnemyOrAnimal()
    {
        MissionBaseOriData missionOriData = null;
        MissionType missionType = GetCurMissionType(ref missionOriData);

        switch (missionType)
        {
            case MissionType.ArriveDes:
                return false;
            case MissionType.ArriveScene:
                return false;
            case MissionType.KillEnemy:
                return true;
            case MissionType.KillAllPeople:
                return false;
            case MissionType.SmallGame:
                return false;
            case MissionType.FindHorse:
                return false;
            case MissionType.RideHorseBack:
                return false;
            case MissionType.FindNpc:
                {
                    // The step's payload ID is read from mission_IDs at MissionTypeCurrentIndex,
                    // so that index must be within range for the current mission. FindNpc reads
                    // its payload from the find-goods table.
                    MissionFindGoodsOriData payload = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                    if (payload.gameScene == GameSceneCtrl.GetCurrentScene() && payload.hasEnemy)
                    {
                        return true;
                    }
                }
                return false;
            case MissionType.FindGoods:
                {
                    MissionFindGoodsOriData payload = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                    if (payload.gameScene == GameSceneCtrl.GetCurrentScene() && payload.hasEnemy)
                    {
                        return true;
                    }
                }
                return false;
            case MissionType.BringBootyBack:
                return false;
            case MissionType.BringNpcBack:
                {
                    MissionBringBackOriData payload = MissionBringBackLoader.GetMissionBringBackOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                    if (payload.hasEnemy)
                    {
                        // For bring-back missions, the scene is taken from the linked kill-enemy
                        // row rather than from the bring-back row.
                        MissionKillEnemyOriData enemyData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(payload.kill_enemy_id);
                        if (enemyData.gameScene == GameSceneCtrl.GetCurrentScene())
                        {
                            return true;
                        }
                    }
                }
                return false;
        }
        return false;
    }


    /// <summary>
    /// Unregisters the unit from the enemy factory and deactivates it, but does not destroy the
    /// object. A null player is ignored.
    /// </summary>
    public void HideNonNpcAndPolice(Player player)
    {
        if (player == null)
            return;

        gameCtrl.m_pEnemyFactory.DeletePlayerBase(player.m_player);
        player.SetActive(false);
    }
    #endregion
}
