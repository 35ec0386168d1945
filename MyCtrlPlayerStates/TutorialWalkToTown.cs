/*
 * Runs the tutorial walk into town for the controlled player, with the same one-shot setup pattern
 * used for the end-of-game walk. Init places the horse or the player at a scene marker and starts
 * a nav-mesh walk at a fraction of that actor's max walk speed. Walking then waits with no
 * per-frame work. The walk ends only through OnMessage: MyCtrl_TutorialFinished dismounts the
 * player, restores idle and stick-style control, and re-aims the camera. It then posts
 * MyCtrl_RunWithoutHorse to the same entity so the next state is chosen by message handling.
 */
using UnityEngine;
using MY_NPC;

namespace MyCtrlPlayerStates
{
	internal class TutorialWalkToTown : State<MyCtrlPlayer>
	{
		private static TutorialWalkToTown instance = null;
		private TutorialWalkToTown() { }

		public static TutorialWalkToTown Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TutorialWalkToTown();
				}
				return instance;
			}
		}


		public override void Enter(MyCtrlPlayer player)
		{
			// Re-entering restarts from Init, so the actor is placed again on each entry.
			player.m_dMyCtrlPlayerData.curTutorialWalkToTownStates = TutorialWalkToTownStates.Init;
		}

		public override void Execute(MyCtrlPlayer player)
		{
			switch (player.m_dMyCtrlPlayerData.curTutorialWalkToTownStates)
			{
				case TutorialWalkToTownStates.Init:
					// The actor starts at NV_TutorialPlayerWalkFrom (held in TutorialWalkTo) and
					// walks to NV_TutorialPlayerWalkTo (held in TutorialWalkFrom).
					Transform TutorialWalkTo = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_TutorialPlayerWalkFrom);
					Transform TutorialWalkFrom = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_TutorialPlayerWalkTo);

					if (GameCtrl.GetInstance().GetIsOnHorse())
					{
						player.SetPlayerOnHorse();
						GameCtrl.GetInstance().SetIsOnHorse(true);
						player.myHorse.SetActive(true);
						player.myHorse.navMeshAgent.enabled = false;
						player.myHorse.SetPosition(TutorialWalkTo.position);
						player.myHorse.navMeshAgent.enabled = true;
						player.myHorse.SetRotation(TutorialWalkTo.rotation.eulerAngles.y);
						player.myHorse.animationCtrl.StopAnimationLayer1();
						// The horse walks at half its max walk speed; for example, a MaxWalkSpeed
						// of 6 gives 3.
						player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed / 2.0f);
						player.myHorse.SetNavMesDestination(TutorialWalkFrom.position);

						// Only the rider's look and layer-1 animation are stopped here; the gun is
						// not mounted to the foot as in the end-of-game walk.
						player.ctrlPlayer.DisableLook(LookType.gun_look, 0.5f);
						player.ctrlPlayer.animationCtrl.StopAnimationLayer1();

						GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.PlayWalkToTownAni, 0.05f);
					}
					else
					{
						player.SetPlayerOffHorse();
						GameCtrl.GetInstance().SetIsOnHorse(false);
						player.myHorse.SetActive(false);
						player.ctrlPlayer.navMeshAgent.enabled = false;
						player.ctrlPlayer.SetPosition(TutorialWalkTo.position);
						player.ctrlPlayer.navMeshAgent.enabled = true;
						player.ctrlPlayer.SetRotation(TutorialWalkTo.rotation.eulerAngles.y);
						player.ctrlPlayer.DisableLook(LookType.gun_look, 0.5f);
						player.ctrlPlayer.animationCtrl.StopAnimationLayer1();
						// On foot the speed is MaxWalkSpeed / 1.5; for example, 3 gives 2.
						player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.ctrlPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed/1.5f);
						player.ctrlPlayer.SetNavMesDestination(TutorialWalkFrom.position);

						GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.PlayWalkToTownAni, 0.04f);
					}

					// Advancing to Walking stops the setup from repeating; that case is empty.
					player.m_dMyCtrlPlayerData.curTutorialWalkToTownStates = TutorialWalkToTownStates.Walking;
					break;
				case TutorialWalkToTownStates.Walking:

					break;
			}
		}

		public override void Exit(MyCtrlPlayer player)
		{

		}

		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
		{
			switch(telegram.msg)
			{
				case FSMMessageType.MyCtrl_TutorialFinished:
					// The horse is dismounted and hidden only when the player is currently
					// mounted.
					if (GameCtrl.GetInstance().GetIsOnHorse())
					{
						player.SetPlayerOffHorse();
						GameCtrl.GetInstance().SetIsOnHorse(false);
						player.myHorse.SetActive(false);
					}
					player.ctrlPlayer.animationCtrl.StopAnimationLayer1();
					player.ctrlPlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.Idle_01, true);
					// A null parameter is passed with RockCtrl, unlike the nav-move setup, which
					// gives a speed.
					player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
					GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1);
					// The camera is put 1.5 up and 1 along +z from the player; for example, a
					// player at (10, 0, 5) puts it at (10, 1.5, 6).
					GameCtrl.GetInstance().cameraCtrl.SetPosition(player.ctrlPlayer.GetPosition() + new Vector3(0, 1.5f, 1));
					// The player sends the message to itself, so the follow-up state is reached
					// through normal dispatch. Returning true marks the tutorial message as
					// consumed.
					MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
					return true;
			}


			// Any other message is left to other handlers.
			return false;
		}


	}



}
