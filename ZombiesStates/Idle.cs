/*
 * The main-machine idle state for Zombies. It hosts a sub-machine over PlayerBase: Enter creates
 * it on first use and starts CommonIdle, Execute updates it, Exit exits its current state, and
 * messages go to that state.
 */
using UnityEngine;

namespace ZombiesStates{
	class  Idle:State<Zombies>
	{ 
		static Idle instance; 
		Idle(){} 
		public static Idle Instance 
		{get{if (instance == null) instance = new Idle();return instance;}}

		//初始化子状态机
		public override void Enter(Zombies player) 
		{
			// Created only once per zombie and reused on later entries, including by WalkRandom.
			if (player.m_dPlayerBaseData.m_dSubMathchine==null) {
				player.m_dPlayerBaseData.m_dSubMathchine=new StateMachine<PlayerBase>(player);
			}
			player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonIdle.Instance);
			// CommonIdle's Enter, which plays the idle animation, runs through this explicit call
			// after SetCurrentState.
			player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
		}

		//执行子状态机行为
		public override void Execute(Zombies player) 
		{
			player.m_dPlayerBaseData.m_dSubMathchine.Update();
		}

		public override void Exit(Zombies player)
		{ 
			player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
		}

		public override bool OnMessage(Zombies player, Telegram telegram) 
		{
			return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().
				OnMessage(player,telegram);
		}
	}
}
