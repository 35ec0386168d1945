/*
 * Drives an Animal enemy's behaviour as singleton states for a generic State<Animal> machine.
 * GlobalPlayerState turns message types into ChangeState calls, and each other state steps a small
 * sub-state enum stored on the Animal every time Execute runs. States ask for a transition by
 * dispatching a message from and to the animal's own ID instead of changing state directly, so
 * GlobalPlayerState.OnMessage is the one place that links message types to states. Per-animal
 * progress lives on Animal fields such as m_sCurWalkRandomStates and the time regulators, which
 * lets one state object serve many animals; Attack's playerPos is the only value kept on a state
 * object.
 */
using System;
using UnityEngine;

namespace AnimalStates
{
    /// <summary>
    /// Global state whose only work is message routing; its Enter, Execute and Exit are empty.
    /// </summary>
    public class GlobalPlayerState : State<Animal>
    {

        //一个静态实例来实现单件模式
        private static GlobalPlayerState instance;

        //私有构造函数
        private GlobalPlayerState() { }

        public static GlobalPlayerState Instance
        {
            get
            {
                // Created on first access, and the private constructor stops any other instance
                // from being made; every state below repeats this pattern.
                if (instance == null)
                {
                    instance = new GlobalPlayerState();
                }
                return instance;
            }
        }

        public override void Enter(Animal player)
        {
        }

        public override void Execute(Animal player)
        {
        }

        public override void Exit(Animal player)
        {
        }

        //处理消息
        public override bool OnMessage(Animal player, Telegram telegram)
        {
            // Each handled type switches the animal's machine to the matching singleton and
            // returns true; for example, a ToBeHitState message sent from WalkRandom's hit
            // handling moves the animal into BeHit. Types not listed fall through to return false.
            switch (telegram.msg)
            {
                case FSMMessageType.InitState:
                    player.GetFSM().ChangeState(Init.Instance);
                    return true;
                case FSMMessageType.WalkRondom:
                    player.GetFSM().ChangeState(WalkRandom.Instance);
                    return true;
                case FSMMessageType.ToBeHitState:
                    player.GetFSM().ChangeState(BeHit.Instance);
                    return true;
                case FSMMessageType.Die:
                    player.GetFSM().ChangeState(Die.Instance);
                    return true;

                case FSMMessageType.ModelGenerate:
                    player.GetFSM().ChangeState(ModelGenerate.Instance);
                    return true;
                case FSMMessageType.EnemyAttack:
                    player.GetFSM().ChangeState(Attack.Instance);
                    return true;
                case FSMMessageType.Escape:
                    player.GetFSM().ChangeState(AnimalStates.Escape.Instance);
                    break;
            }
            return false;

        }
    }


    /*****************出生*****************/ 
    class Init : State<Animal>
    {
        //一个静态实例来实现单件模式
        private static Init instance;

        //私有构造函数
        private Init() { }

        public static Init Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Init();
                }
                return instance;
            }
        }

        public override void Enter(Animal player)
        {
        }

        public override void Execute(Animal player)
        {
        }

        public override void Exit(Animal player)
        {
        }

        /// <summary>
        /// Init has no behaviour of its own, so the animal stays here until a routed message such
        /// as WalkRondom or ModelGenerate changes its state.
        /// </summary>
        public override bool OnMessage(Animal player, Telegram telegram)
        {
            return false;
        }
    }

    /***************idle状态*****************/
    class Idle : State<Animal>
    {
        //一个静态实例来实现单件模式
        private static Idle instance;

        //私有构造函数
        private Idle() { }

        public static Idle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Idle();
                }
                return instance;
            }
        }

        public override void Enter(Animal player)
        {
            // The sub-machine is created on first entry and kept in the player's base data, so
            // later entries reuse it; the PlayerBase-typed machine is built with the Animal as its
            // owner.
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }
            // SetCurrentState is followed by an explicit Enter call, so CommonIdle's entry logic
            // runs on every entry to Idle and not only on the first.
            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonIdle.Instance);
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
        }

        public override void Execute(Animal player)
        {
            // Each tick is forwarded to the sub-machine, which runs CommonIdle or whatever
            // sub-state it has since moved to.
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(Animal player)
        {
            // Exit goes to the sub-machine's current state, which may no longer be CommonIdle.
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(Animal player, Telegram telegram)
        {
            // Messages are handled entirely by the sub-state, and its result tells the caller
            // whether the message was consumed.
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }
    }



    /**********************Walk状态*********************/
    class WalkRandom : State<Animal>
    {
        //一个静态实例来实现单件模式
        private static WalkRandom instance;

        //私有构造函数
        private WalkRandom() { }

        public static WalkRandom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WalkRandom();
                }
                return instance;
            }
        }

        public override void Enter(Animal player)
        {
            // Restarting at Init makes every entry begin with a stop and a short random pause.
            player.m_sCurWalkRandomStates = WalkRandomStates.Init;
        }

        public override void Execute(Animal player)
        {
            // This safety check runs before the sub-state switch on every call: when the animal is
            // not safe it asks for Attack if canAttack is set, otherwise for Escape, and the
            // switch below still runs in the same call.
            if (!player.IsSafe())
            {
                if (player.m_dPlayerBaseData.m_dAIdata.canAttack)
                {
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                }
                else
                {
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.Escape);
                }
            }


            switch (player.m_sCurWalkRandomStates)
            {
                // Stops the animal and waits a random 0.5 to 1 second before choosing what to do
                // next.
                case WalkRandomStates.Init:
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(0.5f, 1f));
                    player.m_sCurWalkRandomStates = WalkRandomStates.Idle;
                    break;
                
                case WalkRandomStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                                // Random.Range on floats can return either end; draws above 0.35
                                // (about 65%) play an extra idle animation and the rest start a
                                // walk, so a draw of 0.5 plays the animation and a draw of 0.2
                                // walks.
                                float number = UnityEngine.Random.Range(0.0f, 1.0f);
                                if (number > 0.35f)
                                {
                                    // PlayIdleAdd's return value becomes the wait, so the state
                                    // leaves PlayingIdle2Ani when that period ends.
                                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayIdleAdd());
                                    player.m_sCurWalkRandomStates = WalkRandomStates.PlayingIdle2Ani;
                                }
                                else
                                {
                                    // Walks at MaxWalkSpeed through the nav-mesh agent to a point
                                    // given by RangeWalkRomdonPoint.
                                    Vector3 dest = player.RangeWalkRomdonPoint();

                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination( dest );

                                    player.m_sCurWalkRandomStates = WalkRandomStates.Walk;
                                }
                        }
                    }
                    break;
                case WalkRandomStates.PlayingIdle2Ani:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // After the extra animation, PlayIdle is called and the cycle restarts
                            // at Init.
                            player.m_sCurWalkRandomStates = WalkRandomStates.Init;
                            player.m_dPlayer.PlayIdle();
                        }
                    }
                    break;
                case WalkRandomStates.Walk:
                    {
                        // Arrival is checked on the XZ plane; on arrival the cycle goes back to
                        // Init, which stops movement.
                        if(player.m_dPlayer.IsArriveXZ())
                            player.m_sCurWalkRandomStates = WalkRandomStates.Init;
                    }
                    break;

            }
        }

        public override void Exit(Animal player)
        {
            // Stops movement so a walk started here does not carry on into the next state.
            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
        }

        public override bool OnMessage(Animal player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:

                    // A hit staggers the animal 30% of the time; otherwise it fights back when
                    // canAttack is set and flees when it is not. The message counts as handled
                    // whichever branch runs.
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f)
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.ToBeHitState);
                    }
                    else if (player.m_dPlayerBaseData.m_dAIdata.canAttack)
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                    }
                    else
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.Escape);
                    }
                    return true;
            }
            return false;
        }
    }

    /**********************BehitState状态*********************/ 
    class BeHit : State<Animal>
    {
        //一个静态实例来实现单件模式
        private static BeHit instance;

        //私有构造函数
        private BeHit() { }

        public static BeHit Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeHit();
                }
                return instance;
            }
        }

        public override void Enter(Animal player)
        {


            // NULL marks a fresh entry, so the first Execute starts the hit reaction.
            player.m_sCurBeHitStates = BeHitStates.NULL;
            
        }

        public override void Execute(Animal player)
        {
            switch (player.m_sCurBeHitStates)
            {
                case BeHitStates.NULL:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);

                        player.beHitAnimation = AnimationType.beHit;
                        
                        // The wait is 90% of the beHit clip's length: a 2-second clip gives 1.8
                        // seconds, so the state moves on before the clip ends.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.9f * player.m_dPlayer.animationCtrl.GetAnimationTime(player.beHitAnimation));
                        player.m_dPlayer.animationCtrl.PlayAnimation(1f, player.beHitAnimation, true);

                        player.m_sCurBeHitStates = BeHitStates.PlayingBeHitAni;
                        player.AudioBeHit();
                        
                    }
                    break;
                case BeHitStates.PlayingBeHitAni:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // Switches to the attack-idle pose and re-arms the regulator with -1
                            // for the final wait.
                            player.m_sCurBeHitStates = BeHitStates.AfterAniWaiting;
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(-1);
                            player.m_dPlayer.PlayAttackIdle();
                        }
                    }
                    break;
                case BeHitStates.AfterAniWaiting:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // When that wait ends the regulator is disabled and the follow-up is
                            // chosen on the next call.
                            player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator( );

                            player.m_sCurBeHitStates = BeHitStates.FinishBeHit;
                        }
                    }
                    break;
                case BeHitStates.FinishBeHit:
                    {
                        // Picks the follow-up in priority order: attack when canAttack, escape
                        // when ShouldEscape, otherwise random walking. This dispatch repeats on
                        // every Execute while the sub-state stays FinishBeHit.
                        if (player.m_dPlayerBaseData.m_dAIdata.canAttack)
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                        }
                        else if (player.ShouldEscape())
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.Escape);
                        }
                        else
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.WalkRondom);
                        }
                    }
                    break;
            }
        }

        public override void Exit(Animal player)
        {

        }

        public override bool OnMessage(Animal player, Telegram telegram)
        {
             
            // Returns false, so messages such as BeHit are not handled while the hit reaction
            // plays.
            return false;
        }
    }

    /**********************Die状态*********************/
    class Die : State<Animal>
    {
        //一个静态实例来实现单件模式
        private static Die instance;

        //私有构造函数
        private Die() { }

        public static Die Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Die();
                }
                return instance;
            }
        }

        public override void Enter(Animal player)
        {
            // Each entry restarts the death sequence at Init.
            player.m_sCurrentDieStates = DieStates.Init;
        }

        public override void Execute(Animal player)
        {
            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:
                    {
                        // Runs once per death: removes the enemy's minimap hint, stops movement
                        // and starts the die animation before the rest of the cleanup below.
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, player.m_dPlayer.Root, false);

                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        // PlayDieAnimation's return value is the animation whose length is read,
                        // so the wait follows the clip that actually plays; a 3-second clip gives
                        // 2.7 seconds.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.9f * player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayDieAnimation( )));

                        // Both the body and head colliders are turned off for the rest of the
                        // death sequence.
                        player.m_dPlayer.bodyBoxCollider.enabled = false;
                        player.m_dPlayer.headBoxCollider.enabled = false;

                        player.m_sCurrentDieStates = DieStates.PlayingDieAnimation;

                        if ( null != player.m_dPlayer.Shadow )
                        {
                            GameObject.Destroy( player.m_dPlayer.Shadow );
                            // Cleared after Destroy so the null check above finds nothing on any
                            // later pass.
                            player.m_dPlayer.Shadow = null;
                        }
                        player.AudioDie();
                        player.ReportDeath();
                    }
                    break;
                case DieStates.PlayingDieAnimation:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // The sub-state moves to DestroyObject before the drop code, so the
                            // drop runs only once even though Execute keeps being called.
                            player.m_sCurrentDieStates = DieStates.DestroyObject;

                            // An item drops only when the enemy has one, the tutorial has been
                            // played, and GetDropGoods returns true after filling the ids and
                            // count passed by ref.
                            if (player.m_dPlayerBaseData.m_dAIdata.hasDropItem && GameDataSave.HasPlayedTutorial)
                            {
                                int goodsID = player.m_dPlayerBaseData.m_dAIdata.dropItemID;
                                int goodIDs = -1;
                                int goodNum = 0;

                                if ( MissionCtrl.GetInstance().GetDropGoods(goodsID, ref goodIDs, ref goodNum))
                                {
                                    // The drop prefab is spawned at the body's position, tagged
                                    // with the goods, count and this enemy's ID, and registered
                                    // with MissionCtrl.
                                    UnityEngine.Object obj = UnityEngine.Resources.Load(MyString.DropItemPrefab);
                                    GameObject goodObj = GameObject.Instantiate(obj) as GameObject;

                                    goodObj.transform.position = player.m_dPlayer.GetPosition();

                                    DropItemCtrl dropItemCtrl = goodObj.GetComponent<DropItemCtrl>();
                                    dropItemCtrl.GoodIDs = goodIDs;
                                    dropItemCtrl.GoodNum = goodNum;
                                    dropItemCtrl.ID = player.ID();

                                    MissionCtrl.GetInstance().AddDropItems(goodObj);
                                }
                            }
                            

                            
                            
                        }
                    }
                    break;
                case DieStates.DestroyObject:
                    {
                        // Cleanup runs once: the blood bar is removed, the kill is counted for
                        // achievements by model type, and the body is handed to the enemy GC.
                        UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.m_dPlayer.Neck);

                        AchievementLoader.GetAchievementRealtimeData().CalculateKillEnemy(player.m_dPlayerBaseData.m_dProperty.modelType);                        
                        GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
                        // Finished does nothing, so the animal stays here until something else
                        // changes its state.
                        player.m_sCurrentDieStates = DieStates.Finished;   
                    }
                    break;
                case DieStates.Finished:
                    break;
            }
        }

        public override void Exit(Animal player)
        {
        }

        public override bool OnMessage(Animal player, Telegram telegram)
        {
            return false;
        }
    }


    class Escape : State<Animal>
    {
        //一个静态实例来实现单件模式
        private static Escape instance;

        //私有构造函数
        private Escape() { }

        public static Escape Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Escape();
                }
                return instance;
            }
        }

        public override void Enter(Animal player)
        {
            // Each entry picks a fresh escape point on the first Execute.
            player.m_sCurEscapeStates = EscapeStates.Init;
           
        }

        public override void Execute(Animal player)
        {
            switch ( player.m_sCurEscapeStates)
            {
                case EscapeStates.Init:
                    {
                        // Runs to GetEscapePos at MaxRunSpeed through the nav-mesh agent.
                        Vector3 randomPos = player.GetEscapePos();
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                        player.m_dPlayer.SetNavMesDestination(randomPos);
                        player.m_sCurEscapeStates = EscapeStates.Escaping;

                    }
                    break;
                case EscapeStates.Escaping:
                    {
                        // On arrival in XZ the animal stops and moves to Finish.
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);

                            player.m_sCurEscapeStates = EscapeStates.Finish;
                        }
                    }
                    break;
                case EscapeStates.Finish:
                    {
                        // Requests random walking; this repeats on every Execute until the state
                        // changes.
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),FSMMessageType.WalkRondom);
                    }
                    break;
            }
        }

        public override void Exit(Animal player)
        {

        }

        public override bool OnMessage(Animal player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:

                    // While fleeing only 30% of hits stagger the animal; the rest are absorbed and
                    // the escape goes on, and both outcomes count as handled.
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f)
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),FSMMessageType.ToBeHitState);
                    }
                    return true;
            }
            return false;
        }
    }

    class ModelGenerate : State<Animal>
    {
        //一个静态实例来实现单件模式
        private static ModelGenerate instance;

        //私有构造函数
        private ModelGenerate() { }

        public static ModelGenerate Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ModelGenerate();
                }
                return instance;
            }
        }

        public override void Enter(Animal player)
        {
            // Pass-through state: entering it at once requests WalkRandom, and it does nothing per
            // tick.
            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),FSMMessageType.WalkRondom);
        }

        public override void Execute(Animal player)
        {

        }

        public override void Exit(Animal player)
        {

        }

        public override bool OnMessage(Animal player, Telegram telegram)
        {
            return false;
        }
    }


    class Attack : State<Animal>
    {
        //一个静态实例来实现单件模式
        private static Attack instance;

        //私有构造函数
        private Attack() { }

        public static Attack Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Attack();
                }
                return instance;
            }
        }
        /// <summary>
        /// Kept on the singleton and so shared by every animal in Attack; each sub-state that reads
        /// it first assigns it from the controlled player's position in the same Execute.
        /// </summary>
        private Vector3 playerPos = Vector3.zero;

        public override void Enter(Animal player)
        {
            player.m_sCurAttackStates = AttackStates.Init;
            // Regulator2 is a separate timer, armed here with 1, that paces the give-up check
            // during the chase; the main regulator paces re-pathing and strike timing.
            player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1);
        }

        public override void Execute(Animal player)
        {
            switch (player.m_sCurAttackStates)
            {
                case AttackStates.Init:
                    {
                        playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();

                        player.destination = playerPos;
                        // Runs before bestRange and bestUpdateTime are read below.
                        player.GetBestAnimalRange();
                        int temp = GameCtrl.GetInstance().m_MissionEntity.GetEnemyLeft(player.m_dPlayerBaseData.m_dProperty.modelType);

                        // Aims at a nav-mesh point sampled within bestRange of the player, and
                        // falls back to the player's own position if sampling fails.
                        if(!MathfVec.SampleRangeNavMesh(playerPos,player.bestRange,ref player.destination, GameCtrl.NavMeshAllMask))
                        {
                            player.destination = playerPos;
                        }

                        // The animal only starts running when it is not already in range; in both
                        // cases the re-path timer gets bestUpdateTime and the chase sub-state
                        // begins.
                        if (!player.IsInAttackRange(playerPos, -0.3f))
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                            player.m_dPlayer.SetNavMesDestination(player.destination);
                        }
                        else
                        {
                        }
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.bestUpdateTime);
                        player.m_sCurAttackStates = AttackStates.RunToAttackRange;

                        player.AudioAttack();
                    }
                    break;
                case AttackStates.RunToAttackRange:
                    {
                        // Each call refreshes the player's position, then checks in order: in
                        // range, give-up timer, re-path timer, arrival.
                        playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();

                        // Close enough: stop, take the attack-idle pose and strike after 0.1
                        // seconds in ReadyToAttack; the return skips the other checks.
                        if (player.IsInAttackRange(playerPos, -0.3f))
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            player.m_sCurAttackStates = AttackStates.ReadyToAttack;
                      player.m_dPlayer.PlayAttackIdle();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.1f);
                            return;
                        }


                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            // The give-up check re-arms its timer each time it fires, and when
                            // ShouldGiveUpAttack is true the animal goes back to random walking.
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                            if (player.ShouldGiveUpAttack())
                            {
                                MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.WalkRondom);
                                return;
                            }
                        }

                        if ( player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator.ReEnableRegulator();

                            Vector3 currentPos = player.m_dPlayer.GetPosition();

                            // Compares squared distances to avoid a square root: with maxDistance
                            // 5, a player 6 units away gives 36 > 25 and the attack restarts at
                            // Init to pick a new destination.
                            if ((playerPos - currentPos).sqrMagnitude > player.maxDistance * player.maxDistance)
                            {
                                player.m_sCurAttackStates = AttackStates.Init;
                                return;
                            }
                        }

                        // Reaching the sampled point without being in range makes the animal run
                        // straight at the player's current position.
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                            player.m_dPlayer.SetNavMesDestination(playerPos);
                            return;
                        }
                    }
                    break;
                case AttackStates.ReadyToAttack:
                    {
                        // Turns toward the player on every call while the strike timer runs.
                        player.m_dPlayer.RotateToDir(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() - player.m_dPlayer.GetPosition());
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // The strike calls IsInAttackRange without the -0.3 argument used
                            // while approaching; out of range, the attack restarts at Init.
                            if (player.IsInAttackRange(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition()))
                            {
                                player.hasAttackPlayer = true;
                                player.m_dPlayer.PlayAttackAnimation();
                                // The timer now waits until the hit moment of the attack
                                // animation.
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetAttackReachHitTime1());
                                player.m_sCurAttackStates = AttackStates.BeforeHit1;
                            }
                            else
                            {
                                player.m_sCurAttackStates = AttackStates.Init;
                            }
                        }
                    }
                    break;
                case AttackStates.BeforeHit1:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // Damage is applied at the hit moment only if GameCtrl allows hitting
                            // and the player is still in range.
                            if ( GameCtrl.GetInstance().GetCanHitPlayer() && player.IsInAttackRange(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition()) )
                            {
                                GameCtrl.GetInstance().m_pCtrlPlayer.SubPlayerBlood(player.GetAttackBlood(), player.m_dPlayer.GetPosition());
                            }

                            // The rest of the clip becomes the next wait: a 1.2-second attack
                            // animation with its hit at 0.4 leaves 0.8 seconds in AfterHit.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetAttackAniTime() - player.m_dPlayer.GetAttackReachHitTime1());
                            player.m_sCurAttackStates = AttackStates.AfterHit;
                        }
                    }
                    break;
                case AttackStates.AfterHit:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // Still in range (checked with -0.1): wait a random time within 0.1
                            // second of GetAttackWaitTime, so 0.9 to 1.1 for a wait of 1, then
                            // strike again; otherwise re-approach from Init.
                            if (player.IsInAttackRange(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), -0.1f))
                            {
                                player.m_sCurAttackStates = AttackStates.ReadyToAttack;
                          player.m_dPlayer.PlayAttackIdle();
                                float delayTime = player.GetAttackWaitTime();
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(delayTime - 0.1f, delayTime + 0.1f));
                            }
                            else
                            {
                                player.m_sCurAttackStates = AttackStates.Init;
                            }
                        }
                    }
                    break;
            }
        }

        public override void Exit(Animal player)
        {
            // Clears the flag set when a strike starts, so it does not carry over into other
            // states.
            player.hasAttackPlayer = false;
        }

        public override bool OnMessage(Animal player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:

                    // During an attack only 20% of hits stagger the animal; the rest are ignored
                    // but still reported as handled.
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.2f)
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.ToBeHitState);
                    }
                    return true;
            }
            return false;
        }
    }


}
