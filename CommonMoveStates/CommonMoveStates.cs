/*
 * Movement states for Player, each a lazily created singleton. They differ in where the velocity
 * comes from. NULL and Idle set it to zero. RockCtrl and the Arrive variants calculate it from
 * steering behaviours switched on in Enter. NavAgentMove reads it from the NavMeshAgent. Each
 * steering state calls AllOff before turning its own behaviours on, so only those stay active.
 * None of these states handles messages.
 */
using UnityEngine;

namespace CommonMoveStates
{
	//No Move
	class NULL:State<Player>
	{ 
		static NULL instance; 
		NULL (){} 
		public static NULL Instance 
		{get{if (instance == null) instance = new NULL();return instance;}}

		public override void Enter(Player player) 
		{
			// Zeroes the stored velocity, the run animation and the agent's velocity, but does not
			// stop or enable the agent, unlike Idle.
			player.SetCurrentVelocity( Vector3.zero);
			player.PlayRunAnimationWithVel (Vector3.zero,null);
			if (player.navMeshAgent!=null) {
				player.navMeshAgent.velocity=Vector3.zero;
			}
		}
		public override void Execute(Player player) 
		{
		}
		public override void Exit(Player player)
		{ 
		}
		public override bool OnMessage(Player fieldPlayer, Telegram telegram) 
		{
			return false;
		}
	}
	//Idle
	class Idle:State<Player>
	{ 
		static Idle instance; 
		Idle(){} 
		public static Idle Instance 
		{get{if (instance == null) instance = new Idle();return instance;}}

		public override void Enter(Player player)
		{
			player.SetCurrentVelocity(Vector3.zero);
			player.PlayRunAnimationWithVel (Vector3.zero,null);
			if (player.navMeshAgent!=null) {
				// The agent is enabled and stopped only when its GameObject is active; its
				// velocity is zeroed either way.
				if (player.navMeshAgent.gameObject.active) {
					player.navMeshAgent.enabled=true;
					player.navMeshAgent.Stop ();
				}
				player.navMeshAgent.velocity=Vector3.zero;
			}
		}

		public override void Execute(Player player)
		{
		}

		public override void Exit(Player player)
		{ 
		}

		public override bool OnMessage(Player fieldPlayer, Telegram telegram) 
		{
			return false;
		}


	}

	//Rocker
	class RockCtrl:State<Player>
	{ 
		static RockCtrl instance; 
		RockCtrl (){} 
		public static RockCtrl Instance 
		{get{if (instance == null) instance = new RockCtrl();return instance;}}

		public override void Enter(Player player)
		{
			// Rocker input plus separation are the only steering behaviours active while in this
			// state.
			player.m_dPlayerData.steering.AllOff();
			player.m_dPlayerData.steering.RockerOn();
			player.m_dPlayerData.steering.SeparationOn ();
			if(player.navMeshAgent != null)
			{
				// Resumes the agent, then disables and re-enables it, leaving it enabled.
				player.navMeshAgent.Resume();
				player.navMeshAgent.enabled=false;
				player.navMeshAgent.enabled=true;

			}

		}
		public override void Execute(Player player)
		{

			// The same steering velocity drives the agent, the stored velocity, the run animation
			// and the facing direction.
			Vector3 velocity = player.m_dPlayerData.steering.Calculate();
			if (player.navMeshAgent != null) {
				player.navMeshAgent.velocity=velocity;
			}

			player.SetCurrentVelocity(velocity);

			player.PlayRunAnimationWithVel(velocity,GameCtrl.GetInstance().m_pCtrlPlayer.ctrlPlayer);
			player.SetCurrentRotation (velocity);

			// Only Cowboy turns its head with the rocker direction. Horse and any other type do
			// nothing here.
			switch (player.m_player.m_dPlayerBaseData.m_dProperty.baseType) {
			case PlayerBaseType.Cowboy:
				player.SetPlayerHeadDirWithRock (velocity);
				break;
			case PlayerBaseType.Horse:
				break;
			}
		}
		public override void Exit(Player player)
		{ 
		}
		public override bool OnMessage(Player fieldPlayer, Telegram telegram) 
		{
			return false;
		}
	}

	class NavAgentMove:State<Player>
	{ 
		static NavAgentMove instance; 
		NavAgentMove (){} 
		public static NavAgentMove Instance 
		{get{if (instance == null) instance = new NavAgentMove();return instance;}}

		public override void Enter(Player player)
		{
			player.m_dPlayerData.steering.AllOff();
			if (player.navMeshAgent != null) {
				player.navMeshAgent.enabled=true;
			}
		}
		public override void Execute(Player player)
		{
			// The agent does the actual moving. This state only reads its velocity, which is zero
			// without an agent, to set facing and animation.
			Vector3 v=player.navMeshAgent != null ? player.navMeshAgent.velocity : Vector3.zero;
			player.SetCurrentRotation(v);
			player.PlayRunAnimationWithVel (v,player.m_player.m_dMyHorseOrPlayer);
		}
		public override void Exit(Player player)
		{
			if (player.navMeshAgent != null) {
				// Stops the agent so it halts when another movement state takes over.
				player.navMeshAgent.Stop ();
			}
		}
		public override bool OnMessage(Player fieldPlayer, Telegram telegram) 
		{
			return false;
		}
	}
	//Arrive
	class Arrive:State<Player>
	{ 
		static Arrive instance; 
		Arrive(){} 
		public static Arrive Instance 
		{get{if (instance == null) instance = new Arrive();return instance;}}

		public override void Enter(Player player)
		{
			player.m_dPlayerData.steering.AllOff();
			player.m_dPlayerData.steering.ArriveOn();
			if (player.navMeshAgent != null) {
				player.navMeshAgent.enabled=true;
			}
		}
		public override void Execute(Player player)
		{
			Vector3 vel=player.m_dPlayerData.steering.Calculate();

			// Moves by Translate with the steering velocity. Facing changes only while moving, so
			// a stopped character keeps its last direction.
			player.Translate (vel);
			player.PlayRunAnimationWithVel(vel,null);
			if (player.IsMoving ()) {
				player.SetCurrentRotation (vel);
			}
		}
		public override void Exit(Player player)
		{ 
		}

		public override bool OnMessage(Player fieldPlayer, Telegram telegram) 
		{
			return false;
		}
	}

	class ArriveBackNoNav:State<Player>
	{ 
		static ArriveBackNoNav instance; 
		ArriveBackNoNav(){} 
		public static ArriveBackNoNav Instance 
		{get{if (instance == null) instance = new ArriveBackNoNav();return instance;}}

		public override void Enter(Player player)
		{
			player.m_dPlayerData.steering.AllOff();
			player.m_dPlayerData.steering.ArriveOn();
		}
		public override void Execute(Player player)
		{
			Vector3 vel=player.m_dPlayerData.steering.Calculate();

			player.Translate (vel);
			// The run-back tag is set on every call before the animation is chosen from the
			// velocity.
			player.SetRunBackTag (true);
			player.PlayRunAnimationWithVel(vel,null);
			if (player.IsMoving ()) {
				player.SetCurrentRotation (vel);
			}
		}
		public override void Exit(Player player)
		{ 
		}

		public override bool OnMessage(Player fieldPlayer, Telegram telegram) 
		{
			return false;
		}
	}
	/// <summary>
	/// Same steering and Translate as Arrive, but with no animation or rotation update; it still
	/// enables the agent on Enter.
	/// </summary>
	class ArriveNoAnimation:State<Player>
	{ 
		static ArriveNoAnimation instance; 
		ArriveNoAnimation(){} 
		public static ArriveNoAnimation Instance 
		{get{if (instance == null) instance = new ArriveNoAnimation();return instance;}}

		public override void Enter(Player player)
		{
			player.m_dPlayerData.steering.AllOff();
			player.m_dPlayerData.steering.ArriveOn();
			if (player.navMeshAgent != null) {
				player.navMeshAgent.enabled=true;
			}
		}
		public override void Execute(Player player)
		{
			Vector3 vel=player.m_dPlayerData.steering.Calculate();
			player.Translate (vel);
		}
		public override void Exit(Player player)
		{ 
		}

		public override bool OnMessage(Player fieldPlayer, Telegram telegram) 
		{
			return false;
		}
	}

	/// <summary>
	/// Arrive steering with Translate only: it does not touch the agent and does not animate or
	/// rotate.
	/// </summary>
	class ArriveNoNavNoAni:State<Player>
	{ 
		static ArriveNoNavNoAni instance; 
		ArriveNoNavNoAni(){} 
		public static ArriveNoNavNoAni Instance 
		{get{if (instance == null) instance = new ArriveNoNavNoAni();return instance;}}

		public override void Enter(Player player)
		{
			player.m_dPlayerData.steering.AllOff();
			player.m_dPlayerData.steering.ArriveOn();
		}
		public override void Execute(Player player)
		{
			Vector3 vel=player.m_dPlayerData.steering.Calculate();
			player.Translate (vel);
		}
		public override void Exit(Player player)
		{ 
		}

		public override bool OnMessage(Player fieldPlayer, Telegram telegram) 
		{
			return false;
		}
	}
}
