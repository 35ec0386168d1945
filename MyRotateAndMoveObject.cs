/*
 * Turns horizontal drag into a spin of a preview model, and optionally a follower model, by the
 * same angle about the Y axis.
 */
using UnityEngine;

/// <summary>
/// 拖动商店预览中的模型：左右拖动绕竖直轴旋转
/// </summary>
public class MyRotateAndMoveObject : MonoBehaviour
{
	public float rotateSpeed = 0.5f;

	GameObject m_dCtrlPlayer = null;
	GameObject m_dFollower = null;

	//player: 被旋转的模型；follower: 跟着一起旋转的模型（可为空）
	public void SetCtrlPlayer(GameObject player, GameObject follower)
	{
		m_dCtrlPlayer = player;
		m_dFollower = follower;
	}

	public void OnDrag(Vector2 delta)
	{
		if (m_dCtrlPlayer == null)
			return;
		// Dragging right turns by a negative angle. Example: 20 px to the right at speed 0.5 turns
		// both models by −10°.
		float angle = -delta.x * rotateSpeed;
		m_dCtrlPlayer.transform.Rotate(0f, angle, 0f);
		if (m_dFollower != null)
		{
			m_dFollower.transform.Rotate(0f, angle, 0f);
		}
	}
}
