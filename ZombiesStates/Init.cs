/*
 * The initial state for Zombies, reached through the InitState telegram in GlobalPlayerState. All
 * its methods are empty, and OnMessage handles nothing.
 */
using UnityEngine;
//  初始状态
namespace ZombiesStates{
	class  Init:State<Zombies>
	{ 
		static Init instance; 
		Init(){} 
		public static Init Instance 
		{get{if (instance == null) instance = new Init();return instance;}}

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
			return false;
		}
	}
}
