/*
 * The walking state for Zombies. It works like Idle, but starts CommonWalkRandom in the
 * sub-machine, so each update does nothing and every message, including BeHit, returns false.
 */
using UnityEngine;

namespace ZombiesStates{
	//走动状态
	class WalkRandom:State<Zombies>
	{
		static WalkRandom instance;
		WalkRandom(){}

		public static WalkRandom Instance
		{ get {if (instance == null) instance = new WalkRandom();return instance;} } 

		public override void Enter(Zombies player)
		{
			// Shares m_dSubMathchine with Idle: whichever state enters first creates it, and the
			// other reuses it and replaces its current state.
			if (player.m_dPlayerBaseData.m_dSubMathchine==null) {
				player.m_dPlayerBaseData.m_dSubMathchine=new StateMachine<PlayerBase>(player);
			}
			player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonWalkRandom.Instance);
			player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
		}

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
