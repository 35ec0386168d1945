/*
 * Two coroutines in the MissionCtrl partial class turn a spawned model GameObject into a working
 * AI character. First they prepare the object: they parent it under the enemy factory, put the
 * object and all its children on the enemy layer, and set up shaders. They then make sure Player,
 * AnimationCtrl and NavMeshAgent components exist. Next they fill the Player's health, attack,
 * drop item and speed fields from the data row that a type-specific loader returns for the model
 * bones type and ID. After placing the character and waiting one frame, they register it with the
 * enemy factory, give it a health bar and send an FSM message to start its behaviour. Both methods
 * yield while weapons are created, so callers must start them with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    /// <summary>
    /// Handles mission and roaming enemies of several model types. isMission picks between adding
    /// the enemy to the mission entity with a minimap icon and a ModelGenerate message, or only
    /// sending WalkRondom. A modelBonesType with no case below, such as Lady, gets no InitPlayer
    /// call and no data fields, but still goes through region, registration and UI setup.
    /// </summary>
    private IEnumerator AddEnemyComponent(GameObject enermy, ModelBonesType modelBonesType, AnimalType animalType, int ID, ScenePosType posType, bool isMission)
    {
        // Keeps every spawned enemy under the enemy factory's transform in the hierarchy.
        enermy.transform.parent = GameCtrl.GetInstance().m_pEnemyFactory.transform;
        
        // On the legacy Animation component, BasedOnRenderers stops animating the model while none
        // of its renderers are visible.
        if (enermy.animation != null)
        {
            enermy.animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }
        // GetComponentsInChildren includes the root transform, so the root and every descendant
        // end up on EnemyLayer, not just the children.
        foreach (Transform trs in enermy.transform.GetComponentsInChildren<Transform>())
        {
            trs.gameObject.layer = GameCtrl.EnemyLayer;
        }
        foreach (SkinnedMeshRenderer skins in enermy.transform.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            // The light probe setting chooses a lit shader that uses probes or an unlit textured
            // one. sharedMaterial changes the shared material asset, so every renderer using that
            // material is affected, not only this enemy.
            if (GameSystemSetting.ShouldAIUseLightProbe())
            {
                skins.useLightProbes = true;
                skins.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            }
            else
            {
                skins.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }
            // Keeps the skinned bounds updated while off screen, so visibility checks follow the
            // animated pose rather than a stale one.
            skins.updateWhenOffscreen = true;
        }

        // Components already on the prefab are reused and added only when missing, so the object
        // never ends up with two Players, AnimationCtrls or agents.
        Player player = enermy.GetComponent<Player>();
        if (player == null)
        {
            player = enermy.AddComponent<Player>();
        }
        if (enermy.GetComponent<AnimationCtrl>() == null)
        {
            enermy.AddComponent<AnimationCtrl>();
        }
        // Every enemy starts at ModelInitPos. Only a posType other than AllRegion moves it later,
        // so AllRegion enemies stay here.
        player.SetPosition(ModelInitPos.GetInstance().transform.position);

        NavMeshAgent agent = enermy.GetComponent<NavMeshAgent>();
        if (agent == null)
        {
            agent = enermy.AddComponent<NavMeshAgent>();
        }
        // The settings are applied whether the agent was found or newly added, and the agent is
        // always enabled at the end.
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        agent.radius = 0.3f;
        agent.enabled = true;

        // Each case runs the same sequence: it loads the row by ID from its own loader, calls
        // InitPlayer, binds bones and initialises animation, then copies the row's values into the
        // Player's property, AI and movement data.
        switch (modelBonesType)
        {
            case ModelBonesType.NPC:
                {
                    EnemyNpcOriData npcData = EnemyNpcLoader.GetNPCenemyOriData(ID);
                    player.InitPlayer(PlayerBaseType.EnemyNPC);
                    player.SetPlayerBones(enermy.transform, modelBonesType);
                    player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
                    // Only the NPC case starts idle animations here; the other cases start none in
                    // this method.
                    player.animationCtrl.PlayAnimation(1, AnimationType.Idle_01, true);
                    player.animationCtrl.PlayAnimation(1, AnimationType.bothHandsIdle_01_ForTransition, true);
                    // The NPC waits until GenerateGun finishes, so its gun exists before its stats
                    // are written and before it is registered one frame later.
                    if (npcData.isUsingGun)
                    {
                        //枪械生成同步等待
                        yield return StartCoroutine(GenerateGun(npcData.gun_ID, player));
                    }
                    // A negative knife_ID means no knife. For example, -1 skips GenerateKnife,
                    // while 0 or above waits for it like the gun.
                    if (npcData.knife_ID >= 0)
                    {
                        yield return StartCoroutine(GenerateKnife(npcData.knife_ID, player));
                    }
                    // Current blood is set equal to max blood, so every enemy spawns at full
                    // health.
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = npcData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = npcData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.EnemyNPC;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.gunID = npcData.gun_ID;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                    // A negative item_drop leaves all three drop fields untouched. Only must_pick
                    // == 1 makes the pickup mandatory; 0 or 2 both give false.
                    if (npcData.item_drop >= 0)
                    {
                        player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = npcData.must_pick == 1 ? true : false;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = npcData.item_drop;
                    }
                    player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                    // The magazine starts full: current bullets equal bullet_num.
                    player.m_player.m_dPlayerBaseData.m_dAIdata.maxBulletNum = npcData.bullet_num;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = npcData.bullet_num;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attack = npcData.attack;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = npcData.shoot_time;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.HitRate = npcData.hit_rate;
                    // Sprinting is disabled, and sprint speed copies run speed anyway.
                    // Acceleration and deceleration are fixed at 5 in every case, not read from
                    // the data.
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = npcData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = npcData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = npcData.walk_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5;
                    // SetMaxSpeed is called after every speed field has been written, so the
                    // steering data receives the final values. Moving it earlier would pass an
                    // incomplete set.
                    player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                    break;
                }
            case ModelBonesType.Zombies:
                {
                    // Zombies get no weapon, bullets or hit rate. zombiesIsCrawl is the only field
                    // that is specific to zombies.
                    EnemyZombiesOriData zombiesData = EnemyZombiesLoader.GetZombiesEnemyOriData(ID);
                    player.InitPlayer(PlayerBaseType.Zombies);
                    player.SetPlayerBones(enermy.transform, modelBonesType);
                    player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = zombiesData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = zombiesData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Zombies;
                    player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                    if (zombiesData.item_drop >= 0)
                    {
                        player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = zombiesData.must_pick == 1 ? true : false;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = zombiesData.item_drop;
                    }
                    player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                    // isCrawl is copied as is from the zombie row into the AI data.
                    player.m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl = zombiesData.isCrawl;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attack = zombiesData.attack;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = zombiesData.attack_wait_time;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = zombiesData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = zombiesData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = zombiesData.walk_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5;
                    player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                    break;
                }
            // All five animal model types read from the same AnimalLoader table and use the animal
            // base type. animalType is what tells them apart further on.
            case ModelBonesType.Cheetah:
            case ModelBonesType.Bear:
            case ModelBonesType.Wolf:
            case ModelBonesType.Deer:
            case ModelBonesType.Fox:
                {
                    AnimalOriData animalData = AnimalLoader.GetAnimalOriData(ID);
                    player.InitPlayer(PlayerBaseType.Animal);
                    player.SetPlayerBones(enermy.transform, modelBonesType);
                    player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = animalData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = animalData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Animal;
                    player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                    if (animalData.item_drop >= 0)
                    {
                        player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = animalData.must_pick == 1 ? true : false;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = animalData.item_drop;
                    }
                    player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                    // Only animals take canAttack from their data; every other case sets it to
                    // true.
                    player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = animalData.canAttack;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attack = animalData.attack;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = animalData.attack_wait_time;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = animalData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = animalData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = animalData.walk_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5;
                    player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                }
                // This break sits outside the case braces but ends the animal case just like the
                // others.
                break;
            case ModelBonesType.Ogre:
                {
                    // Ogres have no weapons and no hit rate. Their fields come from the ogre
                    // table.
                    EnemyOgreOriData OgreData = EnemyOgreLoader.GetOgreOriData(ID);
                    player.InitPlayer(PlayerBaseType.Ogre);
                    player.SetPlayerBones(enermy.transform, modelBonesType);
                    player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = OgreData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = OgreData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Ogre;
                    player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                    if (OgreData.item_drop >= 0)
                    {
                        player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = OgreData.must_pick == 1 ? true : false;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = OgreData.item_drop;
                    }
                    player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attack = OgreData.attack;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = OgreData.attack_wait_time;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = OgreData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = OgreData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = OgreData.walk_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5;
                    player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                    break;
                }
            case ModelBonesType.OgreBoss:
                {
                    // The boss reads its own table but uses the Ogre base type both for InitPlayer
                    // and baseType. Only modelType, set to OgreBoss, tells it apart from a normal
                    // ogre.
                    EnemyOgreBossOriData OgreBossData = EnemyOgreBossLoader.GetOgreBossOriData(ID);
                    player.InitPlayer(PlayerBaseType.Ogre);
                    player.SetPlayerBones(enermy.transform, modelBonesType);
                    player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = OgreBossData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = OgreBossData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Ogre;
                    player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                    if (OgreBossData.item_drop >= 0)
                    {
                        player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = OgreBossData.must_pick == 1 ? true : false;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = OgreBossData.item_drop;
                    }
                    player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attack = OgreBossData.attack;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = OgreBossData.attack_wait_time;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = OgreBossData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = OgreBossData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = OgreBossData.walk_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5;
                    player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                    break;
                }
        }
        // The collider region is set after the switch, so it applies to every model type,
        // including those with no case.
        GameRegion.SetColliderRegion(modelBonesType, player);
        // For a specific spawn area, the burn position for that model type and area replaces
        // ModelInitPos. Navigation is switched off around the move so the agent does not hold the
        // object at its old spot, then switched back on at the new position.
        if (posType != ScenePosType.AllRegion)
        {
            Vector3 pos = EnemyPosCtrl.GetInstance().GetEnemyBurnPos(modelBonesType, posType);
            player.SetNavMesEnable(false);
            player.SetPosition(pos);
            player.SetNavMesEnable(true);
        }
        // Waits one frame before registering and messaging, which gives the components added this
        // frame a chance to run their start-up code first.
        yield return null;
        // Registration with the enemy factory happens for every enemy, mission or not.
        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);
        if (isMission)
        {
            gameCtrl.m_MissionEntity.AddEnemy(player.m_player);
            // Only mission enemies get a minimap marker, placed on the character's Root transform.
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, player.Root));
            // Mission enemies start their state machine with ModelGenerate; others get WalkRondom
            // in the else branch.
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.ModelGenerate);
        }
        else
        {
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.WalkRondom);
        }
        // The health bar is anchored at the Neck transform. It is filled with current and max
        // blood, which are equal here, so it shows full.
        UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(player.Neck);
        UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(player.Neck, player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood, player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);
    }

    /// <summary>
    /// Same steps as AddEnemyComponent for NPC and Lady models read from the non-task NPC table,
    /// with these differences: no knife; the gun depends on gun_ID; the Player is stored in
    /// nonTaskNonPerNpcPlayers; AllRegion resets position and rotation to ModelInitPos;
    /// ModelGenerate is always sent; the mission type decides the minimap marker and hiding.
    /// </summary>
    private IEnumerator AddNonPermanentNpcComponent(GameObject enermy, ModelBonesType modelBonesType, AnimalType animalType, int ID, ScenePosType posType)
    {
        enermy.transform.parent = GameCtrl.GetInstance().m_pEnemyFactory.transform;

        if (enermy.animation != null)
        {
            enermy.animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }
        // As in AddEnemyComponent, the root transform is included, so the whole model moves to
        // EnemyLayer.
        foreach (Transform trs in enermy.transform.GetComponentsInChildren<Transform>())
        {
            trs.gameObject.layer = GameCtrl.EnemyLayer;
        }
        // This shader choice also changes the shared material asset used by every renderer that
        // uses it.
        foreach (SkinnedMeshRenderer skins in enermy.transform.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            if (GameSystemSetting.ShouldAIUseLightProbe())
            {
                skins.useLightProbes = true;
                skins.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            }
            else
            {
                skins.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }
            skins.updateWhenOffscreen = true;
        }

        // Existing components are reused so that setting up an object again does not stack
        // duplicates.
        Player player = enermy.GetComponent<Player>();
        if (player == null)
        {
            player = enermy.AddComponent<Player>();
        }
        if (enermy.GetComponent<AnimationCtrl>() == null)
        {
            enermy.AddComponent<AnimationCtrl>();
        }
        player.SetPosition(ModelInitPos.GetInstance().transform.position);

        NavMeshAgent agent = enermy.GetComponent<NavMeshAgent>();
        if (agent == null)
        {
            agent = enermy.AddComponent<NavMeshAgent>();
        }
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        agent.radius = 0.3f;
        agent.enabled = true;

        // A model type other than NPC or Lady skips all data setup but is still added to the list,
        // registered and messaged below.
        switch (modelBonesType)
        {
            case ModelBonesType.NPC:
            case ModelBonesType.Lady:
                {
                    NonTaskNpcOriData npcData = NonTaskNpcLoader.GetNPCenemyOriData(ID);
                    // InitPlayer receives NonPermanentNpc, but the property's baseType is then
                    // written as EnemyNPC. baseType alone therefore does not set these apart from
                    // mission NPCs; membership in nonTaskNonPerNpcPlayers does.
                    player.InitPlayer(PlayerBaseType.NonPermanentNpc);
                    player.SetPlayerBones(enermy.transform, modelBonesType);
                    player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
                    // Here the gun depends only on gun_ID being 0 or above, not on a separate
                    // flag. The wait finishes before stats are written.
                    if (npcData.gun_ID >= 0)
                    {
                        //枪械生成同步等待
                        yield return StartCoroutine(GenerateGun(npcData.gun_ID, player));
                    }
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = npcData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = npcData.max_blood;
                    player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.EnemyNPC;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.gunID = npcData.gun_ID;
                    // The same drop rule applies: a negative item_drop means no drop, and
                    // must_pick must be exactly 1 to force the pickup.
                    if (npcData.item_drop >= 0)
                    {
                        player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = npcData.must_pick == 1 ? true : false;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = npcData.item_drop;
                    }
                    player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                    player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                    // The magazine starts full, and hit rate and shot timing come straight from
                    // the row.
                    player.m_player.m_dPlayerBaseData.m_dAIdata.maxBulletNum = npcData.bullet_num;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = npcData.bullet_num;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attack = npcData.attack;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = npcData.shoot_time;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.HitRate = npcData.hit_rate;
                    // Movement uses the same fixed acceleration and deceleration of 5, with sprint
                    // speed equal to run speed. SetMaxSpeed comes last so it sees the final
                    // values.
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = npcData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = npcData.run_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = npcData.walk_speed;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5;
                    player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5;
                    player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                    break;
                }
        }
        GameRegion.SetColliderRegion(modelBonesType, player);
        // The Player joins nonTaskNonPerNpcPlayers before placement and before the one-frame wait,
        // so it is in the list before it is registered with the enemy factory.
        nonTaskNonPerNpcPlayers.Add(player);
        // Navigation is switched off around each move so the agent does not keep the object at its
        // previous position.
        if(posType != ScenePosType.AllRegion)
        {
            Vector3 pos = EnemyPosCtrl.GetInstance().GetEnemyBurnPos(modelBonesType, posType);
            player.SetNavMesEnable(false);
            player.SetPosition(pos);
            player.SetNavMesEnable(true);
        }
        else
        {
            // AllRegion NPCs are placed at ModelInitPos again and also take its yaw. Only the Y
            // Euler angle is passed, so pitch and roll are ignored.
            player.SetNavMesEnable(false);
            player.SetPosition(ModelInitPos.GetInstance().transform.position);
            player.SetRotation(ModelInitPos.GetInstance().transform.eulerAngles.y);
            player.SetNavMesEnable(true);
        }
        // The one-frame wait comes before registration, as in AddEnemyComponent.
        yield return null;
        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);
        // A health bar is created at the Neck. Unlike AddEnemyComponent, no SetCurrentBlood call
        // follows here.
        UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(player.Neck);
        // The minimap marker appears only while the current mission asks to kill all people.
        if (IsInMissionKillAllPeople())
        {
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, player.Root));
        }
        // Every NPC from this method starts with ModelGenerate, whatever the mission type.
        MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.ModelGenerate);
        // When the mission is about killing enemies or animals, HideNonNpcAndPolice gets this
        // Player as the last step, after registration, the health bar and the start message.
        if(IsMissionKillingEnemyOrAnimal())
        {
            HideNonNpcAndPolice(player);
        }
    }
}
