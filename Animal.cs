/*
 * Runs an animal agent on a StateMachine<Animal> and supplies the distance tests and destination
 * picks that its states call. The constructor builds and enters the machine, MyUpdate advances it
 * each tick, and HandleMessage passes telegrams to it. The helpers measure flat distance, with y
 * removed, to the controlled player held by GameCtrl. They also pick random nav-mesh points for
 * wandering or fleeing, and set chase tuning from how many enemies of the same model type remain.
 * bestRange, maxDistance and bestUpdateTime are written by GetBestAnimalRange, and hasAttackPlayer
 * is read by ShouldGiveUpAttack.
 */
using System;
using UnityEngine;

public class Animal : PlayerBase
{
    #region Members
    /// <summary>
    /// Every update, message and revert of this animal goes through this machine, which the
    /// constructor creates.
    /// </summary>
    private StateMachine<Animal> m_pStateMachine;

    public AnimalStates.DieStates m_sCurrentDieStates;
    public AnimalStates.BeHitStates m_sCurBeHitStates;
    public AnimalStates.EscapeStates m_sCurEscapeStates;
    public AnimalStates.AttackStates m_sCurAttackStates;
    public AnimalStates.WalkRandomStates m_sCurWalkRandomStates;

    public AnimationType dieAnimation;
    public AnimationType beHitAnimation;
    public DropGoodsType animalDropType;
    public Vector3 destination;

    /// <summary>
    /// Written only by GetBestAnimalRange: bestRange runs from 0 to 2, maxDistance from 1 to 3 and
    /// bestUpdateTime from 0.3 to 1.
    /// </summary>
    public float bestRange;
    public float maxDistance;
    public float bestUpdateTime;
    /// <summary>
    /// ShouldGiveUpAttack can return true only while this is set.
    /// </summary>
    public bool hasAttackPlayer;

    #endregion

    #region Methods

    public Animal(PlayerBaseType type, Player player, State<Animal> initState):base(type, player)
    {
        // Current and previous state both start as initState, so an early RecoverPreviousState
        // leaves the animal in initState. The first state's Enter runs last, after the global
        // state is set.
        m_pStateMachine = new StateMachine<Animal>(this);
        m_pStateMachine.SetCurrentState(initState);
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(AnimalStates.GlobalPlayerState.Instance);
        m_pStateMachine.GetCurrentState().Enter(this);
    }
    public override void MyUpdate()
    {
        if (m_pStateMachine != null)
        {
            m_pStateMachine.Update();
        }
    }

    public override bool HandleMessage(Telegram msg)
    {
        return m_pStateMachine.HandleMessage(msg);
    }

    public StateMachine<Animal> GetFSM()
    {
        return m_pStateMachine;
    }

    public bool IsInAttackRange(Vector3 playerPos, float offset = 0f)
    {
        // Uses this animal's own position as the origin.
        return IsInAttackRange(m_dPlayer.GetPosition(), playerPos, offset);
    }

    public bool IsInAttackRange(Vector3 myPos, Vector3 playerPos, float offset)
    {
        // Height is dropped and squares are compared, so no square root is taken. Example:
        // attack_range 2 plus offset 0.5 gives 6.25, and a player at flat offset (1.5, 2) has
        // squared distance 6.25, which counts as in range because the test is inclusive.
        playerPos.y = 0; myPos.y = 0;
        float attackRange = offset + AnimalLoader.GetAnimalOriData(m_dPlayerBaseData.m_dAIdata.ID).attack_range;
        return attackRange * attackRange >= (playerPos - myPos).sqrMagnitude;
    }

    public void GetBestAnimalRange()
    {
        // Fewer remaining enemies of this model type give tighter values. With 2 left the result
        // is bestRange 1, maxDistance 1.5 and bestUpdateTime 0.5. Five or more, or any count not
        // listed, takes the default of 2, 3 and 1.
        var aiAgentNum = GameCtrl.GetInstance().m_MissionEntity.GetEnemyLeft(m_dPlayerBaseData.m_dProperty.modelType);

        // Every switch branch, the default included, overwrites all three values, so these presets
        // never reach the caller.
        bestRange = 2f;
        maxDistance = 3f;
        bestUpdateTime = 0.8f;

        switch (aiAgentNum)
        {
            case 0:
            case 1:
                bestRange = 0f;
                maxDistance = 1f;
                bestUpdateTime = 0.3f;
                break;

            case 2:
                bestRange = 1f;
                maxDistance = 1.5f;
                bestUpdateTime = 0.5f;
                break;

            case 3:
                bestRange = 1.5f;
                maxDistance = 2f;
                bestUpdateTime = 0.6f;
                break;

            case 4:
                bestRange = 1.7f;
                maxDistance = 2.5f;
                bestUpdateTime = 0.8f;
                break;

            default:
                bestRange = 2f;
                maxDistance = 3f;
                bestUpdateTime = 1f;
                break;
        }
    }

    public Vector3 RangeWalkRomdonPoint()
    {
        Vector3 myPos = m_dPlayer.GetPosition();
        // Types not listed below, such as Zombies and OgreBoss, keep this 2 to 4 roll. Horse
        // re-rolls between 3 and 4.5.
        float radius = UnityEngine.Random.Range(2f, 4f);
        Vector3 destPos = myPos;
        var modelType = m_dPlayerBaseData.m_dProperty.modelType;
        switch (modelType)
        {
            case ModelBonesType.Cheetah:
            case ModelBonesType.Bear:
            case ModelBonesType.Wolf:
            case ModelBonesType.Deer:
            case ModelBonesType.Fox:
                radius = UnityEngine.Random.Range(2f, 4f);
                break;
            case ModelBonesType.Horse:
                radius = UnityEngine.Random.Range(3f, 4.5f);
                break;
            case ModelBonesType.Zombies:
                break;
            case ModelBonesType.OgreBoss:
                break;
            default:
                break;
        }
        Vector3 myForward = m_dPlayer.Heading();
        // The first candidate lies within 45 degrees either side of the current heading.
        float randomAngle = UnityEngine.Random.Range(-45f, 45f);
        Vector3 newVector = MathfVec.TurnVec3WithAngle(myForward, randomAngle, RotatePlane.Y);
        destPos = myPos + newVector.normalized * radius;

        if (!MathfVec.SampleNavMesh(destPos, GameCtrl.NavMeshAllMask, ref destPos, 1f))
        {
            // Fallback search: one rotation sense is chosen at random for all eight retries.
            var sign = UnityEngine.Random.Range(0f, 1.0f) > 0.5f ? 1f : -1f;
            for (var i = 0; i < 8; ++i)
            {
                // i = 0 retries the plain heading, then each step adds 45 degrees, so the eight
                // tries cover the whole circle at the same radius.
                newVector = MathfVec.TurnVec3WithAngle(myForward, sign * i * 45f, RotatePlane.Y);
                destPos = myPos + newVector.normalized * radius;
                if (MathfVec.SampleNavMesh(destPos, GameCtrl.NavMeshAllMask, ref destPos, 1f))
                {
                    break;
                }
                else
                {
                    // Reset after each miss, so if all eight tries fail the animal's current
                    // position is returned.
                    destPos = myPos;
                }
            }
        }
        return destPos;
    }

    public bool ShouldEscape()
    {
        Vector3 myPos = m_dPlayer.GetPosition();
        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        myPos.y = 0; playerPos.y = 0;

        // Thresholds are squared, 169 for 13 m and 324 for 18 m. Within 13 m the answer is always
        // true and from 18 m it is always false.
        float unsafeDisS = 13f * 13f, safeDisS = 18f * 18f;
        float dis = (myPos - playerPos).sqrMagnitude;
        if (dis <= unsafeDisS)
            return true;

        if (dis >= safeDisS)
            return false;

        // In the band between, each call is a fresh roll that returns true about 60% of the time.
        // At 15 m the squared distance is 225, which lies inside the band.
        if (UnityEngine.Random.Range(0f, 1.0f) > 0.6)
            return false;

        return true;
    }

    public bool IsSafe()
    {
        Vector3 myPos = m_dPlayer.GetPosition();
        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        myPos.y = 0; playerPos.y = 0;

        // Squared thresholds: 64 (8 m) for Cheetah, Bear and any unlisted type, and 36 (6 m) for
        // Deer, Wolf and Fox. For example, a deer 7 m away gives 49 >= 36 and is safe.
        float safeDisS = 64f;                                               // 8m
        switch (m_dPlayerBaseData.m_dProperty.modelType)
        {
            case ModelBonesType.Cheetah:
                safeDisS = 64f;                                             // 8m
                break;
            case ModelBonesType.Bear:
                safeDisS = 64f;                                             // 8m
                break;
            case ModelBonesType.Deer:
                safeDisS = 36f;                                             // 6m
                break;
            case ModelBonesType.Wolf:
                safeDisS = 36f;                                             // 6m
                break;
            case ModelBonesType.Fox:
                safeDisS = 36f;                                             // 6m
                break;
            default:
                break;
        }

        float dis = (myPos - playerPos).sqrMagnitude;

        if (dis < safeDisS)
            return false;
        else
            return true;
    }

    public bool ShouldGiveUpAttack()
    {
        Vector3 myPos = m_dPlayer.GetPosition();
        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        myPos.y = 0; playerPos.y = 0;

        // The distance is re-rolled on every call, so the cutoff drifts inside the range. Unlisted
        // types use a fixed 25.
        float runAwayDis = 25f;
        switch (m_dPlayerBaseData.m_dProperty.modelType)
        {
            case ModelBonesType.Cheetah:
                runAwayDis = UnityEngine.Random.Range(23f, 27f);            // 23-27
                break;
            case ModelBonesType.Bear:
                runAwayDis = UnityEngine.Random.Range(23f, 27f);            // 23-27
                break;
            case ModelBonesType.Deer:
                runAwayDis = UnityEngine.Random.Range(14f, 17f);            // 14-17
                break;
            case ModelBonesType.Wolf:
                runAwayDis = UnityEngine.Random.Range(14f, 17f);            // 14-17
                break;
            case ModelBonesType.Fox:
                runAwayDis = UnityEngine.Random.Range(14f, 17f);            // 14-17
                break;
            default:
                break;
        }
        float dis = (myPos - playerPos).sqrMagnitude;
        // Example: a wolf that has attacked, with a roll of 15, gives up once the squared distance
        // reaches 225, which is 15 m.
        if (hasAttackPlayer && dis >= runAwayDis * runAwayDis)
        {
            return true;
        }
        return false;
    }

    public Vector3 GetEscapePos()
    {
        Vector3 myPos = m_dPlayer.GetPosition();
        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        // Flees directly away from the player, turned by up to 45 degrees and carried 5 to 10
        // units.
        float randomAngle = UnityEngine.Random.Range(-45f, 45.0f);
        float randomLength = UnityEngine.Random.Range(5f, 10f); 
        // Flattened so the flee vector stays horizontal. If both positions share x and z, the
        // vector is zero and every candidate collapses onto the animal's own position.
        Vector3 newDirc = myPos - playerPos; newDirc.y = 0;
        Vector3 newVector = MathfVec.TurnVec3WithAngle(newDirc, randomAngle, RotatePlane.Y);
        Vector3 destPos = myPos + newVector.normalized * randomLength;
 
        // Same eight-direction fallback as RangeWalkRomdonPoint, but it passes 2f to the sampler
        // in place of 1f.
        if (!MathfVec.SampleNavMesh(destPos, GameCtrl.NavMeshAllMask, ref destPos, 2f))
        {
            var sign = UnityEngine.Random.Range(0f, 1.0f) > 0.5f ? 1f : -1f;
            for (var i = 0; i < 8; ++i)
            {
                newVector = MathfVec.TurnVec3WithAngle(newDirc, sign * i * 45f, RotatePlane.Y);
                destPos = myPos + newVector.normalized * randomLength;
                if (MathfVec.SampleNavMesh(destPos, GameCtrl.NavMeshAllMask, ref destPos, 2f))
                {
                    break;
                }
                else
                {
                    destPos = myPos;
                }
            }
        }

        return destPos; 
    }

    public override void RecoverPreviousState()
    {
        // The previous state is the one the machine recorded, which is initState until the first
        // state change.
        m_pStateMachine.RevertToPreviousState();
    }

    #endregion
}
