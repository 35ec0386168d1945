/*
 * The global state for Zombies. It turns incoming telegrams into state changes on the zombie's
 * main machine: InitState, WalkRondom, Die, ModelGenerate, EnemyAttack and ToBeHitState each
 * switch to their matching state.
 */
using UnityEngine;
using ZombiesStates;

namespace ZombiesStates{
/**  玩家全局状态
 */
public class GlobalPlayerState:State<Zombies>
	{ 
		static GlobalPlayerState instance; 
		GlobalPlayerState(){} 
		public static GlobalPlayerState Instance 
		{get{if (instance == null) instance = new GlobalPlayerState();return instance;}}

		public override void Enter(Zombies player) 
		{
		}
		public override void Execute(Zombies player) 
		{
		}
		public override void Exit(Zombies player)
		{ 
		}
	public override bool OnMessage(Zombies player, Telegram telegram) 
	{
		// A recognised message changes state and returns true; any other returns false, so it
		// stays unhandled.
		switch (telegram.msg) {
		case FSMMessageType.InitState:
			player.GetFSM().ChangeState(Init.Instance);
			return true;
		case FSMMessageType.WalkRondom:
			player.GetFSM().ChangeState(WalkRandom.Instance);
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
		case FSMMessageType.ToBeHitState:
			player.GetFSM().ChangeState(BeHit.Instance);
			return true;
		default:
			return false;
		}
	}
	}
}
