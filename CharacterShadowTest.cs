/*
 * Keeps the player's Shadow object a small fixed height above this object; it runs in LateUpdate,
 * so the shadow follows whatever movement Update already applied this frame, and it does nothing
 * while the Player or its Shadow is missing.
 */
using UnityEngine;

/// <summary>
/// 角色脚下的影子(Player.Shadow): 跟着角色的脚, 离地一点点.
/// </summary>
public class CharacterShadowTest : MonoBehaviour
{
	private Player player;
	//影子离地面的高度
	public float height = 0.05f;

	void Start()
	{
		player = GetComponent<Player>();
	}

	void LateUpdate()
	{
		if (player == null || player.Shadow == null)
		{
			return;
		}
		player.Shadow.transform.position = transform.position + Vector3.up * height;
	}
}
