/*
 * Runs the shop screen. A tab picks a category, the item list is rebuilt from ShopItems for it,
 * and selecting an item fills the detail labels, buttons, category info window and model preview.
 * Opening the shop pauses the game with time scale 0, and Hide restores 1. Buying, equipping and
 * upgrading go through ShopItems, after which UpdateState redraws everything from saved data.
 * Tutorial steps set from outside decide which clicks also send an FSM message to the game
 * controller. The upgrade tutorial finger follows whether the Upgrade button is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 商店界面：五个分页（武器、服装、补给、马匹、宝箱），商品列表，购买/装备/开箱，模型预览跟随所选商品。
/// 按钮：Shop_Tab_<ShopWindow>、Shop_Item_<n>、Shop_Buy、Shop_Equip、Shop_Upgrade、Shop_Back
/// </summary>
public class UI_Shop : MonoInstance<UI_Shop>
{
	public UI_Shop_Supply uiSupply;
	public UI_Shop_BoxInfo uiBoxInfo;
	public UI_Shop_ModelUI uiModelUI;
	public UI_Shop_HorseInfo uiHorseInfo;
	public UI_Shop_KnifeInfo uiKnifeInfo;

	UILabel labelGold;
	UILabel labelGem;
	UILabel labelName;
	UILabel labelPrice;
	UILabel labelState;
	UILabel labelHint;
	UILabel labelUpgrade;
	UIButton buttonBuy;
	UIButton buttonEquip;
	UIButton buttonUpgrade;
	GameObject listParent;
	List<UILabel> itemLabels = new List<UILabel>();

	ShopWindow m_eWindow = ShopWindow.Null;
	List<ShopItem> m_lItems = new List<ShopItem>();
	int m_iSelected = -1;

	bool m_bTutorial = false;
	UIShopTutorialStep m_eTutorialStep = UIShopTutorialStep.Step_Recover;

	protected override void Awake()
	{
		base.Awake();
		Build();
		gameObject.SetActiveRecursively(false);
	}

	void Build()
	{
		// There is one tab per ShopWindow value below Null, so Null has to come after every real
		// tab. The variable window is a fresh local on each pass, so each delegate keeps its own
		// tab.
		for (int i = 0; i < (int)ShopWindow.Null; i++)
		{
			ShopWindow window = (ShopWindow)i;
			UIBuild.Button(transform, "Shop_Tab_" + window.ToString(), delegate(GameObject go) { TabClicked(window); });
		}
		listParent = UIBuild.Child(transform, "Shop_List");
		labelGold = UIBuild.Label(transform, "Shop_Gold", string.Empty);
		labelGem = UIBuild.Label(transform, "Shop_Gem", string.Empty);
		labelName = UIBuild.Label(transform, "Shop_ItemName", string.Empty);
		labelPrice = UIBuild.Label(transform, "Shop_ItemPrice", string.Empty);
		labelState = UIBuild.Label(transform, "Shop_ItemState", string.Empty);
		labelHint = UIBuild.Label(transform, "Shop_Hint", string.Empty);
		buttonBuy = UIBuild.Button(transform, "Shop_Buy", BuyClicked);
		buttonEquip = UIBuild.Button(transform, "Shop_Equip", EquipClicked);
		labelUpgrade = UIBuild.Label(transform, "Shop_UpgradeInfo", string.Empty);
		buttonUpgrade = UIBuild.Button(transform, "Shop_Upgrade", UpgradeClicked);
		UIBuild.Button(transform, "Shop_Back", BackClicked);
		if (uiSupply == null) uiSupply = UIBuild.Window<UI_Shop_Supply>(transform, "Shop_Supply");
		if (uiBoxInfo == null) uiBoxInfo = UIBuild.Window<UI_Shop_BoxInfo>(transform, "Shop_BoxInfo");
		if (uiModelUI == null) uiModelUI = UIBuild.Window<UI_Shop_ModelUI>(transform, "Shop_ModelUI");
		if (uiHorseInfo == null) uiHorseInfo = UIBuild.Window<UI_Shop_HorseInfo>(transform, "Shop_HorseInfo");
		if (uiKnifeInfo == null) uiKnifeInfo = UIBuild.Window<UI_Shop_KnifeInfo>(transform, "Shop_KnifeInfo");
		foreach (Component window in new Component[] { uiSupply, uiBoxInfo, uiModelUI, uiHorseInfo, uiKnifeInfo })
		{
			UIBuild.Fill(window, 2);
		}
	}

	public void Show(ShopWindow window)
	{
		gameObject.SetActiveRecursively(true);
		// The game stays paused for the whole visit, and Hide sets the scale back to 1.
		GameCtrl.SetTimeScale(0f);
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		labelHint.text = string.Empty;
		// Clearing the current tab makes SelectTab rebuild the list, even when the requested tab
		// is the one shown last time.
		m_eWindow = ShopWindow.Null;
		SelectTab(window);
	}

	public void Hide()
	{
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		if (UI_Shop_Model.Instance != null)
		{
			UI_Shop_Model.Instance.SetModelType(ShopModelType.Null);
		}
		uiBoxInfo.Hide();
		ShowUpgradeHint(false);
		gameObject.SetActiveRecursively(false);
		GameCtrl.SetTimeScale(1f);
	}

	public void SetTutorialStep(UIShopTutorialStep step)
	{
		m_eTutorialStep = step;
		// Any step other than Step_Recover turns tutorial handling on.
		m_bTutorial = step != UIShopTutorialStep.Step_Recover;
	}

	void SendTutorialMessage(FSMMessageType msg)
	{
		if (GameCtrl.GetInstance() != null)
		{
			MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), msg);
		}
	}

	void KeyEscapeClicked()
	{
		BackClicked(null);
	}

	void TabClicked(ShopWindow window)
	{
		AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
		SelectTab(window);
		if (window == ShopWindow.Weapon && m_bTutorial && m_eTutorialStep == UIShopTutorialStep.Step_WaitingClickWeapon)
		{
			SendTutorialMessage(FSMMessageType.ClickedButtonWeapon);
		}
	}

	public void SelectTab(ShopWindow window)
	{
		// Selecting the same tab again keeps the current list and selection.
		if (m_eWindow == window)
			return;
		m_eWindow = window;
		m_lItems = ShopItems.GetItems(window);
		foreach (UILabel label in itemLabels)
		{
			// Each label's parent is its item button, so this removes the whole old row.
			DestroyImmediate(label.transform.parent.gameObject);
		}
		itemLabels.Clear();
		for (int i = 0; i < m_lItems.Count; i++)
		{
			// A copy of i is taken so each delegate selects its own row.
			int index = i;
			UIButton button = UIBuild.Button(listParent.transform, "Shop_Item_" + i, delegate(GameObject go) { ItemClicked(index); });
			itemLabels.Add(UIBuild.Label(button.transform, "Shop_Item_" + i + "_Label", string.Empty));
		}
		uiSupply.gameObject.SetActiveRecursively(window == ShopWindow.Supplies);
		m_iSelected = -1;
		// The first item is selected when the list has any items. Otherwise -1 leaves the details
		// blank and the buttons off.
		Select(m_lItems.Count > 0 ? 0 : -1);
	}

	void ItemClicked(int index)
	{
		AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
		Select(index);
		if (m_bTutorial && m_eTutorialStep == UIShopTutorialStep.Step_ScrollWeapon && m_lItems[index].weaponType == WeaponType.Knife)
		{
			SendTutorialMessage(FSMMessageType.WeaponlistKnifeReached);
		}
	}

	void Select(int index)
	{
		m_iSelected = index;
		// All info windows are hidden first, and then only the one for the item's category opens.
		// Knives are the only weapons that get an info window.
		uiHorseInfo.Hide();
		uiKnifeInfo.Hide();
		uiBoxInfo.Hide();
		if (index >= 0)
		{
			ShopItem item = m_lItems[index];
			switch (item.window)
			{
				case ShopWindow.Horse:
					uiHorseInfo.Show(item.ID);
					break;
				case ShopWindow.Weapon:
					if (item.weaponType == WeaponType.Knife)
						uiKnifeInfo.Show(item.ID);
					break;
				case ShopWindow.Supplies:
					uiSupply.UpdateState(item.supplyType, item.ID);
					break;
				case ShopWindow.Box:
					uiBoxInfo.Show(item);
					break;
			}
		}
		// UpdateState runs before the preview. For supplies, the shop has already redrawn once
		// through UI_Shop_Supply.UpdateState.
		UpdateState();
		if (index >= 0)
		{
			ShowPreview(m_lItems[index]);
		}
	}

	void ShowPreview(ShopItem item)
	{
		UI_Shop_Model model = UI_Shop_Model.Instance;
		if (model == null)
			return;
		switch (item.window)
		{
			case ShopWindow.Weapon:
				model.SetModelType(ShopModelType.Weapon);
				model.WeaponChangeClicked(item.weaponType, item.ID);
				break;
			case ShopWindow.Clothes:
				model.SetModelType(ShopModelType.Player);
				model.ClothesChangeClicked(item.clothesType, item.ID);
				break;
			case ShopWindow.Supplies:
				model.SetModelType(ShopModelType.Supply);
				model.SupplayChangeClicked(item.supplyType, item.ID);
				break;
			case ShopWindow.Horse:
				model.SetModelType(ShopModelType.Horse);
				model.HorseChangeClicked(item.ID, false);
				break;
			case ShopWindow.Box:
				model.SetModelType(ShopModelType.Box);
				model.BoxChangeClicked(item.ID);
				break;
		}
		// The model texture is shown for every category. A category without a case leaves the
		// model type unchanged.
		uiModelUI.Show(model.GetModelTexture());
	}

	//不卖的商品（PriceType.Null）没拥有时没有可买的状态
	static string StateText(ShopButtonState state)
	{
		return state == ShopButtonState.Null ? "Not for sale" : state.ToString();
	}

	/// <summary>
	/// 刷新金钱、商品列表和所选商品的按钮
	/// </summary>
	public void UpdateState()
	{
		labelGold.text = "Gold " + GameDataSave.Gold;
		labelGem.text = "Gem " + GameDataSave.Gem;
		for (int i = 0; i < m_lItems.Count; i++)
		{
			// SelectTab fills itemLabels and m_lItems together, so index i is valid in both.
			itemLabels[i].text = m_lItems[i].name + " " + StateText(ShopItems.GetState(m_lItems[i]));
		}
		if (m_iSelected < 0)
		{
			labelName.text = string.Empty;
			labelPrice.text = string.Empty;
			labelState.text = string.Empty;
			buttonBuy.isEnabled = false;
			buttonEquip.isEnabled = false;
			buttonUpgrade.isEnabled = false;
			labelUpgrade.text = string.Empty;
			return;
		}
		ShopItem item = m_lItems[m_iSelected];
		ShopButtonState state = ShopItems.GetState(item);
		labelName.text = item.name;
		labelPrice.text = item.priceType == PriceType.Null ? "Not for sale" : item.price + " " + item.priceType.ToString();
		labelState.text = StateText(state);
		// Buy covers both buying and opening a box. An item with PriceType.Null can't be bought
		// even in those states.
		buttonBuy.isEnabled = (state == ShopButtonState.Buy || state == ShopButtonState.Open) && item.priceType != PriceType.Null;
		buttonEquip.isEnabled = state == ShopButtonState.Owned;
		buttonUpgrade.isEnabled = ShopItems.CanUpgrade(item);
		labelUpgrade.text = GetUpgradeInfo(item);
		// This runs on every redraw, so the tutorial finger appears and clears together with the
		// button.
		ShowUpgradeHint(buttonUpgrade.isEnabled);
	}

	/// <summary>
	/// 拥有的枪的等级，和升到下一级要付的钱和配件
	/// </summary>
	string GetUpgradeInfo(ShopItem item)
	{
		// Only owned guns other than knives get upgrade info, for example "<name> level 2/5".
		if (item.window != ShopWindow.Weapon || item.weaponType == WeaponType.Knife || !GunLoader.GetGunRealtimeData(item.ID).isOwned)
			return string.Empty;
		GunOriData level = GunLoader.GetOwnedGunLevelData(item.ID);
		string info = level.name + " level " + level.level + "/" + GunLoader.GetGunMaxLevel(item.ID);
		if (ShopItems.CanUpgrade(item))
		{
			// Adds the upgrade price, the parts needed and the parts already held.
			info += ", upgrade: " + level.upgrade_price + " " + item.priceType.ToString() + " + " + level.upgrade_part_num + " " + GoodsLoader.GetGoodsOriData(level.upgrade_part).name + " (have " + UI_Map_BackPackCtrl.GetGoodsNum(level.upgrade_part) + ")";
		}
		return info;
	}

	/// <summary>
	/// 第一次能升级枪时，教学的手指指着升级按钮
	/// </summary>
	void ShowUpgradeHint(bool show)
	{
		UI_Common_Tutorial tutorial = UI_Manage.GetInstance().uiCommon.uiTutorial;
		// The finger shows only after the main tutorial is done and before the first weapon
		// upgrade.
		if (show && GameDataSave.HasPlayedTutorial && !GameDataSave.HasPlayedUpgradWeapon)
		{
			tutorial.SetTutorialShow(TutorialStep.UpgradWeapon);
		}
		else if (tutorial.GetCurStep() == TutorialStep.UpgradWeapon)
		{
			// When the button turns off during this step, the tutorial moves to FinishedAll.
			tutorial.SetTutorialShow(TutorialStep.FinishedAll);
		}
	}

	void BuyClicked(GameObject go)
	{
		if (m_iSelected < 0)
			return;
		ShopItem item = m_lItems[m_iSelected];
		bool done = false;
		switch (ShopItems.GetState(item))
		{
			case ShopButtonState.Buy:
				if (item.window == ShopWindow.Supplies)
				{
					int cur, max;
					ShopItems.GetSupplyNum(item.supplyType, item.ID, out cur, out max);
					// Full supplies stop here with a hint and no redraw.
					if (cur >= max)
					{
						labelHint.text = "Already full";
						return;
					}
					done = ShopItems.BuySupply(item);
					if (done)
					{
						uiSupply.UpdateState(item.supplyType, item.ID);
					}
				}
				else
				{
					done = ShopItems.Buy(item);
				}
				break;
			case ShopButtonState.Open:
				// A null drop counts as a failed opening.
				BoxDropOriData drop = ShopItems.OpenBox(item);
				done = drop != null;
				if (done)
				{
					uiBoxInfo.ShowDrop(drop);
				}
				break;
		}
		if (done)
		{
			AudioController.GetInstance().PlaySound(AudioName.get_golds, 1f);
			labelHint.text = item.name + " OK";
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		}
		else
		{
			// Every unsuccessful attempt is reported as a shortage of the item's currency.
			labelHint.text = "Not enough " + item.priceType.ToString();
		}
		UpdateState();
	}

	void EquipClicked(GameObject go)
	{
		if (m_iSelected < 0)
			return;
		AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
		if (ShopItems.Equip(m_lItems[m_iSelected]))
		{
			labelHint.text = m_lItems[m_iSelected].name + " equiped";
			if (m_bTutorial && m_eTutorialStep == UIShopTutorialStep.Step_ScrollWeapon)
			{
				SendTutorialMessage(FSMMessageType.ClickedButtonEquiped);
			}
		}
		UpdateState();
	}

	void UpgradeClicked(GameObject go)
	{
		if (m_iSelected < 0)
			return;
		ShopItem item = m_lItems[m_iSelected];
		// The level is read before Upgrade, so the failure check uses the requirements of the
		// level the gun is still at.
		GunOriData level = GunLoader.GetOwnedGunLevelData(item.ID);
		// The upgrade tutorial is marked as played on any press, whether or not the upgrade
		// succeeds.
		GameDataSave.HasPlayedUpgradWeapon = true;
		GameDataSave.SaveHasPlayedUpgradWeapon(true);
		if (ShopItems.Upgrade(item))
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_upgrade);
			labelHint.text = GunLoader.GetOwnedGunLevelData(item.ID).name + " OK";
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		}
		else
		{
			// A shortage of parts is named first; otherwise the currency is named.
			bool partsShort = UI_Map_BackPackCtrl.GetGoodsNum(level.upgrade_part) < level.upgrade_part_num;
			labelHint.text = "Not enough " + (partsShort ? GoodsLoader.GetGoodsOriData(level.upgrade_part).name : item.priceType.ToString());
		}
		UpdateState();
	}

	void BackClicked(GameObject go)
	{
		AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
		UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Hide);
		// The tutorial message goes out after the hide request.
		if (m_bTutorial && m_eTutorialStep == UIShopTutorialStep.Step_WaitingClickBack)
		{
			SendTutorialMessage(FSMMessageType.ClickedShopBack);
		}
	}
}

/// <summary>
/// 补给页：所选补给的当前数量/上限
/// </summary>
public class UI_Shop_Supply : MonoBehaviour
{
	public UILabel labelNum;

	public void UpdateState(SupplyType type, int ID)
	{
		int cur, max;
		ShopItems.GetSupplyNum(type, ID, out cur, out max);
		labelNum.text = cur + "/" + max;
		// The shop is redrawn only while it is active.
		if (MonoInstance<UI_Shop>.instance != null && MonoInstance<UI_Shop>.instance.gameObject.active)
		{
			MonoInstance<UI_Shop>.instance.UpdateState();
		}
	}
}
