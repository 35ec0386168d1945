/*
 * ShopItems turns the loader tables into ShopItem rows for one shop window and applies purchases
 * to saved state. GetState decides a row's button from ownership and the player's equipped IDs.
 * Buy and Equip check that state, and BuySupply checks the stock, before acting. In Buy, Upgrade,
 * BuySupply and OpenBox, Pay runs before anything is granted. Each change is followed by the
 * matching loader save, and box openings draw from a weighted drop table and raise open counters.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 商店中的一件商品
/// </summary>
public class ShopItem
{
	public ShopWindow window;
	public int ID;
	public string name;
	public int price;
	public PriceType priceType;
	/// <summary>
	/// The defaults mean no weapon and no supply; clothesType defaults to Head and only means
	/// something for Clothes rows.
	/// </summary>
	public WeaponType weaponType = WeaponType.Null;
	public ClothesType clothesType = ClothesType.Head;
	public SupplyType supplyType = SupplyType.Null;
}

/// <summary>
/// 商店的买卖规则：商品列表、按钮状态、购买、装备、补给、开箱
/// </summary>
public static class ShopItems
{
	public static List<ShopItem> GetItems(ShopWindow window)
	{
		// A new list of new rows is built on every call; a window without a case yields an empty
		// list.
		List<ShopItem> items = new List<ShopItem>();
		switch (window)
		{
			case ShopWindow.Weapon:
				foreach (int id in GunLoader.GetGunKindIDs())
				{
					GunOriData gun = GunLoader.GetGunOriData(id);
					ShopItem item = NewItem(window, id, gun.name, gun.price, gun.price_type);
					GunType gunType = (GunType)gun.gun_type;
					// Shotguns and rifles count as long guns; every other gun type is short.
					item.weaponType = (gunType == GunType.LongGunShotgun || gunType == GunType.LongGunRilfe) ? WeaponType.Gun_Long : WeaponType.Gun_Short;
					items.Add(item);
				}
				foreach (int id in KnifeLoader.GetKnifeKindIDs())
				{
					KnifeOriData knife = KnifeLoader.GetKnifeOriData(id);
					ShopItem item = NewItem(window, id, knife.name, knife.price, knife.price_type);
					item.weaponType = WeaponType.Knife;
					items.Add(item);
				}
				break;
			case ShopWindow.Clothes:
				foreach (int id in ClothesLoader.GetClothesKindIDs())
				{
					ClothesOriData clothes = ClothesLoader.GetClothesOriData(id);
					ShopItem item = NewItem(window, id, clothes.name, clothes.price, clothes.price_type);
					item.clothesType = (ClothesType)clothes.clothesType;
					items.Add(item);
				}
				break;
			case ShopWindow.Supplies:
				// Adds two blood rows with IDs 0 and 1, where ID 1 passes true to GetBloodOriData.
				// Blood and bullet rows may share IDs and are told apart by supplyType.
				for (int i = 0; i < 2; i++)
				{
					BloodOriData blood = BloodLoader.GetBloodOriData(i == 1);
					ShopItem item = NewItem(window, i, blood.name, blood.price, blood.price_type);
					item.supplyType = SupplyType.Blood;
					items.Add(item);
				}
				foreach (int id in BulletLoader.GetBulletKindIDs())
				{
					BulletOriData bullet = BulletLoader.GetBulletOriData(id);
					ShopItem item = NewItem(window, id, bullet.name, bullet.price, bullet.price_type);
					item.supplyType = SupplyType.Bullet;
					items.Add(item);
				}
				break;
			case ShopWindow.Horse:
				foreach (int id in HorseLoader.GetHorseKindIDs())
				{
					HorseOriData horse = HorseLoader.GetHorseOriDataID(id);
					items.Add(NewItem(window, id, horse.name, horse.price, horse.price_type));
				}
				break;
			case ShopWindow.Box:
				foreach (int id in BoxLoader.GetBoxKindIDs())
				{
					BoxOriData box = BoxLoader.GetBoxOriData(id);
					items.Add(NewItem(window, id, box.name, box.price, box.price_type));
				}
				break;
		}
		return items;
	}

	static ShopItem NewItem(ShopWindow window, int id, string name, int price, int priceType)
	{
		ShopItem item = new ShopItem();
		item.window = window;
		item.ID = id;
		item.name = name;
		item.price = price;
		item.priceType = (PriceType)priceType;
		return item;
	}

	public static ShopButtonState GetState(ShopItem item)
	{
		MyPlayerRealtimeData player = MyPlayerLoader.GetMyPlayerRealtimeData();
		bool owned = false;
		bool equiped = false;
		// Supplies and Box rows return before any ownership check. For other rows, equipped wins
		// over owned, and an unowned row with PriceType.Null shows Null. Example: an owned knife
		// matching knife_ID while isUsingGun is true shows Owned, not Equiped.
		switch (item.window)
		{
			case ShopWindow.Weapon:
				if (item.weaponType == WeaponType.Knife)
				{
					owned = KnifeLoader.GetKnifeRealtimeData(item.ID).isOwned;
					equiped = player.knife_ID == item.ID && !player.isUsingGun;
				}
				else
				{
					owned = GunLoader.GetGunRealtimeData(item.ID).isOwned;
					equiped = player.gun_kind_ID == item.ID && player.isUsingGun;
				}
				break;
			case ShopWindow.Clothes:
				owned = ClothesLoader.GetClothesRealtimeData(item.ID).isOwned;
				// A clothes row of a type other than Head, Body or Pants is never shown as
				// equipped.
				switch (item.clothesType)
				{
					case ClothesType.Head:
						equiped = player.head_ID == item.ID;
						break;
					case ClothesType.Body:
						equiped = player.body_ID == item.ID;
						break;
					case ClothesType.Pants:
						equiped = player.pant_ID == item.ID;
						break;
				}
				break;
			case ShopWindow.Horse:
				owned = HorseLoader.GetHorseRealtimeData(item.ID).isOwned;
				equiped = player.horse_ID == item.ID;
				break;
			case ShopWindow.Supplies:
				return ShopButtonState.Buy;
			case ShopWindow.Box:
				return ShopButtonState.Open;
		}
		if (equiped)
			return ShopButtonState.Equiped;
		if (owned)
			return ShopButtonState.Owned;
		return item.priceType == PriceType.Null ? ShopButtonState.Null : ShopButtonState.Buy;
	}

	public static int GetMoney(PriceType priceType)
	{
		// Every price type other than Gem is paid in gold.
		return priceType == PriceType.Gem ? GameDataSave.Gem : GameDataSave.Gold;
	}

	/// <summary>
	/// 付钱：钱不够（或不卖：PriceType.Null）时什么都不改，返回false
	/// </summary>
	public static bool Pay(PriceType priceType, int price)
	{
		// Example: 100 gold against a price of 120 returns false with no change. A price of 0
		// returns true without touching the balance.
		if (priceType == PriceType.Null || GetMoney(priceType) < price)
			return false;
		if (price > 0)
		{
			if (priceType == PriceType.Gem)
			{
				GameDataSave.AddGem(-price);
			}
			else
			{
				GameDataSave.AddGold(-price);
			}
		}
		return true;
	}

	/// <summary>
	/// 买下商品（记为拥有）；钱不够返回false
	/// </summary>
	public static bool Buy(ShopItem item)
	{
		// Supplies rows are excluded here and Box rows have state Open, so neither is bought
		// through Buy; they go through BuySupply and OpenBox.
		if (GetState(item) != ShopButtonState.Buy || item.window == ShopWindow.Supplies)
			return false;
		if (!Pay(item.priceType, item.price))
			return false;
		switch (item.window)
		{
			case ShopWindow.Weapon:
				if (item.weaponType == WeaponType.Knife)
				{
					KnifeLoader.GetKnifeRealtimeData(item.ID).isOwned = true;
					KnifeLoader.SaveKnifeRealTimeData();
				}
				else
				{
					GunRealtimeData gun = GunLoader.GetGunRealtimeData(item.ID);
					gun.isOwned = true;
					// A bought gun starts with the bullet count from GetOwnedGunLevelData, read
					// after the gun is marked owned.
					gun.bulletsNum = GunLoader.GetOwnedGunLevelData(item.ID).bullet_num;
					GunLoader.SaveGunRealTimeData();
				}
				break;
			case ShopWindow.Clothes:
				ClothesLoader.GetClothesRealtimeData(item.ID).isOwned = true;
				ClothesLoader.SaveClothesRealTimeData();
				break;
			case ShopWindow.Horse:
				HorseLoader.GetHorseRealtimeData(item.ID).isOwned = true;
				HorseLoader.SaveHorseRealTimeData();
				break;
		}
		return true;
	}

	/// <summary>
	/// 拥有的枪还没到最高等级
	/// </summary>
	public static bool CanUpgrade(ShopItem item)
	{
		// Knives and non-weapon rows cannot be upgraded.
		if (item.window != ShopWindow.Weapon || item.weaponType == WeaponType.Knife)
			return false;
		GunRealtimeData gun = GunLoader.GetGunRealtimeData(item.ID);
		return gun.isOwned && gun.level < GunLoader.GetGunMaxLevel(item.ID);
	}

	/// <summary>
	/// 升级拥有的枪：付当前等级的升级价和枪械配件，等级+1并保存；到顶、钱或配件不够返回false
	/// </summary>
	public static bool Upgrade(ShopItem item)
	{
		if (!CanUpgrade(item))
			return false;
		// Level data is read before the level rises, so the parts and price are those of the
		// current level.
		GunOriData level = GunLoader.GetOwnedGunLevelData(item.ID);
		int parts = UI_Map_BackPackCtrl.GetGoodsNum(level.upgrade_part);
		// Parts are checked first, and || stops before Pay when they fall short, so no money is
		// taken in that case. Example: 5 parts with 3 needed leaves 2 and raises the level by one.
		if (parts < level.upgrade_part_num || !Pay(item.priceType, level.upgrade_price))
			return false;
		UI_Map_BackPackCtrl.SetGoodsNum(level.upgrade_part, parts - level.upgrade_part_num);
		GunLoader.GetGunRealtimeData(item.ID).level++;
		GunLoader.SaveGunRealTimeData();
		return true;
	}

	/// <summary>
	/// 装备拥有的商品：记入玩家数据，游戏中的玩家随之换上
	/// </summary>
	public static bool Equip(ShopItem item)
	{
		// Only Owned rows pass, so equipping an item that is already equipped or unowned, or a
		// supply or box row, returns false.
		if (GetState(item) != ShopButtonState.Owned)
			return false;
		MyPlayerRealtimeData player = MyPlayerLoader.GetMyPlayerRealtimeData();
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		switch (item.window)
		{
			case ShopWindow.Weapon:
				if (item.weaponType == WeaponType.Knife)
				{
					player.knife_ID = item.ID;
				}
				else
				{
					player.gun_kind_ID = item.ID;
					// A short gun also becomes the pistol; equipping a long gun leaves pistol_ID
					// unchanged.
					if (item.weaponType == WeaponType.Gun_Short)
					{
						player.pistol_ID = item.ID;
					}
				}
				// Choosing a knife switches the player to the knife while the gun IDs stay set.
				player.isUsingGun = item.weaponType != WeaponType.Knife;
				// Live objects change only when GameCtrl exists; the saved choice is written at
				// the end either way.
				if (gameCtrl != null)
				{
					gameCtrl.ChangedWeapon(item.ID, item.weaponType != WeaponType.Knife);
				}
				break;
			case ShopWindow.Clothes:
				switch (item.clothesType)
				{
					case ClothesType.Head:
						player.head_ID = item.ID;
						break;
					case ClothesType.Body:
						player.body_ID = item.ID;
						break;
					case ClothesType.Pants:
						player.pant_ID = item.ID;
						break;
				}
				if (gameCtrl != null && gameCtrl.myPlayer != null)
				{
					CharacterGenerate.GetInstance().ChangePlayerClothes(gameCtrl.myPlayer.gameObject, item.clothesType, item.ID, gameCtrl.myPlayer.gameObject.layer, null);
				}
				break;
			case ShopWindow.Horse:
				player.horse_ID = item.ID;
				if (gameCtrl != null)
				{
					if (gameCtrl.myHorse != null)
					{
						// The horse's look comes from its table src_index. SetHorseParam runs even
						// when no horse is spawned.
						gameCtrl.m_pCharacterGenerate.ChangeHorseMaterial(gameCtrl.myHorse.Root.gameObject, CharacterGenerate.GetHorseConfig(HorseLoader.GetHorseOriDataID(item.ID).src_index), null);
					}
					gameCtrl.SetHorseParam(item.ID);
				}
				break;
		}
		MyPlayerLoader.SaveMyPlayerRealtimeData();
		return true;
	}

	/// <summary>
	/// 补给当前数量与上限
	/// </summary>
	public static void GetSupplyNum(SupplyType type, int ID, out int cur, out int max)
	{
		cur = 0;
		max = 0;
		if (type == SupplyType.Blood)
		{
			// Blood ID 0 reads the small vial counters; any other ID reads the large ones.
			cur = ID == 0 ? GameDataSave.MinBloodCurNum : GameDataSave.MaxBloodCurNum;
			max = ID == 0 ? GameDataSave.MinBloodMaxNum : GameDataSave.MaxBloodMaxNum;
			return;
		}
		// A bullet type without a case leaves both values at 0, so BuySupply treats it as full.
		switch ((BulletType)BulletLoader.GetBulletOriData(ID).bullet_type)
		{
			case BulletType.Pistol:
				cur = GameDataSave.PistolBullet;
				max = GameDataSave.PistolBulletMax;
				break;
			case BulletType.Shotgun:
				cur = GameDataSave.ShotgunBullet;
				max = GameDataSave.ShotgunBulletMax;
				break;
			case BulletType.Rilfe:
				cur = GameDataSave.RilfeBullet;
				max = GameDataSave.RilfeBulletMax;
				break;
		}
	}

	/// <summary>
	/// 买补给：付一次钱得到一个血瓶或一份子弹（buy_num），不超过上限；已满或钱不够返回false
	/// </summary>
	public static bool BuySupply(ShopItem item)
	{
		int cur, max;
		GetSupplyNum(item.supplyType, item.ID, out cur, out max);
		// Checked before paying, so a full stock costs nothing.
		if (cur >= max)
			return false;
		if (!Pay(item.priceType, item.price))
			return false;
		DropGoodsType goods = DropGoodsType.Null;
		int num = 1;
		if (item.supplyType == SupplyType.Blood)
		{
			goods = item.ID == 0 ? DropGoodsType.BloodVial : DropGoodsType.BigBloodVial;
		}
		else
		{
			BulletOriData bullet = BulletLoader.GetBulletOriData(item.ID);
			num = bullet.buy_num;
			switch ((BulletType)bullet.bullet_type)
			{
				case BulletType.Pistol:
					goods = DropGoodsType.PistolAmmo;
					break;
				case BulletType.Shotgun:
					goods = DropGoodsType.ShotgunAmmo;
					break;
				case BulletType.Rilfe:
					goods = DropGoodsType.RifleAmmo;
					break;
			}
		}
		// The amount is capped at the free room at the same price. Example: 95 of 100 with buy_num
		// 10 adds 5. Blood always adds one vial.
		MissionCtrl.AddPlayerGoods(goods, Mathf.Min(num, max - cur));
		return true;
	}

	/// <summary>
	/// 开箱：付钱后按箱子的掉落表得到一件东西；钱不够返回null
	/// </summary>
	public static BoxDropOriData OpenBox(ShopItem item)
	{
		// Payment happens here; GetBoxDrop called on its own grants a drop without any payment.
		if (!Pay(item.priceType, item.price))
			return null;
		return GetBoxDrop(item.ID);
	}

	/// <summary>
	/// 按概率从这种箱子的掉落表中抽一件，给玩家（枪、刀、衣服、马记为拥有，物品放进背包）
	/// </summary>
	public static BoxDropOriData GetBoxDrop(int boxID)
	{
		BoxType boxType = BoxLoader.GetBoxOriData(boxID).boxType;
		List<BoxDropOriData> drops = new List<BoxDropOriData>();
		float sum = 0f;
		foreach (int id in BoxDropLoader.GetBoxDropKindIDs())
		{
			BoxDropOriData drop = BoxDropLoader.GetBoxDropOriData(id);
			if (drop.boxType == boxType)
			{
				drops.Add(drop);
				sum += drop.prob;
			}
		}
		// With no rows for this box type, null is returned before any counter changes.
		if (drops.Count == 0)
			return null;
		// Weighted pick. Example: probs 1 and 3 give a sum of 4, and a roll of 2.5 minus 1 leaves
		// 1.5; minus 3 it drops below zero, so the second row wins. The last row stays as the
		// result when the roll equals the sum.
		float random = Random.Range(0f, sum);
		BoxDropOriData result = drops[drops.Count - 1];
		for (int i = 0; i < drops.Count; i++)
		{
			random -= drops[i].prob;
			if (random < 0f)
			{
				result = drops[i];
				break;
			}
		}
		switch (result.dropType)
		{
			case BoxDropType.Guns:
				GunRealtimeData gun = GunLoader.GetGunRealtimeData(result.item_ID);
				// An already owned gun keeps its bullet count, and the save still runs. Knives,
				// clothes and horses are simply marked owned.
				if (!gun.isOwned)
				{
					gun.isOwned = true;
					gun.bulletsNum = GunLoader.GetOwnedGunLevelData(result.item_ID).bullet_num;
				}
				GunLoader.SaveGunRealTimeData();
				break;
			case BoxDropType.Knifes:
				KnifeLoader.GetKnifeRealtimeData(result.item_ID).isOwned = true;
				KnifeLoader.SaveKnifeRealTimeData();
				break;
			case BoxDropType.Clothes:
				ClothesLoader.GetClothesRealtimeData(result.item_ID).isOwned = true;
				ClothesLoader.SaveClothesRealTimeData();
				break;
			case BoxDropType.Horse:
				HorseLoader.GetHorseRealtimeData(result.item_ID).isOwned = true;
				HorseLoader.SaveHorseRealTimeData();
				break;
			case BoxDropType.Goods:
				// Goods rows add item_num of the goods' drop type to the player.
				MissionCtrl.AddPlayerGoods(GoodsLoader.GetGoodsOriData(result.item_ID).dropGoodsType, result.item_num);
				break;
		}
		// Runs for every successful draw: the box's open count and the daily mission count rise,
		// then box data is saved.
		BoxLoader.GetBoxRealtimeData().AddOpenNum(boxType);
		DailyMissionLoader.GetDailyMissionRealtimeData().AddOpenBox(boxType);
		BoxLoader.SaveBoxRealtimeData();
		return result;
	}

	public static string GetDropName(BoxDropOriData drop)
	{
		switch (drop.dropType)
		{
			case BoxDropType.Guns:
				return GunLoader.GetGunOriData(drop.item_ID).name;
			case BoxDropType.Knifes:
				return KnifeLoader.GetKnifeOriData(drop.item_ID).name;
			case BoxDropType.Clothes:
				return ClothesLoader.GetClothesOriData(drop.item_ID).name;
			case BoxDropType.Horse:
				return HorseLoader.GetHorseOriDataID(drop.item_ID).name;
			case BoxDropType.Goods:
				// Goods names get " x" and the count appended; an unknown drop type gives an empty
				// string.
				return GoodsLoader.GetGoodsOriData(drop.item_ID).name + " x" + drop.item_num;
		}
		return string.Empty;
	}
}
