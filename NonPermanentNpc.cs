/*
 * Controls a temporary townsfolk NPC through a StateMachine<NonPermanentNpc> and chooses its
 * activity and its reactions to the player. ChangeNonPermanentState hands the NPC's current area
 * back to NonPermanentNpcAreaCtrl and takes a new one. It can place the NPC at that area's spawn
 * transform, and it tells the machine which activity to enter by sending a message to itself. The
 * player's weapon sets a shock radius, and IsDangerousRange and IsSafeRange use it to form two
 * thresholds. BeScared chooses between shock and escape, and GetEscapePos finds a nav-mesh point
 * away from the player.
 */
using System;
using UnityEngine;

public class NonPermanentNpc : PlayerBase
{
    #region Members
    private StateMachine<NonPermanentNpc> m_pStateMachine;
    public NonPermanentNpcStates.DieStates m_sCurDieStates;
    public NonPermanentNpcStates.CrowdOfOnlookStates m_sCurCrowdOfOnlookStates;
    public NonPermanentNpcStates.DisappearStates m_sCurDisappearStates;
    public NonPermanentNpcStates.WanderLineStates m_sCurWanderLineStates;
    public NonPermanentNpcStates.SittingStates m_sSittingState;
    public NonPermanentNpcStates.ShockStates m_sShockState;
    public NonPermanentNpcStates.EscapeStates m_sEscapeState;
    public NonPermanentNpcStates.TalkingStates m_sCurTalkingStates;
    /// <summary>
    /// The area this NPC currently occupies. It is released before a new one is taken, both here
    /// and in BeScared.
    /// </summary>
    public NonPermanentNpcPos nonPermanentNpcPos;
    public int curLineIndex;
    public bool isIncreasing;
    public GameObject TemGameObject;
    public AnimationType dieAnimation;
    #endregion

    #region Methods

    public NonPermanentNpc(PlayerBaseType type, Player player, State<NonPermanentNpc> initState)
        : base(type, player)
    {
        m_pStateMachine = new StateMachine<NonPermanentNpc>(this);
        m_pStateMachine.SetCurrentState(initState);
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(NonPermanentNpcStates.GlobalPlayerState.Instance);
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

    public StateMachine<NonPermanentNpc> GetFSM()
    {
        return m_pStateMachine;
    }

    public override void RecoverPreviousState()
    {
        m_pStateMachine.RevertToPreviousState();
    }

    public void ChangeNonPermanentState(bool setInitPos = false)
    {
        NonPermanentNpcPos lastPointType = nonPermanentNpcPos;
		if (nonPermanentNpcPos != null)
		{
			NonPermanentNpcAreaCtrl.GetInstance().SetAreaRelease(nonPermanentNpcPos);
		}
        
        // Until the tutorial has been played, only WanderLine areas are requested. Afterwards Null
        // is passed as the requested point type.
        if (!GameDataSave.HasPlayedTutorial)
        {
            nonPermanentNpcPos = NonPermanentNpcAreaCtrl.GetInstance().GetNpcLifeStyle(lastPointType, NonPermanentNpcPointType.WanderLine);
        }
        else
        {
            nonPermanentNpcPos = NonPermanentNpcAreaCtrl.GetInstance().GetNpcLifeStyle(lastPointType, NonPermanentNpcPointType.Null);
        }
        Transform burnTransform = null;
        if (setInitPos == true)
        {
            // nonPermanentNpcPos is dereferenced here and in the switch below without a check, so
            // GetNpcLifeStyle must return an area.
            burnTransform = nonPermanentNpcPos.GetBurnTransform();
            // Navigation is switched off around the teleport, so rotation and position are set
            // while it is disabled and it is re-enabled only after the move.
            m_dPlayer.SetNavMesEnable(false);
            m_dPlayer.SetRotation(burnTransform.rotation.eulerAngles.y);
            m_dPlayer.SetPosition(burnTransform.position);
            m_dPlayer.SetNavMesEnable(true);
        }
       
        // The NPC messages itself, so the machine's message handling picks the next state. A point
        // type not listed here sends no message.
        switch(nonPermanentNpcPos.pointType)
        {
            case NonPermanentNpcPointType.CrowdOfOnlook:
                MessageDispatcher.Instance.DispatchMsg(this.ID(),this.ID(),FSMMessageType.Npc_CrowdOfOnlook);
                break;
            case NonPermanentNpcPointType.Disapear:
                MessageDispatcher.Instance.DispatchMsg(this.ID(), this.ID(), FSMMessageType.Npc_Disapear);
                break;
            case NonPermanentNpcPointType.WanderLine:
                MessageDispatcher.Instance.DispatchMsg(this.ID(), this.ID(), FSMMessageType.Npc_WanderLine);
                break;
            case NonPermanentNpcPointType.Sitting:
                MessageDispatcher.Instance.DispatchMsg(this.ID(), this.ID(), FSMMessageType.Npc_Sitting);
                break;
        }
        
    }

    public float GetShockRadius()
    {
        bool isKnife = GameCtrl.GetInstance().m_pCtrlPlayer.ctrlPlayer.GetCurrentGunType() == GunType.Knife;

        var btype = m_dPlayerBaseData.m_dProperty.modelType;
        // Unlisted model types get 15 whatever the weapon. Cowboy and NPC use 15 with a knife and
        // 20 otherwise, and Lady uses 18 or 25.
        float radius = 15;
        switch(btype)
        {
            case ModelBonesType.Cowboy:
            case ModelBonesType.NPC:
                if(isKnife)
                {
                    radius = 15;
                }
                else
                {
                    radius = 20;
                }
                break;
            case ModelBonesType.Lady:
                if (isKnife)
                {
                    radius = 18;
                }
                else
                {
                    radius = 25;
                }
                break;
        }
        return radius;
    }

    public bool IsDangerousRange()
    {
        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        
        Vector3 myPos = m_dPlayer.GetPosition();
        myPos.y = 0; playerPos.y = 0;
        float dis = (myPos - playerPos).sqrMagnitude;
        // Inclusive at the shock radius. Because the radius follows the player's current weapon,
        // switching weapons moves the threshold.
        float unsafeDis = Mathf.Pow(GetShockRadius(), 2);
        return dis <= unsafeDis ? true : false;
    }

    public bool IsSafeRange()
    {
        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        Vector3 myPos = m_dPlayer.GetPosition();
        myPos.y = 0; playerPos.y = 0;
        float dis = (myPos - playerPos).sqrMagnitude;
        // The extra 1.5 leaves a band between danger and safety in which both tests return false.
        // Example: an NPC facing a gun is in danger within 20 m and safe only from 21.5 m.
        float safeDis = Mathf.Pow(GetShockRadius()+1.5f, 2);
        return dis >= safeDis ? true : false;
    }

    public bool GetEscapePos(ref Vector3 escapePos)
    {
        bool findAnyWay = false;
        Vector3 myPos = m_dPlayer.GetPosition();
        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        // Flees away from the player, turned up to 60 degrees and carried 20 to 30 units, farther
        // than the animal version.
        float randomAngle = UnityEngine.Random.Range(-60f, 60f);
        float randomLength = UnityEngine.Random.Range(20f, 30f);
        Vector3 newDirc = myPos - playerPos; newDirc.y = 0;
        Vector3 newVector = MathfVec.TurnVec3WithAngle(newDirc, randomAngle, RotatePlane.Y);
        escapePos = myPos + newVector.normalized * randomLength;

        // The retries pass 5f to the sampler, where the first attempt passes 2f.
        if (!MathfVec.SampleNavMesh(escapePos, GameCtrl.NavMeshAllMask, ref escapePos, 2f))
        {
            var sign = UnityEngine.Random.Range(0f, 1.0f) > 0.5f ? 1f : -1f;
            for (var i = 0; i < 8; ++i)
            {
                // i = 0 retries the straight-away direction, then 45-degree steps in one random
                // rotation sense cover eight directions.
                newVector = MathfVec.TurnVec3WithAngle(newDirc, sign * i * 45f, RotatePlane.Y);
                escapePos = myPos + newVector.normalized * randomLength;
                if (MathfVec.SampleNavMesh(escapePos, GameCtrl.NavMeshAllMask, ref escapePos, 5f))
                {
                    findAnyWay = true;
                    break;
                }
            }
        }
        else
        {
            findAnyWay = true;
        }
        // On false, escapePos is left at the last unsampled candidate, so callers must check the
        // result before using it.
        return findAnyWay;
    }

	public void BeScared()
	{
		// The area is given up first, so a fleeing NPC no longer holds it.
		if (nonPermanentNpcPos != null)
		{
			NonPermanentNpcAreaCtrl.GetInstance().SetAreaRelease(nonPermanentNpcPos);
		}
        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        Vector3 myPos = m_dPlayer.GetPosition();
        myPos.y = 0; playerPos.y = 0;
        float dis = (myPos - playerPos).sqrMagnitude;
        // Within 3.5 m the NPC always becomes shocked. Farther away, 80% of calls send Escape and
        // 20% send Shock.
        if (dis <= 3.5f * 3.5f)
        {
            MessageDispatcher.Instance.DispatchMsg(ID(), ID(), FSMMessageType.Npc_Shock);
        }
        else
        {
            if (UnityEngine.Random.Range(0f, 1f) < 0.8f)
            {
                MessageDispatcher.Instance.DispatchMsg(ID(), ID(), FSMMessageType.Npc_Escape);
            }
            else
            {
                MessageDispatcher.Instance.DispatchMsg(ID(), ID(), FSMMessageType.Npc_Shock);
            }
        }
	}
    #endregion
}
