/*
 * Runs the scripted end-of-game walk for the controlled player. On its first Execute it picks the
 * mount from GameCtrl's on-horse flag and moves either the horse or the player on foot to one
 * scene marker. It then sends that actor along the nav mesh toward a second marker and points the
 * camera at the walk-out view. The sub-step is kept in m_dMyCtrlPlayerData, so the one shared
 * state object holds no per-player data. After setup the Walking step does nothing, so the walk
 * continues until other code changes state.
 */
using UnityEngine;
using MY_NPC;

namespace MyCtrlPlayerStates
{
	internal class GameFinishWalkOutTown : State<MyCtrlPlayer>
	{
		/// <summary>
		/// A single instance serves every player, which is why progress lives on the player's data
		/// instead of in fields here.
		/// </summary>
		private static GameFinishWalkOutTown instance = null;
		private GameFinishWalkOutTown() { }

		public static GameFinishWalkOutTown Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameFinishWalkOutTown();
				}
				return instance;
			}
		}


		public override void Enter(MyCtrlPlayer player)
		{
			// Resetting to Init makes the next Execute redo the whole setup each time this state
			// is re-entered.
			player.m_dMyCtrlPlayerData.curGameFinishWalkOutTownStates = GameFinishWalkOutTownStates.Init;
		}

		public override void Execute(MyCtrlPlayer player)
		{
			switch (player.m_dMyCtrlPlayerData.curGameFinishWalkOutTownStates)
			{
				case GameFinishWalkOutTownStates.Init:
					// Go by the marker types: the actor starts at NV_GameFinishWalkFrom (held in
					// TutorialWalkTo) and heads for NV_GameFinishWalkTo (held in
					// TutorialWalkFrom).
					Transform TutorialWalkTo = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_GameFinishWalkFrom);
					Transform TutorialWalkFrom = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_GameFinishWalkTo);

					if (GameCtrl.GetInstance().GetIsOnHorse())
					{
						player.SetPlayerOnHorse();
						GameCtrl.GetInstance().SetIsOnHorse(true);

						player.myHorse.SetActive(true);
						// The agent is switched off while the horse is placed and switched back on
						// before the nav destination is set, so the path starts from the marker.
						player.myHorse.navMeshAgent.enabled = false;
						player.myHorse.SetPosition(TutorialWalkTo.position);
						player.myHorse.navMeshAgent.enabled = true;
						player.myHorse.SetRotation(TutorialWalkTo.rotation.eulerAngles.y);
						player.myHorse.animationCtrl.StopAnimationLayer1();
						// The speed argument works out to 5/4 = 1.25 for the horse.
						player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, 5.0f/4);
						player.myHorse.SetNavMesDestination(TutorialWalkFrom.position);

						// The rider stops gun look and layer-1 animation while the horse does the
						// walking.
						player.ctrlPlayer.DisableLook(LookType.gun_look, 0.5f);
						player.ctrlPlayer.MountGunToFoot();
						player.ctrlPlayer.animationCtrl.StopAnimationLayer1();

						GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.PlayWalkOutTownAni, 0.07f);
					}
					else
					{
						player.SetPlayerOffHorse();
						GameCtrl.GetInstance().SetIsOnHorse(false);

						// On foot the horse is hidden and the player's own nav agent does the
						// walking, with the same disable/place/enable order.
						player.myHorse.SetActive(false);
						player.ctrlPlayer.navMeshAgent.enabled = false;
						player.ctrlPlayer.SetPosition(TutorialWalkTo.position);
						player.ctrlPlayer.navMeshAgent.enabled = true;
						player.ctrlPlayer.SetRotation(TutorialWalkTo.rotation.eulerAngles.y);
						player.ctrlPlayer.DisableLook(LookType.gun_look, 0.5f);
						player.ctrlPlayer.MountGunToFoot();
						player.ctrlPlayer.animationCtrl.StopAnimationLayer1();
						// The speed argument works out to 17/15 ≈ 1.13 on foot.
						player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, 17.0f/15);
						player.ctrlPlayer.SetNavMesDestination(TutorialWalkFrom.position);

						GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.PlayWalkOutTownAni, 0.06f);
					}

					// Moving to Walking keeps this setup from running again on later frames.
					player.m_dMyCtrlPlayerData.curGameFinishWalkOutTownStates = GameFinishWalkOutTownStates.Walking;
					break;
				case GameFinishWalkOutTownStates.Walking:

					break;
			}
		}

		public override void Exit(MyCtrlPlayer player)
		{

		}

		/// <summary>
		/// Every message is left unhandled and returns false.
		/// </summary>
		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
		{
			return false;
		}
	}
}
