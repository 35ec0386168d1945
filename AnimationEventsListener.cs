/*
 * Receives animation events from a model and turns them into footstep sounds, the horse turn flag
 * and the smith's hammering sound. Footsteps play only when player is the locally controlled
 * player, which is found lazily through GameCtrl.
 */
using UnityEngine;

/// <summary>
/// 接收模型动画里的事件(AnimationEvent按函数名调用): 玩家的脚步声, 马原地转身, 铁匠打铁声.
/// </summary>
public class AnimationEventsListener : MonoBehaviour
{
	public Player player;
	public MyCtrlPlayer myCtrlPlayer;
	public ModelBonesType modelType;

	/// <summary>
	/// Caches the controlled player the first time it is found. Returns false while GameCtrl or its
	/// controller is absent.
	/// </summary>
	private bool IsMyPlayer()
	{
		if (myCtrlPlayer == null && GameCtrl.GetInstance() != null)
		{
			myCtrlPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;
		}
		// Compares the player itself, so footsteps from other characters sharing the same
		// animations stay silent.
		return myCtrlPlayer != null && player == myCtrlPlayer.ctrlPlayer;
	}

	//玩家跑/走时的脚步
	public void GoRightFoot()
	{
		if (IsMyPlayer() && AudioController.GetInstance() != null)
		{
			AudioController.GetInstance().PlaySound(AudioName.player_go_right, 1);
		}
	}

	public void GoLeftFoot()
	{
		if (IsMyPlayer() && AudioController.GetInstance() != null)
		{
			AudioController.GetInstance().PlaySound(AudioName.player_go_left, 1);
		}
	}

	//马原地转身的动作转到这里时, 马开始跟着转
	public void MyHorseTurn()
	{
		if (player != null)
		{
			player.EnableTimeRotate = true;
		}
	}

	//铁匠打铁
	public void NpcSmithShow()
	{
		if (player != null && player.IsActive() && AudioController.GetInstance() != null)
		{
			AudioController.GetInstance().PlaySound(AudioName.npc_smith, 1);
		}
	}
}
