/*
 * Runs the mount step of the player's state machine as one shared instance. Enter clears the mount
 * sub-state, fades out head look, stows the gun, disables the knife, makes the player unhittable
 * and drops any pending shoot press. Execute calls player.GetOnHorse() each tick until it returns
 * true, then asks to switch to riding. Exit makes the player hittable again and clears the horse
 * buttons.
 */
namespace MyCtrlPlayerStates
{
	/// <summary>
	/// 上马: 马在身边直接上, 不在就把马叫来; 上好了进入RunWithHorseState.
	/// </summary>
	class GetOnHorse : State<MyCtrlPlayer>
	{
		private static GetOnHorse instance;

		private GetOnHorse()
		{
		}

		public static GetOnHorse Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GetOnHorse();
				}
				return instance;
			}
		}

		public override void Enter(MyCtrlPlayer player)
		{
			player.m_dMyCtrlPlayerData.currentGetOnHorseStates = GetOnHorseStates.Null;
			player.ctrlPlayer.DisableLook(LookType.head_look, 0.3f);
			player.ctrlPlayer.MountGunToFoot();
			player.ctrlPlayer.DisableKnife();
			// Paired with SetCanHitPlayer(true) in Exit, so the player cannot be hit from entry
			// until the state is left, whichever way it is left.
			GameCtrl.GetInstance().SetCanHitPlayer(false);
			InputPool.ClearShootButton();
		}

		public override void Execute(MyCtrlPlayer player)
		{
			// Returns false while the mount is still in progress, and then nothing happens this
			// tick.
			if (player.GetOnHorse())
			{
				MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithHorse);
			}
		}

		public override void Exit(MyCtrlPlayer player)
		{
			GameCtrl.GetInstance().SetCanHitPlayer(true);
			InputPool.ClearHorseButtons();
		}

		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
		{
			switch (telegram.msg)
			{
				case FSMMessageType.NULL:
					return true;
				//上马时不接受其他操作的切换
				case FSMMessageType.MyCtrl_RunWithoutHorse:
				case FSMMessageType.MyCtrl_ShootWithoutHorse:
				case FSMMessageType.MyCtrl_KnifeAttack:
					return true;
			}
			return false;
		}
	}
}
