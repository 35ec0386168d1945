/*
 * Holds the UI_Shop child and opens it on the tab named by a ShopParam, or on Weapon when there is
 * none. The param is kept until Hide, so a shop opened from the map can reopen the map when it
 * closes.
 */
using UnityEngine;

/// <summary>
/// 商店界面的创建者：UI_Manage 在 UMM_Shop_Show/Hide 时调用 Show/Hide
/// </summary>
public class UI_Shop_Creator : MonoBehaviour
{
	public UI_Shop uiShop;

	ShopParam m_dParam = null;

	void Awake()
	{
		CreateShop();
	}

	void CreateShop()
	{
		if (uiShop == null)
		{
			uiShop = UIBuild.Child<UI_Shop>(transform, "UI_Shop");
		}
	}

	public void Show()
	{
		Show(null);
	}

	public void Show(ShopParam param)
	{
		CreateShop();
		m_dParam = param;
		uiShop.Show(param != null ? param.window : ShopWindow.Weapon);
	}

	public void Hide()
	{
		if (uiShop != null && uiShop.gameObject.active)
		{
			uiShop.Hide();
		}
		//从背包打开的商店，关闭后回到地图
		if (m_dParam != null && m_dParam.fromWindow == UIWindows.UIMap)
		{
			m_dParam = null;
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Show);
		}
		// The param is cleared on every Hide, so a later plain Show won't return to the map.
		m_dParam = null;
	}

	public void SetTutorialStep(UIShopTutorialStep step)
	{
		CreateShop();
		uiShop.SetTutorialStep(step);
	}
}
