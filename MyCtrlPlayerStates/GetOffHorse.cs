/*
 * Runs the dismount step of the player's state machine as one shared instance. Enter clears the
 * dismount sub-state, stows the gun and drops any pending shoot press. Execute calls
 * player.GetOffHorse(false) every tick. Once that call returns true, it moves the camera to the
 * on-foot orbit and messages the player to switch to running on foot.
 */
namespace MyCtrlPlayerStates
{
	/// <summary>
	/// 下马: 播下马动作, 完了进入RunWithoutHorseState.
	/// </summary>
	class GetOffHorse : State<MyCtrlPlayer>
	{
		private static GetOffHorse instance;

		private GetOffHorse()
		{
		}

		public static GetOffHorse Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GetOffHorse();
				}
				return instance;
			}
		}

		public override void Enter(MyCtrlPlayer player)
		{
			player.m_dMyCtrlPlayerData.currentGetOffHorseStates = GetOffHorseStates.Null;
			player.ctrlPlayer.MountGunToFoot();
			// Drops a shoot press recorded before this state so that no later state reads it as a
			// new press.
			InputPool.ClearShootButton();
		}

		public override void Execute(MyCtrlPlayer player)
		{
			// Until GetOffHorse returns true this tick does nothing, so the state holds for as
			// long as the dismount takes.
			if (player.GetOffHorse(false))
			{
				GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);
				MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
			}
		}

		public override void Exit(MyCtrlPlayer player)
		{
			InputPool.ClearHorseButtons();
		}

		/// <summary>
		/// NULL and the two riding requests return true without any transition, so they are
		/// consumed during the dismount. Any other message returns false.
		/// </summary>
		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
		{
			switch (telegram.msg)
			{
				case FSMMessageType.NULL:
					return true;
				case FSMMessageType.MyCtrl_RunWithHorse:
				case FSMMessageType.MyCtrl_ShootWithHorse:
					return true;
			}
			return false;
		}
	}
}
