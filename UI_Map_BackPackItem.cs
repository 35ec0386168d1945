/*
 * Drives one backpack slot on the map screen. Show stores the owning backpack controller and the
 * item kind, activates the slot and calls UpdateState. UpdateState fills the name, count and max
 * labels from loader data and GameDataSave, and decides which of the sell, expand and use buttons
 * are visible. Start routes every button click into ButtonOnClicked, which branches on the clicked
 * button and the stored kind: it opens the sell or expand panels, moves the map to a matching
 * position, opens the weapon shop, or spends a blood vial through UseBloodClicked. The owner
 * reference is only set by Show, so clicks depend on Show having run first.
 */
using UnityEngine;

//背包中的item
public class UI_Map_BackPackItem : MonoBehaviour
{
    /// <summary>
    /// Owning backpack controller, unset until Show runs; the click paths reach the map controller,
    /// the sell and expand panels, SetEquipmentType and the final UpdateState through it.
    /// </summary>
    private UI_Map_BackPackCtrl uiBackPack;

    /// <summary>
    /// The four buttons share one click handler wired in Start and are told apart by comparing
    /// GameObjects.
    /// </summary>
    public UIButton buttonSell;
    public UIButton buttonExpand;
    public UIButton buttonUse;
    /// <summary>
    /// Icon-style button whose normalSprite UpdateState sets to the item's sprite; clicking it
    /// moves the map to a position for most kinds, ammo, vials and WHISKY included, not only skins.
    /// </summary>
    public UIButton buttonAnimalSkin;
    public GameObject objectButtonUse;

    public UISprite spritItem;
    public UILabel labelCurNum;
    /// <summary>
    /// Shown as MAX:n for vials and ammo; the goods cases hide it, and UpdateState never turns it
    /// back on, only Show's recursive activation does.
    /// </summary>
    public UILabel labelMaxNum;
    public UILabel labelName;

    /// <summary>
    /// Item kind set by Show; both click paths switch on it, while UpdateState works from its own
    /// parameter.
    /// </summary>
    DropGoodsType dropGoodType;

    // Use this for initialization
    void Start()
    {
        // Each registration replaces any earlier onClick delegate on that button's listener rather
        // than adding to it.
        UIEventListener.Get(buttonSell.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonExpand.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonUse.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonAnimalSkin.gameObject).onClick = ButtonOnClicked;
    }

    /// <summary>
    /// Order matters: the owner and kind are stored first, then the slot and every child are
    /// activated, undoing anything an earlier UpdateState hid, and only then does UpdateState hide
    /// what this kind should not show.
    /// </summary>
    public void Show(UI_Map_BackPackCtrl _uiBackPack, DropGoodsType _dropType)
    {
        uiBackPack = _uiBackPack;

        this.dropGoodType = _dropType;

        gameObject.SetActiveRecursively(true);

        UpdateState(_dropType);
    }

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Only changes whether the buttons react; which buttons are visible is still decided by
    /// UpdateState.
    /// </summary>
    public void EnableButtons()
    {
        buttonSell.isEnabled = true;
        buttonExpand.isEnabled = true;
        buttonUse.isEnabled = true;
        buttonAnimalSkin.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonSell.isEnabled = false;
        buttonExpand.isEnabled = false;
        buttonUse.isEnabled = false;
        buttonAnimalSkin.isEnabled = false;
    }

    #region//点击消息传递

    /// <summary>
    /// Checks the icon, sell, expand and use buttons in that order; the icon branch plays no sound,
    /// while the other three play the normal button sound before acting.
    /// </summary>
    void ButtonOnClicked(GameObject button)
    {
        //动物皮毛点击，跳到动物皮毛位置
        if (button == buttonAnimalSkin.gameObject)
        {
           
            //动物皮毛预览
            switch (dropGoodType)
            {
                // Each item kind maps to the AnimalSkinMapType of the same meaning, except
                // CheetahSkin, which maps to JaguarSkin; Gold, Diamond and any unlisted kind reach
                // default and do nothing. Placing default before WHISKY does not affect matching,
                // so WHISKY still gets its own call.
                case DropGoodsType.BearSkin:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.BearSkin);
                    break;
                case DropGoodsType.CheetahSkin:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.JaguarSkin);
                    break;
                case DropGoodsType.DeerSkin:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.DeerSkin);
                    break;
                case DropGoodsType.WolfSkin:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.WolfSkin);
                    break;
                case DropGoodsType.FoxSkin:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.FoxSkin);
                    break;

                case DropGoodsType.BloodVial:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.BloodVial);
                    break;
                case DropGoodsType.BigBloodVial:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.BigBloodVial);
                    break;
                case DropGoodsType.PistolAmmo:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.PistolAmmo);
                    break;
                case DropGoodsType.ShotgunAmmo:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.ShotgunAmmo);
                    break;
                case DropGoodsType.RifleAmmo:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.RifleAmmo);
                    break;
                case DropGoodsType.GunPart1:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart1);
                    break;
                case DropGoodsType.GunPart2:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart2);
                    break;
                case DropGoodsType.GunPart3:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart3);
                    break;
                case DropGoodsType.GunPart4:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart4);
                    break;
                default:
                    break;
                case DropGoodsType.WHISKY:
                    uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.WHISKY);
                    break;
            }
        }
        //卖
        else if (button == buttonSell.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            // Hands the stored kind to the backpack's sell panel.
            uiBackPack.uiPackSell.Show(dropGoodType);
        }
        //改装
        else if (button == buttonExpand.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            // Hands the stored kind to the backpack's expand panel.
            uiBackPack.uiPackExpand.Show(dropGoodType);
        }
        else if (button == buttonUse.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            //使用(治疗或者直接装备)


            switch (dropGoodType)
            {
                // Both vial sizes go to UseBloodClicked, which reads dropGoodType itself to pick
                // the size. Kinds with no case here, such as ammo and WHISKY, only get the button
                // sound.
                case DropGoodsType.BloodVial://小血瓶
                case DropGoodsType.BigBloodVial://大血瓶
                    UseBloodClicked();
                    break;
                //装备
                case DropGoodsType.DeerSkin:
                    // For deer skin, the large-vial expand check decides whether the backpack
                    // switches to the blood page, but the tutorial step is shown either way.
                    if (BloodLoader.CanExpand(true))
                    {
                        uiBackPack.SetEquipmentType(PackWindow.Blood);
                    }
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem1_Expand);
                    break;
                case DropGoodsType.FoxSkin:
                    // For fox skin, the switch to the blood page happens every time; only the
                    // tutorial step depends on the small-vial expand check.
                    uiBackPack.SetEquipmentType(PackWindow.Blood);
                    if (BloodLoader.CanExpand(false))
                    {
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem0_Expand);
                    }
                    break;
                case DropGoodsType.CheetahSkin:
                    // Cheetah, bear and wolf skins each switch to the bullet page and show a
                    // tutorial step only when rifle, shotgun or pistol bullet capacity can be
                    // expanded, respectively.
                    uiBackPack.SetEquipmentType(PackWindow.Bullet);
                    if (BulletLoader.CanExpand(BulletType.Rilfe))
                    {
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem2_Expand);
                    }
                    break;
                case DropGoodsType.BearSkin:
                    uiBackPack.SetEquipmentType(PackWindow.Bullet);
                    if (BulletLoader.CanExpand(BulletType.Shotgun))
                    {
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem1_Expand);
                    }
                    break;
                case DropGoodsType.WolfSkin:
                    uiBackPack.SetEquipmentType(PackWindow.Bullet);
                    if (BulletLoader.CanExpand(BulletType.Pistol))
                    {
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem0_Expand);
                    }
                    break;
                case DropGoodsType.GunPart1:
                    // Each of the four gun parts shows a not-supported hint and returns when
                    // IsVeryBadPhone is true; otherwise the map is hidden before the weapon shop
                    // is shown with UIWindows.UIMap in its ShopParam.
                    if (GameSystemSetting.IsVeryBadPhone())
                    {
                        UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
                        return;
                    }
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide);
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Weapon, UIWindows.UIMap));
                    break;
                case DropGoodsType.GunPart2:
                    if (GameSystemSetting.IsVeryBadPhone())
                    {
                        UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
                        return;
                    }
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide);
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Weapon, UIWindows.UIMap));
                    break;
                case DropGoodsType.GunPart3:
                    if (GameSystemSetting.IsVeryBadPhone())
                    {
                        UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
                        return;
                    }
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide);
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Weapon, UIWindows.UIMap));
                    break;
                case DropGoodsType.GunPart4:
                    if (GameSystemSetting.IsVeryBadPhone())
                    {
                        UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
                        return;
                    }
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide);
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Weapon, UIWindows.UIMap));
                    break;
            }
        }

    }

    /// <summary>
    /// Spends one vial of the size given by dropGoodType, so it needs Show to have set that field
    /// first. The final refreshes of the blood display, blood hints and backpack run even when no
    /// vial was spent.
    /// </summary>
    public void UseBloodClicked()
    {
        // During the map tutorial (no tutorial played, map tutorial unfinished, a GameCtrl
        // present), this tells the game controller's state machine that a vial was clicked. It
        // runs before the stock check, so it fires even with no vial left.
        if (!GameDataSave.HasPlayedTutorial && GameDataSave.TutorialMapFinshed == false && GameCtrl.GetInstance()!=null)
        {
            MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedMapUseBlood);
        }

        // isMax picks the large vial and starts true, so only BloodVial uses the small vial's data
        // and counter.
        bool isMax = true;
        switch (this.dropGoodType)
        {
            case DropGoodsType.BloodVial:    //大小血瓶
                isMax = false;
                break;
            case DropGoodsType.BigBloodVial:
                isMax = true;
                break;
        }
        //有血可以加，并且还有血用加
        if ((isMax && GameDataSave.MaxBloodCurNum > 0) || (!isMax && GameDataSave.MinBloodCurNum > 0))
        {
            BloodOriData bloodOriData = BloodLoader.GetBloodOriData(isMax);
            MyPlayerRealtimeData myPlayerRealTimeData = MyPlayerLoader.GetMyPlayerRealtimeData();
            // Healing is capped at max_blood: with current 80, max 100 and recover_blood 50,
            // Mathf.Min(100, 130) gives 100, and a full vial is still spent.
            myPlayerRealTimeData.current_blood = Mathf.Min(myPlayerRealTimeData.max_blood, bloodOriData.recover_blood + myPlayerRealTimeData.current_blood);
            if (isMax)
            {
                // Decrements happen only after the matching count was checked to be above zero, so
                // this path never takes a counter below zero.
                GameDataSave.MaxBloodCurNum--;
            }
            else
            {
                GameDataSave.MinBloodCurNum--;
            }
     
            // Marks in the mission data that blood was used and saves; this is skipped when no
            // MissionCtrl instance exists.
            if (MissionCtrl.GetInstance()!=null)
            {
                MissionCtrl.GetInstance().m_dMissionSpecialData.SetUsedBlood(true);
                MissionCtrl.GetInstance().SaveGameData();
            }
        }
        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
        UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
        // The refresh goes through the owning controller rather than calling this slot's
        // UpdateState directly.
        uiBackPack.UpdateState();
    }

    #endregion

    /// <summary>
    /// First hides sell, use and expand, then each case turns back on only what applies. Vials can
    /// show use and expand, ammo only expand, and skins and gun parts sell plus use when at least
    /// one is held. WHISKY can show only sell, and Gold and Diamond set only the sprite. A kind
    /// with no case leaves all three hidden and the labels as they were.
    /// </summary>
    public void UpdateState(DropGoodsType dropType)
    {
        buttonSell.gameObject.SetActiveRecursively(false);
        buttonUse.gameObject.SetActiveRecursively(false);
        buttonExpand.gameObject.SetActiveRecursively(false);
        switch (dropType)
        {
            //小补血药
            case DropGoodsType.BloodVial:
                {
                    // false selects the small vial's data; the large-vial case passes true.
                    BloodOriData oriData = BloodLoader.GetBloodOriData(false);
                    MyPlayerRealtimeData realdata = MyPlayerLoader.GetMyPlayerRealtimeData();

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.MinBloodCurNum.ToString();
                    labelMaxNum.text = "MAX:" + GameDataSave.MinBloodMaxNum.ToString();

                    //使用和强化按钮
                    if (GameDataSave.MinBloodCurNum > 0 && realdata.current_blood < realdata.max_blood)
                    {
                        // Use appears only with at least one small vial held and the player below
                        // full blood; for example, 2 vials at 100 of 100 blood leaves it hidden.
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    // Expand depends only on BloodLoader's check, not on the vial count.
                    if (BloodLoader.CanExpand(false))
                    {
                        buttonExpand.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.BloodVial);
                    // Every listed case copies the item sprite name onto the icon button so its
                    // normal state shows the item.
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            //大补血药
            case DropGoodsType.BigBloodVial:
                {
                    // true selects the large vial's data, matching the MaxBlood counters read
                    // below.
                    BloodOriData oriData = BloodLoader.GetBloodOriData(true);
                    MyPlayerRealtimeData realdata = MyPlayerLoader.GetMyPlayerRealtimeData();

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.MaxBloodCurNum.ToString();
                    labelMaxNum.text = "MAX:" + GameDataSave.MaxBloodMaxNum.ToString();

                    //使用和强化按钮
                    if (GameDataSave.MaxBloodCurNum > 0 && realdata.current_blood < realdata.max_blood)
                    {
                        // Same rule as the small vial, using the large-vial count.
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    if (BloodLoader.CanExpand(true))
                    {
                        buttonExpand.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.BigBloodVial);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            //手枪子弹
            case DropGoodsType.PistolAmmo:
                {
                    // Ammo shows its count and cap but never sell or use; expand shows only when
                    // BulletLoader allows it for that bullet type.
                    BulletOriData oriData = BulletLoader.GetBulletOriData(BulletType.Pistol);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.PistolBullet.ToString();
                    labelMaxNum.text = "MAX:" + GameDataSave.PistolBulletMax.ToString();

                    //强化按钮
                    if (BulletLoader.CanExpand(BulletType.Pistol))
                    {
                        buttonExpand.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.PistolAmmo);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            //猎枪子弹
            case DropGoodsType.ShotgunAmmo:
                {
                    BulletOriData oriData = BulletLoader.GetBulletOriData(BulletType.Shotgun);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.ShotgunBullet.ToString();
                    labelMaxNum.text = "MAX:" + GameDataSave.ShotgunBulletMax.ToString();

                    //强化按钮
                    if (BulletLoader.CanExpand(BulletType.Shotgun))
                    {
                        buttonExpand.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.ShotgunAmmo);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            //步枪子弹
            case DropGoodsType.RifleAmmo:
                {
                    BulletOriData oriData = BulletLoader.GetBulletOriData(BulletType.Rilfe);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.RilfeBullet.ToString();
                    labelMaxNum.text = "MAX:" + GameDataSave.RilfeBulletMax.ToString();

                    //强化按钮
                    if (BulletLoader.CanExpand(BulletType.Rilfe))
                    {
                        buttonExpand.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.RifleAmmo);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            //动物皮毛
            case DropGoodsType.DeerSkin:
                {
                    // Skins and gun parts take their name from GoodsLoader with the passed kind
                    // and hide the max label, since no cap is shown for them.
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.AniSkinDeer.ToString();
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖和使用按钮
                    if (GameDataSave.AniSkinDeer > 0)
                    {
                        // Sell and use both need at least one held; with zero the slot shows x0
                        // and no action buttons.
                        buttonSell.gameObject.SetActiveRecursively(true);
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.DeerSkin);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            case DropGoodsType.CheetahSkin:
                {
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.AniSkinCheetah.ToString();
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖和使用按钮
                    if (GameDataSave.AniSkinCheetah > 0)
                    {
                        buttonSell.gameObject.SetActiveRecursively(true);
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.CheetahSkin);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            case DropGoodsType.BearSkin:
                {
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.AniSkinBeer.ToString();
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖和使用按钮
                    if (GameDataSave.AniSkinBeer > 0)
                    {
                        buttonSell.gameObject.SetActiveRecursively(true);
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.BearSkin);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            case DropGoodsType.WolfSkin:
                {
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.AniSkinWolf.ToString();
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖和使用按钮
                    if (GameDataSave.AniSkinWolf > 0)
                    {
                        buttonSell.gameObject.SetActiveRecursively(true);
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.WolfSkin);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            case DropGoodsType.FoxSkin:
                {
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.AniSkinFox.ToString();
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖和使用按钮
                    if (GameDataSave.AniSkinFox > 0)
                    {
                        buttonSell.gameObject.SetActiveRecursively(true);
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.FoxSkin);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            case DropGoodsType.GunPart1:
                {
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    // Gun parts follow the skin pattern; their Use opens the weapon shop rather
                    // than equipping anything.
                    labelCurNum.text = "x" + GameDataSave.GunPart1.ToString();
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖和使用按钮
                    if (GameDataSave.GunPart1 > 0)
                    {
                        buttonSell.gameObject.SetActiveRecursively(true);
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart1);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            case DropGoodsType.GunPart2:
                {
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.GunPart2.ToString();
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖和使用按钮
                    if (GameDataSave.GunPart2 > 0)
                    {
                        buttonSell.gameObject.SetActiveRecursively(true);
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart2);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            case DropGoodsType.GunPart3:
                {
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.GunPart3.ToString();
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖和使用按钮
                    if (GameDataSave.GunPart3 > 0)
                    {
                        buttonSell.gameObject.SetActiveRecursively(true);
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart3);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
            case DropGoodsType.GunPart4:
                {
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    labelCurNum.text = "x" + GameDataSave.GunPart4.ToString();
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖和使用按钮
                    if (GameDataSave.GunPart4 > 0)
                    {
                        buttonSell.gameObject.SetActiveRecursively(true);
                        buttonUse.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart4);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                }
                break;
                case DropGoodsType.WHISKY:
                {
                    GoodsOriData oriData = GoodsLoader.GetGoodsOriData(dropType);

                    //初始化数据
                    labelName.text = oriData.name;
                    // The WHISKY count comes from CollectableBottle; only sell can be shown,
                    // matching the missing WHISKY case in the use branch.
                    labelCurNum.text = "x" + GameDataSave.CollectableBottle;
                    labelMaxNum.gameObject.SetActiveRecursively(false);

                    //卖按钮
                    if (GameDataSave.CollectableBottle > 0)
                    {
                        buttonSell.gameObject.SetActiveRecursively(true);
                    }
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.WHISKY);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                    break;
                }
            case DropGoodsType.Gold:
                {
                    // Gold and Diamond change only the icon; the name and count labels keep
                    // whatever an earlier call wrote, and no action button is shown.
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.Gold);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                    break;
                }
            case DropGoodsType.Diamond:
                {
                    spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.Diamond);
                    buttonAnimalSkin.normalSprite = spritItem.spriteName;
                    break;
                }


        }
    }
}
