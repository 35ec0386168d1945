/*
 * Spawns the world-scene characters for MissionCtrl: mission enemies (human NPCs, zombies, wild
 * animals, ogres and an ogre boss), non-task NPCs, and police. Each spawner walks its ID list and
 * reads that row's data from a loader. It reuses a pooled object from gameCtrl.m_pEnermyGC when
 * one exists for the character config; otherwise GenerateGameObject builds the model first, and
 * the spawner then fetches it from gameCtrl.m_pCharacterGenerate. The object then gets its
 * behaviour components through a coroutine, and is either mounted on a newly built horse when its
 * data names one, or given a shadow. Every nested step is awaited with yield return
 * StartCoroutine, so each character is finished before the next one begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//世界场景任务管理

//怪物生成管理
public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    /// <summary>
    /// 生成所有敌人模型
    /// </summary>
    IEnumerator GenerateEnemyModel(List<ModelBonesType> modelTypes, List<int> modelIDs, ScenePosType posType, bool isMission = true)
    {
        // Hard cap from the game settings: the loop stops at whichever is smaller, the type list
        // length or this value. With 12 types and a cap of 8, only indices 0 to 7 are spawned and
        // the rest are dropped.
        int MAX_ENEMY_NUM = GameSystemSetting.GetMaxEnemyNumer();
        // modelTypes and modelIDs are parallel lists. The ID at index i is looked up in the loader
        // that matches the type at index i, so modelIDs has to be at least as long as the part of
        // modelTypes that is read.
        for (int i = 0; i < modelTypes.Count && i < MAX_ENEMY_NUM; i++)
        {
            // Types without a case below, such as Horse, Cowboy or Lady, fall through the switch
            // and produce nothing for that index.
            switch (modelTypes[i])
            {
                case ModelBonesType.NPC:
                    {
                        // Human enemy row. Its animalType picks the character config, and its
                        // horse_ID decides further down whether the NPC rides.
                        EnemyNpcOriData EnemyNpcOriData = EnemyNpcLoader.GetNPCenemyOriData(modelIDs[i]);
                        GameObject gameObjectRef = null;
                        Player enemyPlayer = null;

                        // The config string serves as the pool key. The same key is used to ask
                        // the pool and, on a miss, to build the model and then fetch it.
                        string config = CharacterGenerate.GetCommonCharacterConfig(EnemyNpcOriData.animalType);
                        // On a pool hit, the existing object is reused and only its enemy
                        // components are added. On a miss, GenerateGameObject must finish building
                        // before GetCommonCharacter can return the object, which is why the two
                        // yields run in this order.
                        if (gameCtrl.m_pEnermyGC.GameObjectHas(config))
                        {
                            gameObjectRef = gameCtrl.m_pEnermyGC.GameObjectGet(config);
                            yield return StartCoroutine(AddEnemyComponent(gameObjectRef, ModelBonesType.NPC, EnemyNpcOriData.animalType, modelIDs[i], posType, isMission));
                        }
                        else
                        {
                            // Awaited so the model exists before GetCommonCharacter is called on
                            // the next line.
                            yield return StartCoroutine(GenerateGameObject(ModelBonesType.NPC, EnemyNpcOriData.animalType, config));
                            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config, EnemyNpcOriData.animalType);
                            yield return StartCoroutine(AddEnemyComponent(gameObjectRef, ModelBonesType.NPC, EnemyNpcOriData.animalType, modelIDs[i], posType, isMission));
                        }
                        // A horse_ID of zero or more means the NPC is mounted; any negative value
                        // takes the shadow branch instead. Mounted NPCs get no shadow of their
                        // own.
                        if (EnemyNpcOriData.horse_ID >= 0)
                        {
                            //骑马NPC
                            AnimalOriData horseOriData = AnimalLoader.GetAnimalOriData(EnemyNpcOriData.horse_ID);
                            // The horse is built with an empty config because GenerateGameObject
                            // ignores config for Horse and calls GenerateHorse. The real horse
                            // config is computed afterwards, only to fetch the object that was
                            // built.
                            yield return StartCoroutine(GenerateGameObject(ModelBonesType.Horse, horseOriData.animalType, string.Empty));

                            GameObject HorseObject = null;
                            config = CharacterGenerate.GetHorseConfig(horseOriData.animalType);
                            HorseObject = gameCtrl.m_pCharacterGenerate.GetHorseGO(config);
                            // A new empty GameObject named Horse becomes the root. The horse model
                            // sits under it at zero local offset and rotation, so moving the root
                            // moves the model with it exactly.
                            GameObject parent = new GameObject();
                            parent.name = "Horse";
                            HorseObject.transform.parent = parent.transform;
                            HorseObject.transform.localPosition = Vector3.zero;
                            HorseObject.transform.localRotation = Quaternion.identity;
                            // AddAnimalComponent receives both the root and the model and returns
                            // the Player used for the horse from here on.
                            Player horsePlayer = AddAnimalComponent(parent, HorseObject, horseOriData, posType);
                            // Both horse colliders are switched from triggers to solid colliders,
                            // so they take part in physical collision instead of only raising
                            // trigger events.
                            horsePlayer.headBoxCollider.isTrigger = false;
                            horsePlayer.bodyBoxCollider.isTrigger = false;
                            // Registers the horse's m_player with the enemy factory; the rider is
                            // linked to this same object further down.
                            gameCtrl.m_pEnemyFactory.RegisterPlayerBase(horsePlayer.m_player);

                            // The rider's current position and rotation decide where the horse
                            // root goes, so the pair appears where the NPC stood.
                            enemyPlayer = gameObjectRef.GetComponent<Player>();
                            //复位坐标
                            parent.transform.position = enemyPlayer.GetPosition();
                            parent.transform.rotation = enemyPlayer.GetRotation();
                            //NPC切换到待机状态
                            enemyPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            //马切换到待机状态
                            horsePlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            //取消NPC寻路组件
                            if (enemyPlayer.navMeshAgent != null)
                            {
                                // The rider moves as a child of the horse from now on, so its own
                                // agent is turned off. The null check covers characters that have
                                // no agent.
                                enemyPlayer.navMeshAgent.enabled = false;
                            }
                            ////处理NPC骑马idle动画
                            enemyPlayer.transform.parent = horsePlayer.HumanHangParent;
                            enemyPlayer.transform.localPosition = Vector3.zero;
                            enemyPlayer.transform.localRotation = Quaternion.identity;
                            // Layer 1 is stopped on both characters before the paired riding idle
                            // clips are started on rider and horse.
                            enemyPlayer.animationCtrl.StopAnimationLayer1();
                            enemyPlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.horseRideIdle01, true);
                            horsePlayer.animationCtrl.StopAnimationLayer1();
                            horsePlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.horseRideIdle01_horse, true);
                            //给手挂上枪
                            enemyPlayer.MountGunToFoot();

                            //暂停寻路组件
                            horsePlayer.navMeshAgent.enabled = false;
                            // The horse agent is switched off while the horse is moved to the
                            // rider's position and switched on again afterwards, so navigation
                            // resumes from the new spot.
                            horsePlayer.SetPosition(enemyPlayer.GetPosition());
                            //启用寻路组件
                            horsePlayer.navMeshAgent.enabled = true;
                            // Only the yaw of the rider's rotation is copied to the horse; pitch
                            // and roll are dropped.
                            horsePlayer.SetRotation(enemyPlayer.GetRotation().eulerAngles.y);

                            // The link is two-way: the rider stores the horse and the horse stores
                            // the rider. Both are set before any message is sent.
                            enemyPlayer.m_player.SetMyHorseOrRider(horsePlayer);
                            // After the link, the horse receives BeingRide and the rider receives
                            // RideAttack through MessageDispatcher, each addressed by its m_player
                            // ID.
                            horsePlayer.m_player.SetMyHorseOrRider(enemyPlayer);

                            //给马发送消息，被骑乘
                            MessageDispatcher.Instance.DispatchMsg(-1, horsePlayer.m_player.ID(),
                                FSMMessageType.BeingRide);

                            //给NPC发送消息，骑马攻击
                            MessageDispatcher.Instance.DispatchMsg(-1, enemyPlayer.m_player.ID(),
                                FSMMessageType.RideAttack);


                        }
                        else
                        {
                            // Unmounted branch: the NPC keeps its own movement and gets a shadow
                            // instead.
                            enemyPlayer = gameObjectRef.GetComponent<Player>();
                            // 生成影子对象
                            if (ShadowObject == null)
                            {
                                // Loaded only the first time any spawner needs it. ShadowObject is
                                // shared by every branch and method here, so later shadows reuse
                                // the same prefab reference.
                                ShadowObject = Resources.Load("Prefabs/Shadow");
                            }
                            // Each character gets its own instance, activated with all its
                            // children and parented to the character at ShadowOffset, so the
                            // shadow follows the character from then on.
                            enemyPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                            enemyPlayer.Shadow.SetActiveRecursively(true);
                            enemyPlayer.Shadow.transform.parent = enemyPlayer.gameObject.transform;
                            enemyPlayer.Shadow.transform.localPosition = ShadowOffset;
                        }
                    }
                    break;
                case ModelBonesType.Zombies:
                    {
                        // Zombies follow the same pool-or-build path as NPCs but never ride, so
                        // they always receive a shadow.
                        EnemyZombiesOriData EnemyZombiesOriData = EnemyZombiesLoader.GetZombiesEnemyOriData(modelIDs[i]);
                        GameObject gameObjectRef = null;

                        string config = CharacterGenerate.GetCommonCharacterConfig(EnemyZombiesOriData.animalType);
                        if (gameCtrl.m_pEnermyGC.GameObjectHas(config))
                        {
                            gameObjectRef = gameCtrl.m_pEnermyGC.GameObjectGet(config);
                            yield return StartCoroutine(AddEnemyComponent(gameObjectRef, ModelBonesType.Zombies, EnemyZombiesOriData.animalType, modelIDs[i], posType, isMission));
                        }
                        else
                        {
                            yield return StartCoroutine(GenerateGameObject(ModelBonesType.Zombies, EnemyZombiesOriData.animalType, config));
                            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config, EnemyZombiesOriData.animalType);
                            yield return StartCoroutine(AddEnemyComponent(gameObjectRef, ModelBonesType.Zombies, EnemyZombiesOriData.animalType, modelIDs[i], posType, isMission));
                        }
                        // Fetched after both branches so the shadow step runs the same way whether
                        // the object came from the pool or was just built.
                        Player enemyPlayer = gameObjectRef.GetComponent<Player>();
                        // 生成影子对象
                        if (ShadowObject == null)
                        {
                            ShadowObject = Resources.Load("Prefabs/Shadow");
                        }
                        enemyPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                        enemyPlayer.Shadow.SetActiveRecursively(true);
                        enemyPlayer.Shadow.transform.parent = enemyPlayer.gameObject.transform;
                        enemyPlayer.Shadow.transform.localPosition = ShadowOffset;
                    }
                    break;
                // The five wild animal types share one branch. Their rows come from AnimalLoader,
                // and modelTypes[i] is passed through so the exact species reaches both
                // GenerateGameObject and AddEnemyComponent.
                case ModelBonesType.Cheetah:
                case ModelBonesType.Bear:
                case ModelBonesType.Wolf:
                case ModelBonesType.Deer:
                case ModelBonesType.Fox:
                    {
                        AnimalOriData animalOriData = AnimalLoader.GetAnimalOriData(modelIDs[i]);
                        GameObject gameObjectRef = null;

                        string config = CharacterGenerate.GetCommonCharacterConfig(animalOriData.animalType);
                        if (gameCtrl.m_pEnermyGC.GameObjectHas(config))
                        {
                            gameObjectRef = gameCtrl.m_pEnermyGC.GameObjectGet(config);
                            yield return StartCoroutine(AddEnemyComponent(gameObjectRef, modelTypes[i], animalOriData.animalType, modelIDs[i], posType, isMission));
                        }
                        else
                        {
                            // A Wolf entry, for example, reaches GenerateGameObject as
                            // ModelBonesType.Wolf and is set up by AddEnemyComponent under that
                            // same type.
                            yield return StartCoroutine(GenerateGameObject(modelTypes[i], animalOriData.animalType, config));
                            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config, animalOriData.animalType);
                            yield return StartCoroutine(AddEnemyComponent(gameObjectRef, modelTypes[i], animalOriData.animalType, modelIDs[i], posType, isMission));
                        }

                        // The Player is taken after setup so that it can be listed below and given
                        // a shadow.
                        Player enemyPlayer = gameObjectRef.GetComponent<Player>();

                        // Animals spawned outside a mission are also kept in
                        // noneMissionAnimalPlayers; mission animals are not added to that list.
                        if (!isMission)
                        {
                            noneMissionAnimalPlayers.Add(enemyPlayer);
                        }

                        //敌人影子
                        // 生成影子对象
                        if (ShadowObject == null)
                        {
                            ShadowObject = Resources.Load("Prefabs/Shadow");
                        }
                        enemyPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                        enemyPlayer.Shadow.SetActiveRecursively(true);
                        enemyPlayer.Shadow.transform.parent = enemyPlayer.gameObject.transform;
                        enemyPlayer.Shadow.transform.localPosition = ShadowOffset;
                    }
                    break;
                // Ogres use the same pool, build, component and shadow steps as zombies, with rows
                // from EnemyOgreLoader.
                case ModelBonesType.Ogre:
                    {
                        EnemyOgreOriData EnemyOgreOriData = EnemyOgreLoader.GetOgreOriData(modelIDs[i]);
                        GameObject gameObjectRef = null;

                        string config = CharacterGenerate.GetCommonCharacterConfig(EnemyOgreOriData.animalType);
                        if (gameCtrl.m_pEnermyGC.GameObjectHas(config))
                        {
                            gameObjectRef = gameCtrl.m_pEnermyGC.GameObjectGet(config);
                            yield return StartCoroutine(AddEnemyComponent(gameObjectRef, ModelBonesType.Ogre, EnemyOgreOriData.animalType, modelIDs[i], posType, isMission));
                        }
                        else
                        {
                            yield return StartCoroutine(GenerateGameObject(ModelBonesType.Ogre, EnemyOgreOriData.animalType, config));
                            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config, EnemyOgreOriData.animalType);
                            yield return StartCoroutine(AddEnemyComponent(gameObjectRef, ModelBonesType.Ogre, EnemyOgreOriData.animalType, modelIDs[i], posType, isMission));
                        }
                        Player enemyPlayer = gameObjectRef.GetComponent<Player>();
                        // 生成影子对象
                        if (ShadowObject == null)
                        {
                            ShadowObject = Resources.Load("Prefabs/Shadow");
                        }
                        enemyPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                        enemyPlayer.Shadow.SetActiveRecursively(true);
                        enemyPlayer.Shadow.transform.parent = enemyPlayer.gameObject.transform;
                        enemyPlayer.Shadow.transform.localPosition = ShadowOffset;
                    }
                    break;
                // The boss has its own loader but otherwise goes through the same pool, build,
                // component and shadow steps.
                case ModelBonesType.OgreBoss:
                    {
                        EnemyOgreBossOriData EnemyOgreBossOriData =
                            EnemyOgreBossLoader.GetOgreBossOriData(modelIDs[i]);
                        GameObject gameObjectRef = null;

                        string config = CharacterGenerate.GetCommonCharacterConfig(EnemyOgreBossOriData.animalType);
                        if (gameCtrl.m_pEnermyGC.GameObjectHas(config))
                        {
                            gameObjectRef = gameCtrl.m_pEnermyGC.GameObjectGet(config);
                            yield return
                                StartCoroutine(AddEnemyComponent(gameObjectRef, ModelBonesType.OgreBoss,
                                    EnemyOgreBossOriData.animalType, modelIDs[i], posType, isMission));
                        }
                        else
                        {
                            yield return
                                StartCoroutine(GenerateGameObject(ModelBonesType.OgreBoss,
                                    EnemyOgreBossOriData.animalType, config));
                            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config,
                                EnemyOgreBossOriData.animalType);
                            yield return
                                StartCoroutine(AddEnemyComponent(gameObjectRef, ModelBonesType.OgreBoss,
                                    EnemyOgreBossOriData.animalType, modelIDs[i], posType, isMission));
                        }
                        // As in the other non-riding branches, the shadow is attached only after
                        // AddEnemyComponent has finished.
                        Player enemyPlayer = gameObjectRef.GetComponent<Player>();
                        // 生成影子对象
                        if (ShadowObject == null)
                        {
                            ShadowObject = Resources.Load("Prefabs/Shadow");
                        }
                        enemyPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                        enemyPlayer.Shadow.SetActiveRecursively(true);
                        enemyPlayer.Shadow.transform.parent = enemyPlayer.gameObject.transform;
                        enemyPlayer.Shadow.transform.localPosition = ShadowOffset;
                    }
                    break;
            }
        }

    }



    //生成不固定NPC
    IEnumerator GenerateNonPermanentNpc(List<ModelBonesType> modelTypes, List<int> modelIDs)
    {
        // No cap from the game settings applies here, so every index is processed; only NPC and
        // Lady types spawn anything.
        for (int i = 0; i < modelTypes.Count; i++)
        {
            switch (modelTypes[i])
            {
                case ModelBonesType.NPC:
                case ModelBonesType.Lady:
                    {
                        // Rows come from NonTaskNpcLoader. AddNonPermanentNpcComponent is used in
                        // place of the enemy components, always with ScenePosType.Null.
                        NonTaskNpcOriData nonNpcOriData = NonTaskNpcLoader.GetNPCenemyOriData(modelIDs[i]);
                        GameObject gameObjectRef = null;
                        Player enemyPlayer = null;

                        string config = CharacterGenerate.GetCommonCharacterConfig(nonNpcOriData.animalType);
                        if (gameCtrl.m_pEnermyGC.GameObjectHas(config))
                        {
                            gameObjectRef = gameCtrl.m_pEnermyGC.GameObjectGet(config);
                            yield return
                                StartCoroutine(AddNonPermanentNpcComponent(gameObjectRef, modelTypes[i],
                                    nonNpcOriData.animalType, modelIDs[i], ScenePosType.Null));
                        }
                        else
                        {
                            // Awaited so that GetCommonCharacter finds the built model on the next
                            // call.
                            yield return
                                StartCoroutine(GenerateGameObject(modelTypes[i], nonNpcOriData.animalType, config));
                            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config,
                                nonNpcOriData.animalType);
                            yield return
                                StartCoroutine(AddNonPermanentNpcComponent(gameObjectRef, modelTypes[i],
                                    nonNpcOriData.animalType, modelIDs[i], ScenePosType.Null));
                        }
                        // Mounting follows the same steps as for mission NPCs, and the horse also
                        // receives ScenePosType.Null.
                        if (nonNpcOriData.horse_ID >= 0)
                        {
                            //骑马NPC
                            AnimalOriData horseOriData = AnimalLoader.GetAnimalOriData(nonNpcOriData.horse_ID);
                            yield return
                                StartCoroutine(GenerateGameObject(ModelBonesType.Horse, horseOriData.animalType,
                                    string.Empty));

                            GameObject HorseObject = null;
                            config = CharacterGenerate.GetHorseConfig(horseOriData.animalType);
                            HorseObject = gameCtrl.m_pCharacterGenerate.GetHorseGO(config);
                            GameObject parent = new GameObject();
                            parent.name = "Horse";
                            HorseObject.transform.parent = parent.transform;
                            HorseObject.transform.localPosition = Vector3.zero;
                            HorseObject.transform.localRotation = Quaternion.identity;
                            Player horsePlayer = AddAnimalComponent(parent, HorseObject, horseOriData, ScenePosType.Null);
                            horsePlayer.headBoxCollider.isTrigger = false;
                            horsePlayer.bodyBoxCollider.isTrigger = false;
                            gameCtrl.m_pEnemyFactory.RegisterPlayerBase(horsePlayer.m_player);

                            // The rider is read from the same object that received the
                            // non-permanent NPC components above.
                            enemyPlayer = gameObjectRef.GetComponent<Player>();
                            //复位坐标
                            parent.transform.position = enemyPlayer.GetPosition();
                            parent.transform.rotation = enemyPlayer.GetRotation();
                            //NPC切换到待机状态
                            enemyPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            //马切换到待机状态
                            horsePlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            //取消NPC寻路组件
                            if (enemyPlayer.navMeshAgent != null)
                            {
                                enemyPlayer.navMeshAgent.enabled = false;
                            }
                            ////处理NPC骑马idle动画
                            enemyPlayer.transform.parent = horsePlayer.HumanHangParent;
                            enemyPlayer.transform.localPosition = Vector3.zero;
                            enemyPlayer.transform.localRotation = Quaternion.identity;
                            enemyPlayer.animationCtrl.StopAnimationLayer1();
                            enemyPlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.horseRideIdle01, true);
                            horsePlayer.animationCtrl.StopAnimationLayer1();
                            horsePlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.horseRideIdle01_horse, true);
                            //给手挂上枪
                            enemyPlayer.MountGunToFoot();

                            //暂停寻路组件
                            horsePlayer.navMeshAgent.enabled = false;
                            horsePlayer.SetPosition(enemyPlayer.GetPosition());
                            //启用寻路组件
                            horsePlayer.navMeshAgent.enabled = true;
                            horsePlayer.SetRotation(enemyPlayer.GetRotation().eulerAngles.y);

                            enemyPlayer.m_player.SetMyHorseOrRider(horsePlayer);
                            horsePlayer.m_player.SetMyHorseOrRider(enemyPlayer);

                            //给马发送消息，被骑乘
                            MessageDispatcher.Instance.DispatchMsg(-1, horsePlayer.m_player.ID(),
                                FSMMessageType.BeingRide);

                            //给NPC发送消息，骑马攻击
                            MessageDispatcher.Instance.DispatchMsg(-1, enemyPlayer.m_player.ID(),
                                FSMMessageType.RideAttack);


                        }
                        else
                        {
                            // Lady rows without a horse take this branch too and get a shadow like
                            // NPCs.
                            enemyPlayer = gameObjectRef.GetComponent<Player>();
                            // 生成影子对象
                            if (ShadowObject == null)
                            {
                                ShadowObject = Resources.Load("Prefabs/Shadow");
                            }
                            enemyPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                            enemyPlayer.Shadow.SetActiveRecursively(true);
                            enemyPlayer.Shadow.transform.parent = enemyPlayer.gameObject.transform;
                            enemyPlayer.Shadow.transform.localPosition = ShadowOffset;
                        }
                    }
                    break;
            }
        }

    }


    //生成警察
    IEnumerator GeneratePoliceModel(List<int> modelIDs)
    {
        // Unlike the other spawners, no type list is passed in. Each police row's animalType is
        // converted to a ModelBonesType, and only rows that convert to NPC produce a character.
        for (int i = 0; i < modelIDs.Count; i++)
        {
            PoliceOriData policeOriData = PoliceLoader.GetNPCenemyOriData(modelIDs[i]);
            // The converted type is also the one handed to GenerateGameObject and
            // AddPoliceComponent, so building and setup agree on it.
            ModelBonesType modelBonesType = ModelTypeConvert.ConvertAnimal2ModelBoneType(policeOriData.animalType);
            switch (modelBonesType)
            {
                case ModelBonesType.NPC:
                    {
                        GameObject gameObjectRef = null;
                        Player enemyPlayer = null;

                        string config = CharacterGenerate.GetCommonCharacterConfig(policeOriData.animalType);
                        // Same pool lookup by config as the other spawners, with
                        // AddPoliceComponent giving the police behaviour.
                        if (gameCtrl.m_pEnermyGC.GameObjectHas(config))
                        {
                            gameObjectRef = gameCtrl.m_pEnermyGC.GameObjectGet(config);
                            yield return
                                StartCoroutine(AddPoliceComponent(gameObjectRef, modelBonesType,
                                    policeOriData.animalType,
                                    modelIDs[i], ScenePosType.Null));
                        }
                        else
                        {
                            yield return
                                StartCoroutine(GenerateGameObject(modelBonesType, policeOriData.animalType, config));
                            gameObjectRef = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config,
                                policeOriData.animalType);
                            yield return
                                StartCoroutine(AddPoliceComponent(gameObjectRef, modelBonesType,
                                    policeOriData.animalType,
                                    modelIDs[i], ScenePosType.Null));
                        }
                        // A mounted police officer gets the same horse root, seating, animations
                        // and messages as a mounted NPC.
                        if (policeOriData.horse_ID >= 0)
                        {
                            //骑马NPC
                            AnimalOriData horseOriData = AnimalLoader.GetAnimalOriData(policeOriData.horse_ID);
                            yield return
                                StartCoroutine(GenerateGameObject(ModelBonesType.Horse, horseOriData.animalType,
                                    string.Empty));

                            GameObject HorseObject = null;
                            config = CharacterGenerate.GetHorseConfig(horseOriData.animalType);
                            HorseObject = gameCtrl.m_pCharacterGenerate.GetHorseGO(config);
                            GameObject parent = new GameObject();
                            parent.name = "Horse";
                            HorseObject.transform.parent = parent.transform;
                            HorseObject.transform.localPosition = Vector3.zero;
                            HorseObject.transform.localRotation = Quaternion.identity;
                            Player horsePlayer = AddAnimalComponent(parent, HorseObject, horseOriData, ScenePosType.Null);
                            horsePlayer.headBoxCollider.isTrigger = false;
                            horsePlayer.bodyBoxCollider.isTrigger = false;
                            gameCtrl.m_pEnemyFactory.RegisterPlayerBase(horsePlayer.m_player);

                            enemyPlayer = gameObjectRef.GetComponent<Player>();
                            //复位坐标
                            parent.transform.position = enemyPlayer.GetPosition();
                            parent.transform.rotation = enemyPlayer.GetRotation();
                            //NPC切换到待机状态
                            enemyPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            //马切换到待机状态
                            horsePlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            //取消NPC寻路组件
                            if (enemyPlayer.navMeshAgent != null)
                            {
                                enemyPlayer.navMeshAgent.enabled = false;
                            }
                            ////处理NPC骑马idle动画
                            enemyPlayer.transform.parent = horsePlayer.HumanHangParent;
                            enemyPlayer.transform.localPosition = Vector3.zero;
                            enemyPlayer.transform.localRotation = Quaternion.identity;
                            enemyPlayer.animationCtrl.StopAnimationLayer1();
                            enemyPlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.horseRideIdle01, true);
                            horsePlayer.animationCtrl.StopAnimationLayer1();
                            horsePlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.horseRideIdle01_horse, true);
                            //给手挂上枪
                            enemyPlayer.MountGunToFoot();

                            //暂停寻路组件
                            horsePlayer.navMeshAgent.enabled = false;
                            horsePlayer.SetPosition(enemyPlayer.GetPosition());
                            //启用寻路组件
                            horsePlayer.navMeshAgent.enabled = true;
                            horsePlayer.SetRotation(enemyPlayer.GetRotation().eulerAngles.y);

                            enemyPlayer.m_player.SetMyHorseOrRider(horsePlayer);
                            horsePlayer.m_player.SetMyHorseOrRider(enemyPlayer);

                            //给马发送消息，被骑乘
                            MessageDispatcher.Instance.DispatchMsg(-1, horsePlayer.m_player.ID(),
                                FSMMessageType.BeingRide);

                            //给NPC发送消息，骑马攻击
                            MessageDispatcher.Instance.DispatchMsg(-1, enemyPlayer.m_player.ID(),
                                FSMMessageType.RideAttack);


                        }
                        else
                        {
                            // Police without a horse get a shadow through the shared ShadowObject
                            // prefab.
                            enemyPlayer = gameObjectRef.GetComponent<Player>();
                            // 生成影子对象
                            if (ShadowObject == null)
                            {
                                ShadowObject = Resources.Load("Prefabs/Shadow");
                            }
                            enemyPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                            enemyPlayer.Shadow.SetActiveRecursively(true);
                            enemyPlayer.Shadow.transform.parent = enemyPlayer.gameObject.transform;
                            enemyPlayer.Shadow.transform.localPosition = ShadowOffset;
                        }
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Builds the model for a type and waits until the build is done. It hands nothing back, so
    /// callers fetch the result afterwards with GetCommonCharacter or GetHorseGO.
    /// </summary>
    IEnumerator GenerateGameObject(ModelBonesType modelBonesType, AnimalType animalType, string config = "")
    {
        // Every listed type except Horse runs GenerateCommonCharacter with the given config. A
        // type that is not listed ends the coroutine at once without building anything.
        switch (modelBonesType)
        {
            // Cowboy is buildable here, though none of the spawners above pass it.
            case ModelBonesType.Cowboy:

                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));

                break;
            case ModelBonesType.NPC:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.Zombies:

                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.Ogre:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.OgreBoss:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            // Horse ignores config entirely, which is why callers pass string.Empty for it and
            // look up the horse config separately.
            case ModelBonesType.Horse:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateHorse());
                break;
            case ModelBonesType.Cheetah:
            case ModelBonesType.Bear:
            case ModelBonesType.Wolf:
            case ModelBonesType.Deer:
            case ModelBonesType.Fox:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.Lady:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
        }
    }
}
