/*
 * Runs the four-tab backpack panel on the map screen: blood, bullets, gun parts, and skins with
 * whisky. Build creates the tab buttons and one item widget per goods type, plus the sell and
 * expand popups, each given a back-reference to this panel. A tab click goes through
 * SetEquipmentType to UpdateState, which shows the widgets of the current tab and hides the rest.
 * Sellable counts are read and written through the static GetGoodsNum and SetGoodsNum, which keep
 * the GameDataSave fields and their saved values in step. Both popups hide themselves after any
 * button and refresh the panel. Build must run before Show, Hide or the button toggles, which use
 * the fields it fills.
 */
using UnityEngine;
using System.Collections.Generic;

//背包：按分页显示物品（血瓶、子弹、枪械配件、皮毛），卖出物品换金币，扩充血瓶和子弹的携带上限
public class UI_Map_BackPackCtrl : MonoBehaviour, UIBase
{
	public UI_Map uiMap;
	public UI_Map_PackSell uiPackSell;
	public UI_Map_PackExpand uiPackExpand;

	public UIButton buttonTabBlood;
	public UIButton buttonTabBullet;
	public UIButton buttonTabGunPart;
	public UIButton buttonTabAniSkin;

	/// <summary>
	/// The selected tab, kept across Hide and Show so that reopening returns to it.
	/// </summary>
	PackWindow equipmentType = PackWindow.Blood;
	/// <summary>
	/// Filled by Build with 2 + 3 + 4 + 6 = 15 widgets, one per goods type in the four arrays.
	/// </summary>
	Dictionary<DropGoodsType, UI_Map_BackPackItem> items = new Dictionary<DropGoodsType, UI_Map_BackPackItem>();

	static readonly DropGoodsType[] BloodGoods = { DropGoodsType.BloodVial, DropGoodsType.BigBloodVial };
	static readonly DropGoodsType[] BulletGoods = { DropGoodsType.PistolAmmo, DropGoodsType.ShotgunAmmo, DropGoodsType.RifleAmmo };
	static readonly DropGoodsType[] GunPartGoods = { DropGoodsType.GunPart1, DropGoodsType.GunPart2, DropGoodsType.GunPart3, DropGoodsType.GunPart4 };
	static readonly DropGoodsType[] AniSkinGoods = { DropGoodsType.DeerSkin, DropGoodsType.FoxSkin, DropGoodsType.CheetahSkin, DropGoodsType.BearSkin, DropGoodsType.WolfSkin, DropGoodsType.WHISKY };

	public void Build()
	{
		// All four tabs share ButtonOnClicked, which tells them apart by GameObject.
		buttonTabBlood = UIBuild.Button(transform, "Pack_TabBlood", ButtonOnClicked);
		buttonTabBullet = UIBuild.Button(transform, "Pack_TabBullet", ButtonOnClicked);
		buttonTabGunPart = UIBuild.Button(transform, "Pack_TabGunPart", ButtonOnClicked);
		buttonTabAniSkin = UIBuild.Button(transform, "Pack_TabAniSkin", ButtonOnClicked);

		BuildItems(BloodGoods);
		BuildItems(BulletGoods);
		BuildItems(GunPartGoods);
		BuildItems(AniSkinGoods);

		uiPackSell = UIBuild.Child<UI_Map_PackSell>(transform, "PackSell");
		// The back-reference lets each popup refresh this panel after its buttons.
		uiPackSell.Build(this);
		uiPackExpand = UIBuild.Child<UI_Map_PackExpand>(transform, "PackExpand");
		uiPackExpand.Build(this);
	}

	void BuildItems(DropGoodsType[] goods)
	{
		for(int i = 0; i < goods.Length; i++){
			// Each widget is the child named "Pack_" plus the enum name, for example
			// "Pack_WolfSkin".
			UI_Map_BackPackItem item = UIBuild.Child<UI_Map_BackPackItem>(transform, "Pack_" + goods[i].ToString());
			UIBuild.Fill(item, 1);
			items[goods[i]] = item;
		}
	}

	public void Show()
	{
		gameObject.active = true;
		// SetEquipmentType does the recursive activation, hides the popups and refreshes the
		// current tab.
		SetEquipmentType(equipmentType);
	}

	public void Hide()
	{
		// The popups are hidden before the whole tree is deactivated.
		uiPackSell.Hide();
		uiPackExpand.Hide();
		gameObject.SetActiveRecursively(false);
	}

	public void EnableButtons()
	{
		// Tabs and every item's buttons are toggled together, so the panel is locked or unlocked
		// as a whole.
		buttonTabBlood.isEnabled = true;
		buttonTabBullet.isEnabled = true;
		buttonTabGunPart.isEnabled = true;
		buttonTabAniSkin.isEnabled = true;
		foreach(UI_Map_BackPackItem item in items.Values){
			item.EnableButtons();
		}
	}

	public void DisableButtons()
	{
		buttonTabBlood.isEnabled = false;
		buttonTabBullet.isEnabled = false;
		buttonTabGunPart.isEnabled = false;
		buttonTabAniSkin.isEnabled = false;
		foreach(UI_Map_BackPackItem item in items.Values){
			item.DisableButtons();
		}
	}

	//切换分页
	public void SetEquipmentType(PackWindow type)
	{
		if(type == PackWindow.Null){
			// Null falls back to the blood tab.
			type = PackWindow.Blood;
		}
		equipmentType = type;
		// Recursive activation also turns on both popups and every item widget. The popups are
		// hidden again at once, and UpdateState hides the widgets of the other tabs.
		gameObject.SetActiveRecursively(true);
		uiPackSell.Hide();
		uiPackExpand.Hide();
		UpdateState();
	}

	DropGoodsType[] GetGoodsOfWindow(PackWindow type)
	{
		switch(type)
		{
			case PackWindow.Bullet:
				return BulletGoods;
			case PackWindow.GunPart:
				return GunPartGoods;
			case PackWindow.AniSkin:
				return AniSkinGoods;
		}
		// Any window other than Bullet, GunPart or AniSkin shows the blood goods.
		return BloodGoods;
	}

	//刷新当前分页的物品
	public void UpdateState()
	{
		DropGoodsType[] shown = GetGoodsOfWindow(equipmentType);
		foreach(KeyValuePair<DropGoodsType, UI_Map_BackPackItem> pair in items){
			// A widget is shown only if its goods type is in the current tab's array.
			if(System.Array.IndexOf(shown, pair.Key) >= 0){
				pair.Value.Show(this, pair.Key);
			}
			else{
				pair.Value.Hide();
			}
		}
	}

	//背包里能卖的物品数量
	public static int GetGoodsNum(DropGoodsType type)
	{
		// Only skins, gun parts and whisky have counts here. Vials, ammo and any other type return
		// 0. BearSkin reads AniSkinBeer.
		switch(type)
		{
			case DropGoodsType.DeerSkin: return GameDataSave.AniSkinDeer;
			case DropGoodsType.CheetahSkin: return GameDataSave.AniSkinCheetah;
			case DropGoodsType.BearSkin: return GameDataSave.AniSkinBeer;
			case DropGoodsType.WolfSkin: return GameDataSave.AniSkinWolf;
			case DropGoodsType.FoxSkin: return GameDataSave.AniSkinFox;
			case DropGoodsType.GunPart1: return GameDataSave.GunPart1;
			case DropGoodsType.GunPart2: return GameDataSave.GunPart2;
			case DropGoodsType.GunPart3: return GameDataSave.GunPart3;
			case DropGoodsType.GunPart4: return GameDataSave.GunPart4;
			case DropGoodsType.WHISKY: return GameDataSave.CollectableBottle;
		}
		return 0;
	}

	public static void SetGoodsNum(DropGoodsType type, int num)
	{
		// The in-memory field and the saved value are set to the same number. Types outside the
		// switch are ignored.
		switch(type)
		{
			case DropGoodsType.DeerSkin: GameDataSave.AniSkinDeer = num; GameDataSave.SaveAniSkinDeer(num); break;
			case DropGoodsType.CheetahSkin: GameDataSave.AniSkinCheetah = num; GameDataSave.SaveAniSkinCheetah(num); break;
			case DropGoodsType.BearSkin: GameDataSave.AniSkinBeer = num; GameDataSave.SaveAniSkinBeer(num); break;
			case DropGoodsType.WolfSkin: GameDataSave.AniSkinWolf = num; GameDataSave.SaveAniSkinWolf(num); break;
			case DropGoodsType.FoxSkin: GameDataSave.AniSkinFox = num; GameDataSave.SaveAniSkinFox(num); break;
			case DropGoodsType.GunPart1: GameDataSave.GunPart1 = num; GameDataSave.SaveGunPart1(num); break;
			case DropGoodsType.GunPart2: GameDataSave.GunPart2 = num; GameDataSave.SaveGunPart2(num); break;
			case DropGoodsType.GunPart3: GameDataSave.GunPart3 = num; GameDataSave.SaveGunPart3(num); break;
			case DropGoodsType.GunPart4: GameDataSave.GunPart4 = num; GameDataSave.SaveGunPart4(num); break;
			case DropGoodsType.WHISKY: GameDataSave.CollectableBottle = num; GameDataSave.SaveCollectableBottle(num); break;
		}
	}

	void ButtonOnClicked(GameObject button)
	{
		// Every click plays the normal button sound before switching tabs.
		AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
		if(button == buttonTabBlood.gameObject){
			SetEquipmentType(PackWindow.Blood);
		}
		else if(button == buttonTabBullet.gameObject){
			SetEquipmentType(PackWindow.Bullet);
		}
		else if(button == buttonTabGunPart.gameObject){
			SetEquipmentType(PackWindow.GunPart);
		}
		else if(button == buttonTabAniSkin.gameObject){
			SetEquipmentType(PackWindow.AniSkin);
		}
	}
}

//卖出物品的确认窗口：一个换 sell_price 金币
public class UI_Map_PackSell : MonoBehaviour
{
	public UILabel labelDescribe;
	public UIButton buttonSellOne;
	public UIButton buttonSellAll;
	public UIButton buttonClose;

	/// <summary>
	/// The panel to refresh after any popup button.
	/// </summary>
	UI_Map_BackPackCtrl uiBackPack;
	DropGoodsType goodsType;

	public void Build(UI_Map_BackPackCtrl _uiBackPack)
	{
		uiBackPack = _uiBackPack;
		labelDescribe = UIBuild.Label(transform, "PackSell_Describe", "");
		buttonSellOne = UIBuild.Button(transform, "PackSell_One", ButtonOnClicked);
		buttonSellAll = UIBuild.Button(transform, "PackSell_All", ButtonOnClicked);
		buttonClose = UIBuild.Button(transform, "PackSell_Close", ButtonOnClicked);
		gameObject.SetActiveRecursively(false);
	}

	public void Show(DropGoodsType type)
	{
		goodsType = type;
		gameObject.SetActiveRecursively(true);
		UpdateState();
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	void UpdateState()
	{
		GoodsOriData data = GoodsLoader.GetGoodsOriData(goodsType);
		// With 2 of the goods and a sell price of 50, this reads "<name> x2  50 gold each".
		labelDescribe.text = data.name + " x" + UI_Map_BackPackCtrl.GetGoodsNum(goodsType).ToString() + "  " + data.sell_price.ToString() + " gold each";
	}

	public void Sell(int num)
	{
		int have = UI_Map_BackPackCtrl.GetGoodsNum(goodsType);
		// The amount is clamped to what is owned: asking 5 with 2 owned sells 2. With nothing
		// owned it returns before any gold, sound or save.
		num = Mathf.Min(num, have);
		if(num <= 0){
			return;
		}
		GoodsOriData data = GoodsLoader.GetGoodsOriData(goodsType);
		// The count drops and is saved before the gold is added and saved, then the money display
		// refreshes.
		UI_Map_BackPackCtrl.SetGoodsNum(goodsType, have - num);
		GameDataSave.AddGold(data.sell_price * num);
		GameDataSave.SaveGold(GameDataSave.Gold);
		AudioController.GetInstance().PlaySound(AudioName.get_golds);
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
	}

	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonSellOne.gameObject){
			Sell(1);
		}
		else if(button == buttonSellAll.gameObject){
			// Sell all passes the current count, so it empties the stack.
			Sell(UI_Map_BackPackCtrl.GetGoodsNum(goodsType));
		}
		else if(button == buttonClose.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
		}
		// Every button, close included, hides the popup and refreshes the panel, so the label here
		// is never redrawn after a sale.
		Hide();
		uiBackPack.UpdateState();
	}
}

//扩充携带上限的确认窗口：按表里的价格，每次增加 expand_num，最多到 max_capacity
public class UI_Map_PackExpand : MonoBehaviour
{
	public UILabel labelDescribe;
	public UIButton buttonExpand;
	public UIButton buttonClose;

	UI_Map_BackPackCtrl uiBackPack;
	DropGoodsType goodsType;

	public void Build(UI_Map_BackPackCtrl _uiBackPack)
	{
		uiBackPack = _uiBackPack;
		labelDescribe = UIBuild.Label(transform, "PackExpand_Describe", "");
		buttonExpand = UIBuild.Button(transform, "PackExpand_OK", ButtonOnClicked);
		buttonClose = UIBuild.Button(transform, "PackExpand_Close", ButtonOnClicked);
		gameObject.SetActiveRecursively(false);
	}

	public void Show(DropGoodsType type)
	{
		goodsType = type;
		gameObject.SetActiveRecursively(true);

		int price, priceType, expandNum, curMax, maxCapacity;
		GetExpandData(out price, out priceType, out expandNum, out curMax, out maxCapacity);
		// With curMax 4, expandNum 2 and maxCapacity 10 this shows "MAX 4 -> 6". With curMax 9 the
		// target is capped at 10. Any price type other than Gem is labelled gold.
		labelDescribe.text = "MAX " + curMax.ToString() + " -> " + Mathf.Min(maxCapacity, curMax + expandNum).ToString()
			+ "  " + price.ToString() + (((PriceType)priceType == PriceType.Gem) ? " gems" : " gold");
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Only shotgun and rifle ammo are mapped, and every other type becomes Pistol.
	/// </summary>
	static BulletType GetBulletType(DropGoodsType type)
	{
		switch(type)
		{
			case DropGoodsType.ShotgunAmmo:
				return BulletType.Shotgun;
			case DropGoodsType.RifleAmmo:
				return BulletType.Rilfe;
		}
		return BulletType.Pistol;
	}

	void GetExpandData(out int price, out int priceType, out int expandNum, out int curMax, out int maxCapacity)
	{
		switch(goodsType)
		{
			case DropGoodsType.BloodVial:
			case DropGoodsType.BigBloodVial:
				{
					// Both vial sizes use BloodLoader data, with true for the big vial.
					bool isMax = goodsType == DropGoodsType.BigBloodVial;
					BloodOriData data = BloodLoader.GetBloodOriData(isMax);
					price = data.price;
					priceType = data.price_type;
					expandNum = data.expand_num;
					maxCapacity = data.max_capacity;
					curMax = isMax ? GameDataSave.MaxBloodMaxNum : GameDataSave.MinBloodMaxNum;
				}
				break;
			// Every non-vial type takes the bullet path, so it reads pistol data unless it is
			// shotgun or rifle ammo.
			default:
				{
					BulletType bulletType = GetBulletType(goodsType);
					BulletOriData data = BulletLoader.GetBulletOriData(bulletType);
					price = data.price;
					priceType = data.price_type;
					expandNum = data.expand_num;
					maxCapacity = data.max_capacity;
					curMax = BulletLoader.GetBulletMaxNum(bulletType);
				}
				break;
		}
	}

	public bool Expand()
	{
		int price, priceType, expandNum, curMax, maxCapacity;
		GetExpandData(out price, out priceType, out expandNum, out curMax, out maxCapacity);
		// At or above the cap it returns false before charging anything.
		if(curMax >= maxCapacity){
			return false;
		}

		//付钱
		if((PriceType)priceType == PriceType.Gem){
			if(GameDataSave.Gem < price){
				UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni("Not enough gems!");
				return false;
			}
			GameDataSave.AddGem(-price);
		}
		else if((PriceType)priceType == PriceType.Gold){
			if(GameDataSave.Gold < price){
				UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni("Not enough gold!");
				return false;
			}
			GameDataSave.AddGold(-price);
		}

		// With curMax 4, expandNum 2 and maxCapacity 5, the new maximum is 5, not 6.
		int newMax = Mathf.Min(maxCapacity, curMax + expandNum);
		switch(goodsType)
		{
			case DropGoodsType.BloodVial:
				GameDataSave.MinBloodMaxNum = newMax;
				GameDataSave.SaveMinBloodMaxNum(newMax);
				break;
			case DropGoodsType.BigBloodVial:
				GameDataSave.MaxBloodMaxNum = newMax;
				GameDataSave.SaveMaxBloodMaxNum(newMax);
				break;
			case DropGoodsType.PistolAmmo:
				GameDataSave.PistolBulletMax = newMax;
				GameDataSave.SavePistolBulletMax(newMax);
				break;
			case DropGoodsType.ShotgunAmmo:
				GameDataSave.ShotgunBulletMax = newMax;
				GameDataSave.SaveShotgunBulletMax(newMax);
				break;
			case DropGoodsType.RifleAmmo:
				GameDataSave.RilfeBulletMax = newMax;
				GameDataSave.SaveRilfeBulletMax(newMax);
				break;
		}
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		return true;
	}

	void ButtonOnClicked(GameObject button)
	{
		// Any button other than OK counts as close. Expand's result is ignored, and the popup
		// hides and the panel refreshes either way.
		if(button == buttonExpand.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			Expand();
		}
		else{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
		}
		Hide();
		uiBackPack.UpdateState();
	}
}
