/*
 * Shows the selected box's name and its last drop. Show remembers the box id so the video reward
 * can open that box for free, and Show and Hide toggle the video icon.
 */
using UnityEngine;

/// <summary>
/// 宝箱的信息：箱子名字、价格、开箱得到的物品；看完视频可免费开一次当前的箱子
/// </summary>
public class UI_Shop_BoxInfo : MonoInstance<UI_Shop_BoxInfo>
{
	public UILabel labelBoxName;
	public UILabel labelDrops;

	int m_iBoxID = -1;

	public void Show(ShopItem box)
	{
		gameObject.SetActiveRecursively(true);
		m_iBoxID = box.ID;
		labelBoxName.text = box.name;
		Evledex4Unity.Instance.ShowVideoIcon();
	}

	public void Hide()
	{
		// The icon is hidden only if the window was open, since UI_Shop.Select calls Hide on every
		// selection.
		if (gameObject.active)
		{
			Evledex4Unity.Instance.HiddenVideoIcon();
		}
		gameObject.SetActiveRecursively(false);
	}

	public void ShowDrop(BoxDropOriData drop)
	{
		labelDrops.text = drop != null ? ShopItems.GetDropName(drop) : string.Empty;
	}

	/// <summary>
	/// 看完视频的奖励：免费打开当前的箱子
	/// </summary>
	public void VideoCallBack()
	{
		// The id is -1 until a box has been shown, and in that case no drop is given.
		if (m_iBoxID < 0)
			return;
		ShowDrop(ShopItems.GetBoxDrop(m_iBoxID));
		if (MonoInstance<UI_Shop>.instance != null)
		{
			MonoInstance<UI_Shop>.instance.UpdateState();
		}
	}
}
