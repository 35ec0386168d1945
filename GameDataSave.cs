/*
 * Holds the player's saved state as public static fields, each paired with a private _Name key
 * string, and moves values between memory and storage through the ReadX and SaveX helpers
 * inherited from GameDataSaveBase. AwakeLoad runs one InitX per scalar field, passing the key and
 * the field by ref so the stored value replaces the field's initializer. After that, game code
 * reads and writes the fields directly. SaveDatas writes every scalar field back, has each loader
 * class persist its own records, and calls RefreshData last. The int setters assign the field
 * before saving, but most bool setters only write storage, so callers must also set the field.
 * AddGold and AddGem also feed the daily-mission and achievement spend and earn counters.
 */
using UnityEngine;

/// <summary>
/// Every member is static, so all callers share a single copy of this state. The only work done
/// outside plain field transfer is in AddGold, AddGem and SaveDatas.
/// </summary>
public class GameDataSave : GameDataSaveBase
{

    //AssetBundle Scene Versions
    static string AssetBundleSceneVersion_Name = "AssetBundleSceneVersion_Name";
    /// <summary>
    /// Each _Name key in this class is a plain static field, not a const or readonly, because
    /// ReadInt, SaveInt and the other base helpers take the key by ref, and C# only allows that for
    /// assignable variables. This version holds 1 until InitAssetBundleSceneVersion loads the
    /// stored value over it.
    /// </summary>
    public static int AssetBundleSceneVersion = 1;
    //第一次安装游戏
    static string FirstInstallGame_Name = "FirstInstallGame_Name";
    /// <summary>
    /// Starts true. SaveFirstInstallGame writes storage but leaves this field alone, so code that
    /// marks the install as seen must assign the field as well. Otherwise the next SaveDatas writes
    /// the old true back over the key.
    /// </summary>
    public static bool FirstInstallGame = true;
    //最后死亡日期
    static string LastDieDay_Name = "LastDieDay_Name";
    /// <summary>
    /// -1 is what the field holds before any load or save. SaveLastDieDay stores whatever day
    /// number the caller supplies, with no check on its range.
    /// </summary>
    public static int LastDieDay=-1;

    //是否已经点击了 more games 更多游戏
    static string ClickedMoregames_Name = "ClickedMoregames_Name";
    /// <summary>
    /// Like the other bool flags here, it is loaded by its InitX but not updated by its SaveX.
    /// Reads through ReadClickedMoregames therefore return only what was loaded or assigned
    /// directly.
    /// </summary>
    public static bool ClickedMoregames = false;

    //是否已经显示过评价框
    static string ShowedRate_Name = "ShowedRate_Name";
    public static bool ShowedRate = false;

    //是否开了音乐
    static string IsMusicOn_Name = "IsMusicOn_Name";
    /// <summary>
    /// Music, sound effects and notifications all start on. Their ReadX methods return these fields
    /// rather than storage, so a toggle saved only through SaveIsMusicOn is not visible until the
    /// field is also set.
    /// </summary>
    public static bool IsMusicOn = true;
    
    //是否开了音效
    static string IsSFXOn_Name = "IsSFXOn_Name";
    public static bool IsSFXOn = true;

    //是否允许每天定时推送
    static string IsNotificationOn_Name = "IsNotificationOn_Name";
    public static bool IsNotificationOn = true;

    //是否应该复活
    static string ShouldRevival_Name = "ShouldRevival_Name";
    /// <summary>
    /// Loaded by InitShouldRevival near the end of AwakeLoad and saved early in SaveDatas. Neither
    /// order depends on any other field.
    /// </summary>
    public static bool ShouldRevival = false;

    //主线 当前 当前完成ID
    static string MissionMainID_Name = "MissionMainID_Name";
    /// <summary>
    /// Changed through SaveMissionMainID, which updates both this field and storage in one call.
    /// ReadMissionMainID returns this field as it stands.
    /// </summary>
    public static int MissionMainID = 0;

    //是否接受过当前的主线任务
    static string ReceiveCurrentMissionMain_Name = "ReceiveCurrentMissionMain_Name";
    /// <summary>
    /// Stored under ReceiveCurrentMissionMain_Name, so the key does not match the field's spelling.
    /// Its setter SaveReceiveCurrentMissionMain writes storage only and leaves this field at its
    /// old value.
    /// </summary>
    public static bool ReceivedCurMissionMain = false;

    //当前默认的UI标签ID HUD, Story , SideQuest ,Daily
    static string MissionTypeCurrentIndex_Name = "MissionTypeCurrentIndex_Name";
    /// <summary>
    /// No range check is applied here. Any int given to SaveMissionTypeCurrentIndex is kept in the
    /// field and stored as is, including values outside the four tabs listed above.
    /// </summary>
    public static int MissionTypeCurrentIndex = 0;

    //支线 while or until  当前完成ID
    static string MissionBranchID_Name = "MissionBranchID_Name";
    public static int MissionBranchID = 0;
   //是否接受过当前的支线任务
   static string ReceiveCurMissionBranch_Name = "ReceiveCurMissionBranch_Name";
   /// <summary>
   /// Paired with ReceivedCurMissionMain in shape: loaded by InitReceiveCurMissionBranch, but
   /// SaveReceiveCurMissionBranch writes storage without touching this field.
   /// </summary>
   public static bool ReceivedCurMissionBranch = false;

   //已经保存了SpecialMissonData
   static string HasSavedSpecialMissionData_Name = "HasSavedSpecialMissionData_Name";
   /// <summary>
   /// A separate flag from the SpecialMissionData string itself. Writing the string through
   /// SaveSpecialMissionData does not set this flag, so the caller sets both.
   /// </summary>
   public static bool HasSavedSpecialMissionData = false;

   //SpecialMission，主要用于FenceSmash的特殊任务 包括 MissionType , CurNum , RewardType , RewardNum
   static string SpecialMissionData_Name = "SpecialMissionData_Name";

   //Daily Mission比如 枪击30个目标 , 获得5000金币 , 花费1000金币
   static string DailyMissionData_Name = "DailyMissionData_Name";

   //盒子任务进度
   static string BoxRealtimeData_Name = "BoxRealtimeData_Name";


	//金币和钻石
	static string Gold_Name = "Gold_Name";
	/// <summary>
	/// 300 is what Gold holds until InitGold runs. After any AddGold call the field is at least 0,
	/// but SaveGold stores whatever it is given, negatives included.
	/// </summary>
	public static int Gold=300;
	static string Gem_Name = "Gem_Name";
	/// <summary>
	/// Same rules as Gold, with AddGem as the only path that clamps at 0.
	/// </summary>
	public static int Gem=0;

    //枪械
    static string PistolBullet_Name = "PistolBullet_Name";
    /// <summary>
    /// Each current count and its Max are stored under separate keys. Nothing in this class
    /// compares a count with its Max or caps it.
    /// </summary>
    public static int PistolBullet=0;
    static string PistolBulletMax_Name = "PistolBulletMax_Name";
    public static int PistolBulletMax=0;
    static string RilfeBullet_Name = "RilfeBullet_Name";
    public static int RilfeBullet=0;
    static string RilfeBulletMax_Name = "RilfeBulletMax_Name";
    public static int RilfeBulletMax=0;
    static string ShotgunBullet_Name = "ShotgunBullet_Name";
    public static int ShotgunBullet=0;
    static string ShotgunBulletMax_Name = "ShotgunBulletMax_Name";
    public static int ShotgunBulletMax=0;

    //武器实时数据
    static string GunRealTimeData_Name = "GunRealTimeData_Name";
    /// <summary>
    /// Most of these prefixes are not stored alone. The per-item Read and Save methods append the
    /// decimal ID, so the gun prefix with ID 3 becomes the key GunRealTimeData_Name3.
    /// MyPlayerRealTimeData_Name is the one used exactly as written.
    /// </summary>
    static string KnifeRealTimeData_Name = "KnifeRealTimeData_Name";
    static string ClothesRealTimeData_Name = "ClothesRealTimeData_Name";
    static string HorseRealTimeData_Name = "HorseRealTimeData_Name";
    static string MyPlayerRealTimeData_Name = "MyPlayerRealTimeData_Name";
    static string MissionMainRealTimeData_Name = "MissionMainRealTimeData_Name";
    static string MissionBranchRealTimeData_Name = "MissionBranchRealTimeData_Name";
    static string LimitedOfferRealTimeData_Name = "LimitedOfferRealTimeData_Name";

    //玩家死亡后，是否需要恢复到默认状态
    static string PlayerHasBurn_Name = "PlayerHasBurn_Name";
    /// <summary>
    /// Loaded by InitPlayerHasBurn. SavePlayerHasBurn writes only storage, so the field must be
    /// assigned directly for SaveDatas to keep the new value.
    /// </summary>
    public static bool PlayerHasBurn=false;

    //游戏中保存位置，离开游戏时保存，下次进入游戏时读取当前位置
    static string CurrentSceneID_Name = "CurrentSceneID_Name";
    /// <summary>
    /// -1 is the value before loading. SaveCurrentSceneID accepts any int and updates both field
    /// and storage.
    /// </summary>
    public static int CurrentSceneID =-1;
    static string CurrentPlayerPosition_Name = "CurrentPlayerPosition_Name";
    /// <summary>
    /// Position and rotation start at Vector3.zero and are loaded and saved whole through
    /// ReadVector3 and SaveVector3, under their own two keys.
    /// </summary>
    public static Vector3 CurrentPlayerPosition=Vector3.zero;
    static string CurrentPlayerRotation_Name = "CurrentPlayerRotation_Name";
    public static Vector3 CurrentPlayerRotation=Vector3.zero;
    static string PlayerIsOnHorse_Name = "PlayerIsOnHorse_Name";
    /// <summary>
    /// Loaded with the saved scene and pose in AwakeLoad. Its setter does not assign the field,
    /// unlike the neighbouring scene and vector setters.
    /// </summary>
    public static bool PlayerIsOnHorse=false;

    //血药
    static string MinBloodCurNum_Name = "MinBloodCurNum_Name";
    /// <summary>
    /// Current counts start at 0 and the two Max fields start at 5. All four are stored
    /// independently, with no check that a current count stays within its Max.
    /// </summary>
    public static int MinBloodCurNum=0;
    static string MinBloodMaxNum_Name = "MinBloodMaxNum_Name";
    public static int MinBloodMaxNum=5;
    static string MaxBloodCurNum_Name = "MaxBloodCurNum_Name";
    public static int MaxBloodCurNum=0;
    static string MaxBloodMaxNum_Name = "MaxBloodMaxNum_Name";
    public static int MaxBloodMaxNum=5;

    //道具
    static string AniSkinDeer_Name = "AniSkinDeer_Name";
    /// <summary>
    /// The five skin counters are plain ints, each with its own key, Init and Save. AwakeLoad loads
    /// them in a different order from the declarations, which has no effect because none reads
    /// another.
    /// </summary>
    public static int AniSkinDeer=0;
    static string AniSkinWolf_Name = "AniSkinWolf_Name";
    public static int AniSkinWolf=0;
    static string AniSkinFox_Name = "AniSkinFox_Name";
    public static int AniSkinFox=0;
    static string AniSkinBeer_Name = "AniSkinBeer_Name";
    public static int AniSkinBeer=0;
    static string AniSkinCheetah_Name = "AniSkinCheetah_Name";
    public static int AniSkinCheetah=0;

    static string GunPart1_Name = "GunPart1_Name";
    /// <summary>
    /// Unlike the other three parts, GunPart1 starts at 10 rather than 0. This is the value held
    /// until InitGunPart1 runs.
    /// </summary>
    public static int GunPart1=10;
    static string GunPart2_Name = "GunPart2_Name";
    public static int GunPart2=0;
    static string GunPart3_Name = "GunPart3_Name";
    public static int GunPart3=0;
    static string GunPart4_Name = "GunPart4_Name";
    public static int GunPart4=0;

    //收集物数量
    static string CollectableBottle_Name = "CollectableBottle_Name";
    /// <summary>
    /// A single counter with its own key. The per-item collectable records live separately under
    /// CollectableRealTimeData_Name plus an ID.
    /// </summary>
    public static int CollectableBottle=0;

    //收集品实时数据
    static string CollectableRealTimeData_Name = "CollectableRealTimeData_Name";

    //用于FenceSmash临时存档(主线任务选择"my aim are fine"时)
    //血药
    static string MissionSaveBlood_Name = "MissionSaveBlood_Name";
    /// <summary>
    /// These four ints form a separate snapshot from the live blood and bullet fields, under their
    /// own keys. Writing one set never changes the other.
    /// </summary>
    public static int MissionSaveBlood=0;
    //枪械切换调用该方法，需在切换后保存，不可在切换前保存
    //手枪
    static string MissionSavePistolBullet_Name = "MissionSavePistolBullet_Name";
    public static int MissionSavePistolBullet=0;
    static string MissionSaveRilfeBullet_Name = "MissionSaveRilfeBullet_Name";
    public static int MissionSaveRilfeBullet=0;
    static string MissionSaveShotgunBullet_Name = "MissionSaveShotgunBullet_Name";
    public static int MissionSaveShotgunBullet=0;

    //重玩主线任务（用来做成带有‘R’按钮的任务，‘R’按钮像主线任务条上的任何点击一次，就开始重玩当前任务，而且只能重玩当前任务，不能重玩其他任务，除非他们都解锁了）
    static string ReplayMissionID_Name = "ReplayMissionID_Name";
    /// <summary>
    /// Saved through SaveReplayMissionID, which sets field and storage together.
    /// IsReplayMissionMain tells whether this ID is a main or branch mission.
    /// </summary>
    public static int ReplayMissionID=0;
    //标记是否可以重开任务（预防点重玩后，没有重进场景而直接退游戏了，下次再进来时游戏发现这个标记这true,所以就不显示开始任务按钮了，这样任务就状态会bug了）
    static string ShouldReplayMission_Name = "ShouldReplayMission_Name";
    /// <summary>
    /// Its setter SaveShouldReplayMission does not assign this field, so code that sets or clears
    /// the replay mark must assign it directly too.
    /// </summary>
    public static bool ShouldReplayMission=false;
    //当前Replay的这个任务是不是主线任务(是主线任务就bool为true，是支线任务就为flase)
    static string IsReplayMissionMain_Name = "IsReplayMissionMain_Name";
    public static bool IsReplayMissionMain=true;
    //免费奖励的最后一天的日期
    static string LastFreeRewardDay_Name = "LastFreeRewardDay_Name";
    /// <summary>
    /// Both day markers start at -1. Their setters take any int and update field and storage
    /// together.
    /// </summary>
    public static int LastFreeRewardDay=-1;

    //vip 次数的最后一天纪录每天8时刷新
    static string VipRewardDay_Name = "VipRewardDay_Name";
    public static int VipRewardDay=-1;
    //免费奖励次数
    static string FreeRewardTimes_Name = "FreeRewardTimes_Name";
    /// <summary>
    /// Starts at 0. SaveFreeRewardTimes assigns the field and stores it, with no upper limit
    /// applied here.
    /// </summary>
    public static int FreeRewardTimes=0;
    //免费复活需要的具体时间，每3分钟增加1次
    static string FreeRevivalDayTime_Name = "FreeRevivalDayTime_Name";
    /// <summary>
    /// Stored as an int through SaveFreeRevivalDayTime. The every-3-minutes rule in the comment
    /// above is not applied anywhere in this class.
    /// </summary>
    public static int FreeRevivalDayTime=0;
    static string FreeRevivalTimesToday_Name = "FreeRevivalTimesToday_Name";
    public static int FreeRevivalTimesToday=0;

    //Tutorial是否教学过了
    static string HasPlayedTutorial_Name = "HasPlayedTutorial_Name";
    /// <summary>
    /// Each tutorial and hint flag from here on follows the same pattern. It starts false, is
    /// loaded by its InitX, and has a SaveX that writes storage without assigning the field.
    /// </summary>
    public static bool HasPlayedTutorial = false;

    //Tutorial是否教学过骑马
    static string TutorialHasRideHorse_Name = "TutorialHasRideHorse_Name";
    public static bool TutorialHasRideHorse = false;

    //Tutorial第六面教学过了store
    static string TutorialStoreFinshed_Name = "TutorialStoreFinshed_Name";
    public static bool TutorialStoreFinshed = false;

    //Tutorial第六面教学过了map
    static string TutorialMapFinshed_Name = "TutorialMapFinshed_Name";
    public static bool TutorialMapFinshed = false;

    //对枪手枪教学
    static string HasPlayedQuickDrawTutorial_Name = "HasPlayedQuickDrawTutorial_Name";
    public static bool HasPlayedQuickDrawTutorial = false;

    //飞刀教学
    static string HasPlayedDartTutorial_Name = "HasPlayedDartTutorial_Name";
    public static bool HasPlayedDartTutorial = false;

    //21点的金手指
    static string Has21Cheat_Name = "Has21Cheat_Name";
    public static bool Has21Cheat = false;

    //21点的放弃和投降按钮的教学
    static string Has21InsuranceHints_Name = "Has21InsuranceHints_Name";
    public static bool Has21InsuranceHints = false;

    //商店七日寻宝
    static string HasPlayedSevenDailyTutorial_Name = "HasPlayedSevenDailyTutorial_Name";
    public static bool HasPlayedSevenDailyTutorial = false;

    //升级武器教学
    static string HasPlayedUpgradWeapon_Name = "HasPlayedUpgradWeapon_Name";
    public static bool HasPlayedUpgradWeapon = false;
    
    //商店特色商品教学
    static string HasClickedSpecialOffer_Name = "HasClickedSpecialOffer_Name";
    public static bool HasClickedSpecialOffer = false;

    //购买武器教学
    static string HasPlayedBuyWeapon_Name = "HasPlayedBuyWeapon_Name";
    public static bool HasPlayedBuyWeapon = false;

    //关闭放弃教学
    static string HasPlayedCloseGiveUp_Name = "HasPlayedCloseGiveUp_Name";
    public static bool HasPlayedCloseGiveUp = false;

    //Tutorial21点是否教学过了（购买子弹提示出现过）
    static string HasShownBuyBulletTutorial_Name = "HasShownBuyBulletTutorial_Name";
    public static bool HasShownBuyBulletTutorial = false;

    //成就数据
    static string AchievementData_Name = "AchievementData_Name";

    //破手机显示过
    static string HasShowWarningBadPhone_Name = "HasShowWarningBadPhone_Name";
    public static bool HasShowWarningBadPhone = false;

    //每日签到上次领取的是哪一天
    static string DailuBonusRewardDay_Name = "DailuBonusRewardDay_Name";
    /// <summary>
    /// Starts at -1. It is updated through SaveDailuBonusRewardDay, which keeps field and storage
    /// in step.
    /// </summary>
    public static int DailuBonusRewardDay = -1;

    //每日签到设置一个变量，可以取值为 1-6 记录发放到第几天的奖励了 (1-6 代表有签到了 1-6 天，7 代表本周 7 天都签到了，还没回周日)
    //作用：周日的那个奖励只发放一次 (代替ShowDailyBonus和FinishedDailyBonusToday变量，节省程序空间)
    //实际作用：计算方便 例如游戏内判断 DailuBonusHasRewardDays < Days 的话游戏内就要弹出签到机制了
    static string DailuBonusHasRewardDays_Name = "DailuBonusHasRewardDays_Name";
    /// <summary>
    /// Starts at 0. SaveDailuBonusHasRewardDays stores any int, so the 1 to 7 range described above
    /// is kept only by callers.
    /// </summary>
    public static int DailuBonusHasRewardDays = 0;

    //AD数据是第几天进入的
    static string LTO_ShowDay_Name = "LTO_ShowDay_Name";
    /// <summary>
    /// Both LTO day markers start at -1 and have int setters that assign the field before saving
    /// it.
    /// </summary>
    public static int LTO_ShowDay = -1;
    
    //进商店时AD数据第几天显示
    static string LTO_ShowDay_InStore_Name = "LTO_ShowDay_InStore_Name";
    public static int LTO_ShowDay_InStore = -1;

    //是否已经显示过 Hint03
    static string HasPlayedMissionScale_Name = "HasPlayedMissionScale_Name";
    public static bool HasPlayedMissionScale = false;

    //是否已经显示过 ReplayTutorial
    static string HasShowReplayTutorial_Name = "HasShowReplayTutorial_Name";
    public static bool HasShowReplayTutorial = false;

    //是否已经显示过 SideQuestDes
    static string HasShowSideQuestDes_Name = "HasShowSideQuestDes_Name";
    public static bool HasShowSideQuestDes = false;

    //boxhelp
    static string HasShowBoxHelp_Name = "HasShowBoxHelp_Name";
    public static bool HasShowBoxHelp = false;

    //21Help
    static string HasShow21Help_Name = "HasShow21Help_Name";
    public static bool HasShow21Help = false;

    //上次显示SaleItemCanvas的时间，每8小时显示一次
    static string LastShowVipDayTime_Name = "LastShowVipDayTime_Name";
    /// <summary>
    /// Starts at 0. SaveLastShowVipDayTime stores the caller's value, and no 8-hour interval is
    /// computed in this class.
    /// </summary>
    public static int LastShowVipDayTime=0;
    /// <summary>
    /// 在脚本的Awake读
    /// </summary>
    public static void AwakeLoad()
    {
        //AssetBundle Scene Versions
        InitAssetBundleSceneVersion();

        //是否第一次安装
        InitFirstInstallGame();

        //Load是否点了 more games 更多游戏
        InitClickedMoregames();

        //是否打开过评价对话框
        InitShowedRate();

        // The three settings loaders sit together. Each overwrites its field's default of true
        // only through ReadBool.
        InitIsMusicOn();
        InitIsSFXOn();
        InitIsNotificationOn();

        //任务
        InitMissionMainID();
        InitMissionBranchID();
        InitMissionTypeCurrentIndex();
        InitReceiveCurrentMissionMain();
        InitReceiveCurMissionBranch();
        InitHasSavedSpecialMissionData();

        //金币钻石
        InitGold();
        InitGem();

        //道具（卡通皮肤）
        InitAniSkinBeer();
        InitAniSkinCheetah();
        InitAniSkinDeer();
        InitAniSkinFox();
        InitAniSkinWolf();

        //gun collect
        InitGunPart1();
        InitGunPart2();
        InitGunPart3();
        InitGunPart4();

        InitCollectableBottle();

        //道具（药剂）
        InitMinBloodCurNum();
        InitMinBloodMaxNum();
        InitMaxBloodCurNum();
        InitMaxBloodMaxNum();

        //枪支
        InitPistolBullet();
        InitPistolBulletMax();
        InitRilfeBullet();
        InitRilfeBulletMax();
        InitShotgunBullet();
        InitShotgunBulletMax();

        //保存的任意位置
        InitPlayerHasBurn();
        InitCurrentSceneID();
        InitCurrentPlayerPosition();
        InitCurrentPlayerRotation();
        InitPlayerIsOnHorse();

        //Fence Smash专用的存储方式
        InitMissionSaveBlood();
        InitMissionSavePistolBullet();
        InitMissionSaveRilfeBullet();
        InitMissionSaveShotgunBullet();

        // The three replay fields are loaded in a different order from their declarations, which
        // is harmless because each Init is independent.
        InitReplayMissionID();
        InitIsReplayMissionMain();
        InitShouldReplayMission();		

        //引导教学
        InitHasPlayedTutorial();

        InitHasPlayedUpgradWeapon();

        InitHasClickedSpecialOffer();

        InitHasPlayedBuyWeapon();

        InitHasPlayedCloseGiveUp();

        //Tutorial是否教学过骑马
        InitTutorialHasRideHorse();

        //Tutorial第六面教学过了store
        InitTutorialStoreFinshed();

        //Tutorial第六面教学过了map
        InitTutorialMapFinshed();

        //枪法教学
        InitHasPlayedQuickDrawTutorial();

        //飞刀教学
        InitHasPlayedDartTutorial();

        //七日寻宝
        InitHasPlayedSevenDailyTutorial();
        
        //购买子弹提示
        InitHasShownBuyBulletTutorial();

        //21点的金手指
        InitHas21Cheat();

        //21点的放弃和投降按钮的教学
        InitHas21InsuranceHints();

        //是否显示破手机警告
        InitHasShowWarningBadPhone();

        //2014年7月28日 新增总是复活的开关
        InitShouldRevival();

        //2014年7月29日 新增 显示宝箱答疑
        InitHasShowBoxHelp();
        InitHasShow21Help();


        //2014年8月1日 新增 每日签到
        InitDailuBonusRewardDay();

        //2014年8月2日 新增 LTODay
        InitLTO_ShowDay();

        //2014年8月26日 新增 LTO_ShowDay_InStore
        InitLTO_ShowDay_InStore();

        InitLastDieDay();

        //2014年8月2日 新增 LTODay
        InitLastFreeRewardDay();

        InitVipRewardDay();

        InitFreeRewardTimes();

        InitFreeRevivalDayTime();

        InitLastShowVipDayTime();

        InitFreeRevivalTimesToday();

        InitDailuBonusHasRewardDays();

        InitHasPlayedMissionScale();

        InitHasShowReplayTutorial();

        InitHasShowSideQuestDes();
    }

    /// <summary>
    /// 保存数据 放在 切换组件时 需要保存
    /// </summary>
    public static void SaveDatas()
    {
        //AssetBundle Scene Versions
        SaveAssetBundleSceneVersion(AssetBundleSceneVersion);

        //第一次安装
        SaveFirstInstallGame(FirstInstallGame);

        SaveClickedMoregames(ClickedMoregames);

        SaveShowedRate (ShowedRate);

        // Passing the fields back to their own setters keeps them unchanged. The bool setters here
        // then simply write those same values to storage.
        SaveIsMusicOn(IsMusicOn);
        SaveIsSFXOn(IsSFXOn);
        SaveIsNotificationOn(IsNotificationOn);

        SaveShouldRevival(ShouldRevival);

        SaveHasShowBoxHelp(HasShowBoxHelp);   
        SaveHasShow21Help(HasShow21Help);

        //任务
        SaveMissionMainID (MissionMainID);
        SaveMissionBranchID(MissionBranchID);
        SaveMissionTypeCurrentIndex(MissionTypeCurrentIndex);
        SaveReceiveCurrentMissionMain(ReceivedCurMissionMain);
        SaveReceiveCurMissionBranch(ReceivedCurMissionBranch);
        SaveHasSavedSpecialMissionData(HasSavedSpecialMissionData);

		
        //金钱和钻石
        SaveGold (Gold);
        SaveGem (Gem);

        //道具 卡通皮肤
        SaveAniSkinBeer (AniSkinBeer);
        SaveAniSkinCheetah (AniSkinCheetah);
        SaveAniSkinDeer (AniSkinDeer);
        SaveAniSkinFox (AniSkinFox);
        SaveAniSkinWolf (AniSkinWolf);

        SaveGunPart1(GunPart1);
        SaveGunPart2(GunPart2);
        SaveGunPart3(GunPart3);
        SaveGunPart4(GunPart4);

        SaveCollectableBottle(CollectableBottle);

        //道具 药剂
        SaveMinBloodCurNum (MinBloodCurNum);
        SaveMinBloodMaxNum (MinBloodMaxNum);
        SaveMaxBloodCurNum (MaxBloodCurNum);
        SaveMaxBloodMaxNum (MaxBloodMaxNum);

        //枪支
        SavePistolBullet (PistolBullet);
        SavePistolBulletMax (PistolBulletMax);
        SaveRilfeBullet (RilfeBullet);
        SaveRilfeBulletMax (RilfeBulletMax);
        SaveShotgunBullet (ShotgunBullet);
        SaveShotgunBulletMax (ShotgunBulletMax);

        //保存的任意位置
        SavePlayerHasBurn (PlayerHasBurn);
        SaveCurrentSceneID (CurrentSceneID);
        SaveCurrentPlayerPosition (CurrentPlayerPosition);
        SaveCurrentPlayerRotation (CurrentPlayerRotation);
        SavePlayerIsOnHorse (PlayerIsOnHorse);

        //Fence Smash专用的存储方式
        SaveMissionSaveBlood (MissionSaveBlood);
        SaveMissionSavePistolBullet (MissionSavePistolBullet);
        SaveMissionSaveRilfeBullet (MissionSaveRilfeBullet);
        SaveMissionSaveShotgunBullet (MissionSaveShotgunBullet);

        // The replay fields are saved in the same order as AwakeLoad loads them. Each key is
        // separate, so order has no effect on the stored result.
        SaveReplayMissionID (ReplayMissionID);
        SaveIsReplayMissionMain (IsReplayMissionMain);
        SaveShouldReplayMission (ShouldReplayMission);		
		
		//引导教学
		SaveHasPlayedTutorial(HasPlayedTutorial);
        SaveHasPlayedUpgradWeapon(HasPlayedUpgradWeapon);
        SaveHasClickedSpecialOffer(HasClickedSpecialOffer);
        SaveHasPlayedBuyWeapon(HasPlayedBuyWeapon);
        SaveHasPlayedCloseGiveUp(HasPlayedCloseGiveUp);

        //Tutorial是否教学过骑马
        SaveTutorialHasRideHorse(TutorialHasRideHorse);

        //Tutorial第六面教学过了store
        SaveTutorialStoreFinshed(TutorialStoreFinshed);

        //Tutorial第六面教学过了map
        SaveTutorialMapFinshed(TutorialMapFinshed);

        //枪法教学
        SaveHasPlayedQuickDrawTutorial(HasPlayedQuickDrawTutorial);

        //飞刀教学
        SaveHasPlayedDartTutorial(HasPlayedDartTutorial);

        //七日寻宝
        SaveHasPlayedSevenDailyTutorial(HasPlayedSevenDailyTutorial);
        
        //购买子弹提示
        SaveHasShownBuyBulletTutorial(HasShownBuyBulletTutorial);

        //21点的金手指
        SaveHas21Cheat(Has21Cheat);

        //21点的放弃和投降按钮的教学
        SaveHas21InsuranceHints(Has21InsuranceHints);


        //是否显示破手机警告
        SaveHasShowWarningBadPhone(HasShowWarningBadPhone);

        //2014年8月1日 新增 每日签到
        SaveDailuBonusRewardDay(DailuBonusRewardDay);

        //2014年8月2日 新增 LTODay
        SaveLTO_ShowDay(LTO_ShowDay);

        //2014年8月26日 新增 LTO_ShowDay_InStore
        SaveLTO_ShowDay_InStore(LTO_ShowDay_InStore);        

        SaveLastDieDay(LastDieDay);

        //2014年8月2日 新增 LTODay
        SaveLastFreeRewardDay(LastFreeRewardDay);

        SaveVipRewardDay(VipRewardDay);

        SaveFreeRewardTimes(FreeRewardTimes);

        SaveFreeRevivalDayTime(FreeRevivalDayTime);

        SaveLastShowVipDayTime(LastShowVipDayTime);

        SaveFreeRevivalTimesToday(FreeRevivalTimesToday);

        SaveDailuBonusHasRewardDays(DailuBonusHasRewardDays);

        SaveHasPlayedMissionScale(HasPlayedMissionScale);

        SaveHasShowReplayTutorial(HasShowReplayTutorial);

        SaveHasShowSideQuestDes(HasShowSideQuestDes);

        // Each loader call below is preceded by a log line naming it, so the console shows how far
        // the sequence got if one of these calls throws.
        Debug.Log("SaveDatas RealtTime data");
        Debug.Log("GunLoader");
        // The loader saves run only after every scalar SaveX above has been called, so all scalar
        // values are written by the time any loader runs.
        GunLoader.SaveGunRealTimeData();
        Debug.Log("KnifeLoader");
        KnifeLoader.SaveKnifeRealTimeData();
        Debug.Log("CollectableLoader");
        CollectableLoader.SaveCollectableRealTimeData();
        Debug.Log("ClothesLoader");
        ClothesLoader.SaveClothesRealTimeData();
        Debug.Log("LimitedOfferLoader");
        LimitedOfferLoader.SaveLimitedOfferRealTimeData();
        Debug.Log("HorseLoader");
        HorseLoader.SaveHorseRealTimeData();
        Debug.Log("MyPlayerLoader");
        MyPlayerLoader.SaveMyPlayerRealtimeData();
        Debug.Log("MissionBranchLoader");
        MissionBranchLoader.SaveMissionBranchRealTimeData();
        Debug.Log("MissionMainLoader");
        MissionMainLoader.SaveMissionMainRealTimeData();
        Debug.Log("DailyMissionLoader");
        DailyMissionLoader.SaveDailyMissionRealTimeData();
        Debug.Log("BoxLoader");
        BoxLoader.SaveBoxRealtimeData();

        Debug.Log("AchievementLoader");
        AchievementLoader.SaveAchievementRealTimeData();
		
		// RefreshData comes after the loaders, so it runs once the loader saves below have been
		// issued.
		Debug.Log("RefreshData");

        //最后才刷新NGUI数据哈
        RefreshData();

        // Printed only when every call above has returned without an exception.
        Debug.Log("SaveDatas********8Finisheds*******");

    }

    /// <summary>
    /// AssetBundle Scene Versions
    /// </summary>
    static void InitAssetBundleSceneVersion()
    {                
        // The field is passed by ref so ReadInt can write the stored value straight into
        // AssetBundleSceneVersion.
        ReadInt(ref AssetBundleSceneVersion_Name , ref AssetBundleSceneVersion);
    }

    /// <summary>
    /// Assigns the field first and then saves that field, so memory and storage match after the
    /// call.
    /// </summary>
    public static void SaveAssetBundleSceneVersion( int value)
    {
        AssetBundleSceneVersion = value;
        SaveInt(ref AssetBundleSceneVersion_Name, AssetBundleSceneVersion);
    }

    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 第一次安装游戏
    /// </summary>
    public static void InitFirstInstallGame()
    {
        // Reads into FirstInstallGame by ref, replacing its initial true with whatever ReadBool
        // produces for this key.
        ReadBool(ref FirstInstallGame_Name, ref FirstInstallGame);
    }

    /// <summary>
    /// Returns the in-memory field, not storage. It reflects the last InitFirstInstallGame or
    /// direct assignment, not a later SaveFirstInstallGame call.
    /// </summary>
    public static bool ReadFirstInstallGame()
    {
        return FirstInstallGame;
    }

    /// <summary>
    /// Writes only storage. FirstInstallGame keeps its old value until someone assigns it.
    /// </summary>
    public static void SaveFirstInstallGame(bool value)
    {
        SaveBool(ref FirstInstallGame_Name, value);
    }


    /// <summary>
    /// 最后一天死亡时间
    /// </summary>
    static void InitLastDieDay()
    {
        ReadInt(ref LastDieDay_Name, ref LastDieDay);
    }

    /// <summary>
    /// Like every int setter in this class, it assigns the field before saving, so the save reads
    /// back the value just given.
    /// </summary>
    public static void SaveLastDieDay(int value)
    {
        LastDieDay = value;
        SaveInt(ref LastDieDay_Name, LastDieDay);
    }


    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 是否已经点击了more games
    /// </summary>
    public static void InitClickedMoregames()
    {
        ReadBool(ref ClickedMoregames_Name, ref ClickedMoregames);
    }

    /// <summary>
    /// Returns the field only. There is no fresh read from storage.
    /// </summary>
    public static bool ReadClickedMoregames()
    {
        return ClickedMoregames;
    }

    /// <summary>
    /// Storage-only write. The field and ReadClickedMoregames keep reporting the old state until
    /// the field is set.
    /// </summary>
    public static void SaveClickedMoregames(bool value)
    {
        SaveBool(ref ClickedMoregames_Name, value);
    }

    //是否已经显示过评价
    public static void InitShowedRate()
    {
        ReadBool(ref ShowedRate_Name, ref ShowedRate);
    }

    /// <summary>
    /// Returns ShowedRate as loaded or as last assigned directly.
    /// </summary>
    public static bool ReadShowedRate()
    {
        return ShowedRate;
    }

    /// <summary>
    /// Writes storage only, like the other bool setters. ShowedRate itself is unchanged here.
    /// </summary>
    public static void SaveShowedRate(bool value)
    {
        SaveBool(ref ShowedRate_Name, value);
    }

    ///--------------------------

    /// <summary>
    /// 是否开音乐
    /// </summary>
    public static void InitIsMusicOn()
    {
        ReadBool(ref IsMusicOn_Name, ref IsMusicOn);
    }

    /// <summary>
    /// Returns the field, so it reports music as on until InitIsMusicOn loads a stored value or
    /// code assigns IsMusicOn.
    /// </summary>
    public static bool ReadIsMusicOn()
    {
        return IsMusicOn;
    }

    /// <summary>
    /// Calling only this leaves IsMusicOn, and so ReadIsMusicOn, at the previous value. Set the
    /// field as well so SaveDatas does not revert the key.
    /// </summary>
    public static void SaveIsMusicOn(bool value)
    {
        SaveBool(ref IsMusicOn_Name, value);
    }


    /// <summary>
    /// 是否开音效
    /// </summary>
    public static void InitIsSFXOn()
    {
        ReadBool(ref IsSFXOn_Name, ref IsSFXOn);
    }

    public static bool ReadIsSFXOn()
    {
        return IsSFXOn;
    }

    /// <summary>
    /// Same storage-only rule as SaveIsMusicOn, applied to the sound-effects key.
    /// </summary>
    public static void SaveIsSFXOn(bool value)
    {
        SaveBool(ref IsSFXOn_Name, value);
    }


    /// <summary>
    /// 是否开每天定时推送
    /// </summary>
    public static void InitIsNotificationOn()
    {
        ReadBool(ref IsNotificationOn_Name, ref IsNotificationOn);
    }

    public static bool ReadIsNotificationOn()
    {
        return IsNotificationOn;
    }

    /// <summary>
    /// Same storage-only rule, applied to the notification key.
    /// </summary>
    public static void SaveIsNotificationOn(bool value)
    {
        SaveBool(ref IsNotificationOn_Name, value);
    }


    /// <summary>
    /// 是否总是可以复活
    /// </summary>
    public static void InitShouldRevival()
    {
        ReadBool(ref ShouldRevival_Name, ref ShouldRevival);
    }

    /// <summary>
    /// Storage-only. ShouldRevival has no ReadX, so callers read the field directly and must assign
    /// it themselves.
    /// </summary>
    public static void SaveShouldRevival(bool value)
    {
        SaveBool(ref ShouldRevival_Name, value);
    }


    ///------------------
    /// <summary>
    /// 任务
    /// </summary>
    static void InitMissionMainID()
    {
        ReadInt(ref MissionMainID_Name, ref MissionMainID);
    }

    public static int ReadMissionMainID()
    {
        return MissionMainID;
    }

    /// <summary>
    /// Sets MissionMainID and stores it. Any int is accepted, with no check against known mission
    /// IDs.
    /// </summary>
    public static void SaveMissionMainID( int value)
    {
        MissionMainID = value;
        SaveInt(ref MissionMainID_Name, MissionMainID);
    }

    public static void InitReceiveCurrentMissionMain()
    {
        ReadBool(ref ReceiveCurrentMissionMain_Name, ref ReceivedCurMissionMain);
    }

    /// <summary>
    /// Writes under ReceiveCurrentMissionMain_Name without touching ReceivedCurMissionMain.
    /// </summary>
    public static void SaveReceiveCurrentMissionMain( bool value)
    {
        SaveBool(ref ReceiveCurrentMissionMain_Name, value);
    }

    static void InitMissionTypeCurrentIndex( )
    {
        ReadInt(ref MissionTypeCurrentIndex_Name, ref MissionTypeCurrentIndex);
    }

    /// <summary>
    /// Sets the tab index and stores it. This is the method the tab switcher's value passes through
    /// unchecked.
    /// </summary>
    public static void SaveMissionTypeCurrentIndex( int value)
    {
        MissionTypeCurrentIndex = value;
        SaveInt(ref MissionTypeCurrentIndex_Name, MissionTypeCurrentIndex);
    }

    static void InitMissionBranchID()
    {
        ReadInt(ref MissionBranchID_Name, ref MissionBranchID);
    }

    public static int ReadMissionBranchID()
    {
        return MissionBranchID;
    }

    /// <summary>
    /// Mirrors SaveMissionMainID for branch missions, updating field and storage together.
    /// </summary>
    public static void SaveMissionBranchID( int value)
    {
        MissionBranchID = value;
        SaveInt(ref MissionBranchID_Name, MissionBranchID);
    }

    public static void InitReceiveCurMissionBranch()
    {
        ReadBool(ref ReceiveCurMissionBranch_Name, ref ReceivedCurMissionBranch);
    }

    /// <summary>
    /// Storage-only write of the branch received flag. ReceivedCurMissionBranch is left as it was.
    /// </summary>
    public static void SaveReceiveCurMissionBranch( bool value)
    {
        SaveBool(ref ReceiveCurMissionBranch_Name, value);
    }

    public static void InitHasSavedSpecialMissionData()
    {
        ReadBool(ref HasSavedSpecialMissionData_Name, ref HasSavedSpecialMissionData);
    }

    /// <summary>
    /// Storage-only write. HasSavedSpecialMissionData must be assigned by the caller too.
    /// </summary>
    public static void SaveHasSavedSpecialMissionData(bool value)
    {
        SaveBool(ref HasSavedSpecialMissionData_Name,value);
    }

    /// <summary>
    /// This string has no backing field in this class. It goes straight from storage into the
    /// caller's variable, which ReadString fills through the ref parameter.
    /// </summary>
    public static void ReadSpecialMissionData(ref string value)
    {
        ReadString(ref SpecialMissionData_Name, ref value);
    }

    /// <summary>
    /// Writes only the string. Setting HasSavedSpecialMissionData is a separate call.
    /// </summary>
    public static void SaveSpecialMissionData(ref string value)
    {
        SaveString(ref SpecialMissionData_Name, ref value);
    }

    //////////////////////
    /// <summary>
    ///  Daily mission
    /// </summary>
    public static void ReadDailyMissionData(ref string value)
    {
        // Same direct storage-to-caller path as ReadSpecialMissionData, under
        // DailyMissionData_Name. AwakeLoad never calls it.
        ReadString(ref DailyMissionData_Name, ref value);
    }

    public static void SaveDailyMissionData(ref string value)
    {
        SaveString(ref DailyMissionData_Name, ref value);
    }

    /////////////////////
    /// <summary>
    /// 宝箱
    /// </summary>
    public static void ReadBoxRealtimeData(ref string value)
    {
        // Box progress is a single string under BoxRealtimeData_Name, read into the caller's
        // variable with no field kept here.
        ReadString(ref BoxRealtimeData_Name, ref value);
    }

    public static void SaveBoxRealtimeData(ref string value)
    {
        SaveString(ref BoxRealtimeData_Name, ref value);
    }


	//////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 读取金币
	/// </summary>
	static void InitGold()
	{
		// Reads the stored balance into Gold by ref. The initial 300 is what Gold holds until this
		// runs.
		ReadInt(ref Gold_Name , ref Gold);
	}
	
	/// <summary>
	/// No clamp here; only AddGold enforces the floor of 0. A negative value passed straight to
	/// this method is kept and stored.
	/// </summary>
	public static void SaveGold(int value)
	{
		Gold = value;
		SaveInt(ref Gold_Name , Gold);
	}
	
	
	/// <summary>
	/// Adds a signed amount to Gold. A negative amount counts as spending toward the daily mission
	/// and achievement; zero or a positive amount counts as earning. The result is then clamped at
	/// 0 and saved.
	/// </summary>
	public static void AddGold(int addnum)
	{
        // The balance changes before the branch, so the clamp and final save below both see the
        // new total.
        Gold = Gold + addnum;

		//检查任务
		if(addnum<0)
		{
            // Spending is counted from the requested amount, not from what the balance covered.
            // With Gold at 300 and addnum -500, hasSpendGold grows by 500 while the clamp leaves
            // the balance at 0.
            DailyMissionLoader.GetDailyMissionRealtimeData().hasSpendGold = DailyMissionLoader.GetDailyMissionRealtimeData().hasSpendGold + Mathf.Abs(addnum);

			// Re-checks the mission-scale button after every spend. This reaches through
			// UI_Manage's instance and its uiPlayingUICreator each time gold goes down.
			UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();

			//花费100W金币的stats recorded
            AchievementLoader.GetAchievementRealtimeData().spend_gold = AchievementLoader.GetAchievementRealtimeData().spend_gold + Mathf.Abs(addnum);

		}
		else
		{
			//保存数据
			SaveGold(Gold);

			//在金币上升的时候才会累积的统计
            AchievementLoader.GetAchievementRealtimeData().earn_gold = AchievementLoader.GetAchievementRealtimeData().earn_gold + addnum;

		}
		
		//不能小于0
		if(Gold < 0 )
		{
			// Reached after a spend larger than the balance, or when Gold was already negative.
			// For example, 300 - 500 = -200 becomes 0.
			Gold = 0;
		}
		// Runs on every call, so a positive amount is saved twice: once in the else branch and
		// once here. An addnum of 0 takes the else branch and saves without changing the balance.
		SaveGold(Gold);
	}
	
	
	
	//////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 读取钻石
	/// </summary>
	static void InitGem()
	{
		ReadInt(ref Gem_Name , ref Gem);
	}
	
	public static void SaveGem(int value)
	{
		Gem = value;
		SaveInt(ref Gem_Name , Gem);
    }
	
	/// <summary>
	/// Same flow as AddGold, for gems. Spending updates hasSpendGem and spend_gem by the absolute
	/// amount and re-checks the mission button. Earning updates earn_gem. The result is clamped at
	/// 0 and saved last.
	/// </summary>
	public static void AddGem(int addnum)
	{
        Gem = Gem + addnum;

        //检查任务
        if (addnum < 0)
        {
            // With Gem at 20 and addnum -50, hasSpendGem grows by 50 even though the clamp below
            // stores 0.
            DailyMissionLoader.GetDailyMissionRealtimeData().hasSpendGem = DailyMissionLoader.GetDailyMissionRealtimeData().hasSpendGem + Mathf.Abs(addnum);

            UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();

            //花费100W钻石
            AchievementLoader.GetAchievementRealtimeData().spend_gem = AchievementLoader.GetAchievementRealtimeData().spend_gem + Mathf.Abs(addnum);

        }
        else
        {
            //保存数据
            SaveGem(Gem);

            //在钻石上升的时候才会累积的统计
            AchievementLoader.GetAchievementRealtimeData().earn_gem = AchievementLoader.GetAchievementRealtimeData().earn_gem + addnum;

        }

        //不能小于0
        if (Gem < 0)
        {
            Gem = 0;
        }
        // The final save covers every path, including the clamped one. A positive amount is
        // therefore written twice.
        SaveGem(Gem);
    }
	
	
	//////////////////////////////////////////////////////////////////////////
	//小手枪的子弹	
	static void InitPistolBullet()
	{
		ReadInt(ref PistolBullet_Name , ref PistolBullet);
	}
	
	/// <summary>
	/// Returns the in-memory count. Changes made with SavePistolBullet show up here at once,
	/// because that setter assigns the field.
	/// </summary>
	public static int ReadPistolBullet()
	{
		return PistolBullet;
	}	
	
	public static void SavePistolBullet( int value)
	{
		PistolBullet = value;
		SaveInt(ref PistolBullet_Name , PistolBullet);
	}

	//-------
	static void InitPistolBulletMax()
	{
		ReadInt(ref PistolBulletMax_Name, ref PistolBulletMax);
	}

	/// <summary>
	/// Sets the pistol maximum and stores it. The current count is not adjusted when the maximum
	/// drops.
	/// </summary>
	public static void SavePistolBulletMax( int value)
	{
		PistolBulletMax = value;
		SaveInt(ref PistolBulletMax_Name , PistolBulletMax);
    }



	//////////////////////////////////////////////////////////////////////////
	//Mag小炮的子弹
	public static void InitRilfeBullet()
	{
		ReadInt(ref RilfeBullet_Name, ref RilfeBullet);
	}

	/// <summary>
	/// Returns the field as loaded or last set through SaveRilfeBullet.
	/// </summary>
	public static int ReadRilfeBullet()
	{
		return RilfeBullet;
	}	

	public static void SaveRilfeBullet( int value)
	{
		RilfeBullet = value;
		SaveInt(ref RilfeBullet_Name , RilfeBullet);
	}

	//-------
	public static void InitRilfeBulletMax()
	{
		ReadInt(ref RilfeBulletMax_Name, ref RilfeBulletMax);
	}
		
	/// <summary>
	/// Stores the rifle maximum on its own. RilfeBullet may still be above it.
	/// </summary>
	public static void SaveRilfeBulletMax( int value)
	{
		RilfeBulletMax = value;
        SaveInt(ref RilfeBulletMax_Name, RilfeBulletMax);
	}	

	
	//////////////////////////////////////////////////////////////////////////
	//long炮的子弹
	static void InitShotgunBullet()
	{
		ReadInt(ref ShotgunBullet_Name, ref ShotgunBullet);
	}

	/// <summary>
	/// Returns the shotgun count from memory.
	/// </summary>
	public static int ReadShotgunBullet()
	{
		return ShotgunBullet;
	}	

	public static void SaveShotgunBullet( int value)
	{
		ShotgunBullet = value;
		SaveInt(ref ShotgunBullet_Name , ShotgunBullet);
	}	

	//-------
	static void InitShotgunBulletMax()
	{
		ReadInt(ref ShotgunBulletMax_Name, ref ShotgunBulletMax);
	}

	/// <summary>
	/// Stores the shotgun maximum on its own key, with no link to ShotgunBullet.
	/// </summary>
	public static void SaveShotgunBulletMax( int value)
	{
		ShotgunBulletMax = value;
		SaveInt(ref ShotgunBulletMax_Name , ShotgunBulletMax);
	}



	// ------------------- 武器实时数据  -------------


    //------------武器
    public static void ReadGunRealTimeData(int ID, ref string value)
    {
		// The ID is appended as decimal text, so ID 12 gives GunRealTimeData_Name12. A negative ID
		// puts a minus sign in the key, and each ID has its own entry.
		string name = GunRealTimeData_Name + ID;
        ReadString(ref name, ref value);
    }

    /// <summary>
    /// Must use the same ID as the matching read. A gun saved under ID 5 is only found again by
    /// ReadGunRealTimeData with 5.
    /// </summary>
    public static void SaveGunRealTimeData(int ID, ref string value)
    {
		string name = GunRealTimeData_Name + ID;
        SaveString(ref name, ref value);
    }
    //-----------刀
    public static void ReadKnifeRealTimeData(int ID, ref string value)
    {
		// Same ID-suffix scheme as guns, under the knife prefix. A knife and a gun with the same
		// ID never share a key.
		string name =KnifeRealTimeData_Name + ID;
        ReadString(ref name, ref value);
    }

    public static void SaveKnifeRealTimeData(int ID, ref string value)
    {
		string name =KnifeRealTimeData_Name + ID;
        SaveString(ref name, ref value);
    }

    //------------------衣服
    public static void ReadClothesRealTimeData(int ID, ref string value)
    {
		// Clothes records are keyed as ClothesRealTimeData_Name plus the ID. Nothing is cached
		// here between reads.
		string name =ClothesRealTimeData_Name + ID;
        ReadString(ref name, ref value);
    }

    public static void SaveClothesRealTimeData(int ID, ref string value)
    {
		string name =ClothesRealTimeData_Name + ID ;
        SaveString(ref name, ref value);
    }

    //--------------坐骑
    public static void ReadHorseRealTimeData(int ID, ref string value)
    {
		// Horse records are keyed as HorseRealTimeData_Name plus the ID.
		string name =HorseRealTimeData_Name + ID;
        ReadString(ref name, ref value);
    }

    public static void SaveHorseRealTimeData(int ID, ref string value)
    {
		string name =HorseRealTimeData_Name + ID ;
        SaveString(ref name, ref value);
    }


    //---------- 玩家
    public static void ReadMyPlayerRealTimeData(ref string value)
    {
        // A single record with no ID. The field key itself is passed by ref to ReadString.
        ReadString(ref MyPlayerRealTimeData_Name, ref value);
    }

    public static void SaveMyPlayerRealTimeData(ref string value)
    {
        SaveString(ref MyPlayerRealTimeData_Name, ref value);
    }

    //---------- 主线剧情
    public static void ReadMissionMainRealTimeData(int ID, ref string value)
    {
		// Main-mission records are keyed per mission ID, separate from the single MissionMainID
		// progress int.
		string name =MissionMainRealTimeData_Name + ID ;
        ReadString(ref name , ref value);
    }

    public static void SaveMissionMainRealTimeData(int ID, ref string value)
    {
		string name =MissionMainRealTimeData_Name +ID;
        SaveString(ref name, ref value);
    }


    //---------- 支线剧情
    public static void ReadMissionBranchRealTimeData(int ID, ref string value)
    {
		// Branch-mission records are keyed per ID under their own prefix.
		string name =MissionBranchRealTimeData_Name +ID;
        ReadString(ref name, ref value);
    }

    public static void SaveMissionBranchRealTimeData(int ID,ref string value)
    {
		string name =MissionBranchRealTimeData_Name + ID;
        SaveString(ref name, ref value);
    }

    //---------- 限时抢购
    public static void ReadLimitedOfferRealTimeData(int ID, ref string value)
    {
		// Limited-offer records are keyed per ID. Saving one ID leaves the others untouched.
		string name =LimitedOfferRealTimeData_Name + ID;
        ReadString(ref name, ref value);
    }

    public static void SaveLimitedOfferRealTimeData(int ID, ref string value)
    {
        string name = LimitedOfferRealTimeData_Name + ID;
        SaveString(ref name , ref value);
    }

   // ////////以上的数据都是游戏中临时动态变化的数据 游戏中需要保存，再次进游戏时需要读取之前的数据，防止数值归0的BUG产生
    //--------------------------------------------------------------------------------------------------------------------




    //---------------------------保存Player的去过的任意场景位置可以直接记录到游戏结束--------------------
    //玩家死亡后是否需要恢复附加状态
    public static void InitPlayerHasBurn()
    {
        // Loads the flag into PlayerHasBurn by ref.
        ReadBool(ref PlayerHasBurn_Name, ref PlayerHasBurn);
    }

    /// <summary>
    /// Storage-only write. PlayerHasBurn keeps its old value until it is assigned.
    /// </summary>
    public static void SavePlayerHasBurn(bool value)
    {
        SaveBool(ref PlayerHasBurn_Name, value);
    }

    //保存玩家的位置
    static void InitCurrentSceneID()
    {
        ReadInt(ref CurrentSceneID_Name, ref CurrentSceneID);
    }

    /// <summary>
    /// Sets CurrentSceneID before saving it, so a later ReadX or SaveDatas sees the new scene.
    /// </summary>
    public static void SaveCurrentSceneID( int value)
    {
        CurrentSceneID = value;

        SaveInt(ref CurrentSceneID_Name, CurrentSceneID);
    }


    //Vector3
    static void InitCurrentPlayerPosition()
    {
        // Loads the whole vector by ref. The field starts at Vector3.zero until then.
        ReadVector3(ref CurrentPlayerPosition_Name, ref CurrentPlayerPosition);
    }

    public static Vector3 ReadCurrentPlayerPosition()
    {
        return CurrentPlayerPosition;
    }

    /// <summary>
    /// Assigns the position and stores it. SaveDatas later writes the same value again.
    /// </summary>
    public static void SaveCurrentPlayerPosition( Vector3 value)
    {
        CurrentPlayerPosition = value;

        SaveVector3(ref CurrentPlayerPosition_Name, CurrentPlayerPosition);
    }
 

    //Vector3
    static void InitCurrentPlayerRotation()
    {
        ReadVector3(ref CurrentPlayerRotation_Name, ref CurrentPlayerRotation);
    }

    public static Vector3 ReadCurrentPlayerRotation()
    {
        return CurrentPlayerRotation;
    }

    /// <summary>
    /// The rotation is kept as a Vector3, not a Quaternion, and goes through the same ReadVector3
    /// and SaveVector3 pair as the position.
    /// </summary>
    public static void SaveCurrentPlayerRotation( Vector3 value)
    {
        CurrentPlayerRotation = value;

        SaveVector3(ref CurrentPlayerRotation_Name, CurrentPlayerRotation);
    }

    //玩家是否骑马
    public static void InitPlayerIsOnHorse()
    {
        ReadBool(ref PlayerIsOnHorse_Name, ref PlayerIsOnHorse);
    }

    /// <summary>
    /// Storage-only write. PlayerIsOnHorse must be set directly for SaveDatas to keep it.
    /// </summary>
    public static void SavePlayerIsOnHorse(bool value)
    {
        SaveBool(ref PlayerIsOnHorse_Name, value);
    }
   //////////////////////////////----------



    //////////////////////////////////////////////////////////////////////////
    //血药数量
    static void InitMinBloodCurNum()
    {
        ReadInt(ref MinBloodCurNum_Name, ref MinBloodCurNum);
    }

    /// <summary>
    /// Stores the count as given. Nothing compares it with MinBloodMaxNum.
    /// </summary>
    public static void SaveMinBloodCurNum( int value)
    {
        MinBloodCurNum = value;
        SaveInt(ref MinBloodCurNum_Name, MinBloodCurNum);
    }



    static void InitMinBloodMaxNum()
    {
        ReadInt(ref MinBloodMaxNum_Name, ref MinBloodMaxNum);
    }

    public static void SaveMinBloodMaxNum( int value)
    {
        MinBloodMaxNum = value;
        SaveInt(ref MinBloodMaxNum_Name, MinBloodMaxNum);
    }


    //--------
    static void InitMaxBloodCurNum()
    {
        ReadInt(ref MaxBloodCurNum_Name, ref MaxBloodCurNum);
    }

    public static void SaveMaxBloodCurNum( int value)
    {
        MaxBloodCurNum = value;

        SaveInt(ref MaxBloodCurNum_Name, MaxBloodCurNum);
    }



    static void InitMaxBloodMaxNum()
    {
        ReadInt(ref MaxBloodMaxNum_Name, ref MaxBloodMaxNum);
    }

    /// <summary>
    /// The only ReadX among the four blood fields. The other three are read directly from their
    /// fields.
    /// </summary>
    public static int ReadMaxBloodMaxNum()
    {
        return MaxBloodMaxNum;
    }

    /// <summary>
    /// Changing the maximum leaves MaxBloodCurNum as it is, even if it is now higher.
    /// </summary>
    public static void SaveMaxBloodMaxNum( int value)
    {
        MaxBloodMaxNum = value;

        SaveInt(ref MaxBloodMaxNum_Name, MaxBloodMaxNum);
    }




    //奇卡之证
    static void InitAniSkinDeer()
    {
        ReadInt(ref AniSkinDeer_Name, ref AniSkinDeer);
    }

    /// <summary>
    /// Each skin setter assigns its field and stores it under its own key, as here for deer.
    /// </summary>
    public static void SaveAniSkinDeer( int value)
    {
        AniSkinDeer = value;
        SaveInt(ref AniSkinDeer_Name, AniSkinDeer);
    }
    //卡罗利之证
    static void InitAniSkinWolf()
    {
        ReadInt(ref AniSkinWolf_Name, ref AniSkinWolf);
    }

    public static void SaveAniSkinWolf( int value)
    {
        AniSkinWolf = value;
        SaveInt(ref AniSkinWolf_Name , AniSkinWolf);
    }
    
    //芬狐之证
    static void InitAniSkinFox()
    {
        ReadInt(ref AniSkinFox_Name, ref AniSkinFox);
    }

    public static void SaveAniSkinFox( int value)
    {
        AniSkinFox = value;
        SaveInt(ref AniSkinFox_Name, AniSkinFox);
    }

    //比熊之证
    static void InitAniSkinBeer()
    {
        ReadInt(ref AniSkinBeer_Name, ref AniSkinBeer);
    }

    public static void SaveAniSkinBeer( int value)
    {
        AniSkinBeer = value;
        SaveInt(ref AniSkinBeer_Name, AniSkinBeer);
    }
    //车达之证
    static void InitAniSkinCheetah()
    {
        ReadInt(ref AniSkinCheetah_Name, ref AniSkinCheetah);
    }

    public static void SaveAniSkinCheetah( int value)
    {
        AniSkinCheetah = value;
        SaveInt(ref AniSkinCheetah_Name, AniSkinCheetah);
    }

    static void InitGunPart1()
    {
        // Replaces GunPart1's starting 10 with whatever ReadInt produces for its key.
        ReadInt(ref GunPart1_Name, ref GunPart1);

    }

    /// <summary>
    /// Sets the part count and stores it. No floor or cap is applied here.
    /// </summary>
    public static void SaveGunPart1 (int value)
    {
        GunPart1 = value;
        SaveInt(ref GunPart1_Name, GunPart1);
    }

    static void InitGunPart2()
    {
        ReadInt(ref GunPart2_Name, ref GunPart2);
    }

    public static void SaveGunPart2 (int value)
    {
        GunPart2 = value;
        SaveInt(ref GunPart2_Name, GunPart2);
    }

    static void InitGunPart3()
    {
        ReadInt(ref GunPart3_Name, ref GunPart3);
    }

    public static void SaveGunPart3 (int value)
    {
        GunPart3 = value;
        SaveInt(ref GunPart3_Name, GunPart3);
    }
    static void InitGunPart4()
    {
        ReadInt(ref GunPart4_Name, ref GunPart4);
    }

    public static void SaveGunPart4 (int value)
    {
        GunPart4 = value;
        SaveInt(ref GunPart4_Name, GunPart4);
    }

    static void InitCollectableBottle()
    {
        ReadInt(ref CollectableBottle_Name, ref CollectableBottle);
    }

    /// <summary>
    /// Sets the bottle count and stores it.
    /// </summary>
    public static void SaveCollectableBottle(int value)
    {
        CollectableBottle = value;
        SaveInt(ref CollectableBottle_Name, CollectableBottle);
    }

    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////


    public static void ReadCollectableRealTimeData(int ID, ref string value)
    {
        // Collectable records are keyed as CollectableRealTimeData_Name plus the ID, separate from
        // the CollectableBottle counter.
        string name = CollectableRealTimeData_Name + ID;
        ReadString(ref name, ref value);
    }

    public static void SaveCollectableRealTimeData(int ID, ref string value)
    {
        string name = CollectableRealTimeData_Name + ID;
        SaveString(ref name, ref value);
    }

    //////////////////////////////////////
    /// <summary>
    /// 血药数量
    /// </summary>
    static void InitMissionSaveBlood()
    {
        ReadInt(ref MissionSaveBlood_Name, ref MissionSaveBlood);
    }

    /// <summary>
    /// Updates only the snapshot value. The live blood counts are unaffected.
    /// </summary>
    public static void SaveMissionSaveBlood(int value)
    {
        MissionSaveBlood = value;

        SaveInt(ref MissionSaveBlood_Name, MissionSaveBlood);
    }


    //小手枪
    static void InitMissionSavePistolBullet()
    {
        ReadInt(ref MissionSavePistolBullet_Name, ref MissionSavePistolBullet);
    }

    /// <summary>
    /// Stores the pistol snapshot. The field comment above requires this to run after a weapon
    /// switch, not before.
    /// </summary>
    public static void SaveMissionSavePistolBullet(int value)
    {
        MissionSavePistolBullet = value;
        SaveInt(ref MissionSavePistolBullet_Name, MissionSavePistolBullet);
    }


    //Mag大炮
    public static void InitMissionSaveRilfeBullet()
    {
        ReadInt(ref MissionSaveRilfeBullet_Name, ref MissionSaveRilfeBullet);
    }

    /// <summary>
    /// Rifle snapshot setter, keeping field and storage in step.
    /// </summary>
    public static void SaveMissionSaveRilfeBullet(int value)
    {
        MissionSaveRilfeBullet = value;
        SaveInt(ref MissionSaveRilfeBullet_Name, MissionSaveRilfeBullet);
    }

    //Long大炮
    static void InitMissionSaveShotgunBullet()
    {
        ReadInt(ref MissionSaveShotgunBullet_Name, ref MissionSaveShotgunBullet);
    }

    /// <summary>
    /// Shotgun snapshot setter, keeping field and storage in step.
    /// </summary>
    public static void SaveMissionSaveShotgunBullet(int value)
    {
        MissionSaveShotgunBullet = value;

        SaveInt(ref MissionSaveShotgunBullet_Name, MissionSaveShotgunBullet);
    }


    static void InitReplayMissionID()
    {
        ReadInt(ref ReplayMissionID_Name, ref ReplayMissionID);
    }

    /// <summary>
    /// Sets which mission a replay refers to, without changing ShouldReplayMission or
    /// IsReplayMissionMain.
    /// </summary>
    public static void SaveReplayMissionID( int value)
    {
        ReplayMissionID = value;
        SaveInt(ref ReplayMissionID_Name, ReplayMissionID);
    }

    public static void InitShouldReplayMission()
    {
        ReadBool(ref ShouldReplayMission_Name, ref ShouldReplayMission);
    }

    /// <summary>
    /// Storage-only write. ShouldReplayMission must be assigned directly too, or SaveDatas restores
    /// the old mark.
    /// </summary>
    public static void SaveShouldReplayMission( bool value)
    {
        SaveBool(ref ShouldReplayMission_Name, value);
    }


    public static void InitIsReplayMissionMain()
    {
        ReadBool(ref IsReplayMissionMain_Name, ref IsReplayMissionMain);
    }

    /// <summary>
    /// Storage-only write of the main-or-branch choice for the replay.
    /// </summary>
    public static void SaveIsReplayMissionMain(bool value)
    {
        SaveBool(ref IsReplayMissionMain_Name, value);
    }

    //////////////////////////////////////////////////////
    //Tutorial是否教学过了
    public static void InitHasPlayedTutorial()
    {
        ReadBool(ref HasPlayedTutorial_Name, ref HasPlayedTutorial);
    }

    /// <summary>
    /// Storage-only write. HasPlayedTutorial is not changed here.
    /// </summary>
    public static void SaveHasPlayedTutorial( bool value)
    {
        SaveBool(ref HasPlayedTutorial_Name, value);
    }

    //Tutorial是否教学过骑马
    public static void InitTutorialHasRideHorse()
    {
        ReadBool(ref TutorialHasRideHorse_Name, ref TutorialHasRideHorse);
    }

    /// <summary>
    /// Storage-only write; assign TutorialHasRideHorse as well.
    /// </summary>
    public static void SaveTutorialHasRideHorse(bool value)
    {
        SaveBool(ref TutorialHasRideHorse_Name, value);
    }


    //Tutorial第六面教学过了store
    public static void InitTutorialStoreFinshed()
    {
        ReadBool(ref TutorialStoreFinshed_Name, ref TutorialStoreFinshed);
    }

    /// <summary>
    /// Storage-only write; assign TutorialStoreFinshed as well.
    /// </summary>
    public static void SaveTutorialStoreFinshed(bool value)
    {
        SaveBool(ref TutorialStoreFinshed_Name, value);
    }

    //Tutorial第六面教学过了map
    public static void InitTutorialMapFinshed()
    {
        ReadBool(ref TutorialMapFinshed_Name, ref TutorialMapFinshed);
    }

    /// <summary>
    /// Storage-only write; assign TutorialMapFinshed as well.
    /// </summary>
    public static void SaveTutorialMapFinshed(bool value)
    {
        SaveBool(ref TutorialMapFinshed_Name, value);
    }

    //枪法教学
    public static void InitHasPlayedQuickDrawTutorial()
    {
        ReadBool(ref HasPlayedQuickDrawTutorial_Name, ref HasPlayedQuickDrawTutorial);
    }

    public static void SaveHasPlayedQuickDrawTutorial(bool value)
    {
        SaveBool(ref HasPlayedQuickDrawTutorial_Name, value);
    }

    //飞刀教学
    public static void InitHasPlayedDartTutorial()
    {
        ReadBool(ref HasPlayedDartTutorial_Name, ref HasPlayedDartTutorial);
    }

    public static void SaveHasPlayedDartTutorial(bool value)
    {
        SaveBool(ref HasPlayedDartTutorial_Name, value);
    }

    //21点的金手指
    public static void InitHas21Cheat()
    {
        ReadBool(ref Has21Cheat_Name, ref Has21Cheat);
    }

    /// <summary>
    /// Storage-only write; Has21Cheat itself is unchanged.
    /// </summary>
    public static void SaveHas21Cheat(bool value)
    {
        SaveBool(ref Has21Cheat_Name, value);
    }

    //21点的放弃和投降按钮的教学
    public static void InitHas21InsuranceHints()
    {
        ReadBool(ref Has21InsuranceHints_Name, ref Has21InsuranceHints);
    }

    public static void SaveHas21InsuranceHints(bool value)
    {
        SaveBool(ref Has21InsuranceHints_Name, value);
    }

    //商店七日寻宝
    public static void InitHasPlayedSevenDailyTutorial()
    {
        ReadBool(ref HasPlayedSevenDailyTutorial_Name, ref HasPlayedSevenDailyTutorial);
    }

    public static void SaveHasPlayedSevenDailyTutorial(bool value)
    {
        SaveBool(ref HasPlayedSevenDailyTutorial_Name, value);
    }

    //升级武器教学
    public static void InitHasPlayedUpgradWeapon()
    {
        ReadBool(ref HasPlayedUpgradWeapon_Name, ref HasPlayedUpgradWeapon);
    }

    public static void SaveHasPlayedUpgradWeapon(bool value)
    {
        SaveBool(ref HasPlayedUpgradWeapon_Name, value);
    }

    //商店特色商品教学
    public static void InitHasClickedSpecialOffer()
    {
        ReadBool(ref HasClickedSpecialOffer_Name, ref HasClickedSpecialOffer);
    }

    public static void SaveHasClickedSpecialOffer(bool value)
    {
        SaveBool(ref HasClickedSpecialOffer_Name, value);
    }

    //购买武器教学
    public static void InitHasPlayedBuyWeapon()
    {
        ReadBool(ref HasPlayedBuyWeapon_Name, ref HasPlayedBuyWeapon);
    }

    public static void SaveHasPlayedBuyWeapon(bool value)
    {
        SaveBool(ref HasPlayedBuyWeapon_Name, value);
    }

    //关闭放弃教学
    public static void InitHasPlayedCloseGiveUp()
    {
        ReadBool(ref HasPlayedCloseGiveUp_Name, ref HasPlayedCloseGiveUp);
    }

    public static void SaveHasPlayedCloseGiveUp(bool value)
    {
        SaveBool(ref HasPlayedCloseGiveUp_Name, value);
    }

    //21点是否教学过了
    public static void InitHasShownBuyBulletTutorial()
    {
        ReadBool(ref HasShownBuyBulletTutorial_Name, ref HasShownBuyBulletTutorial);
    }

    /// <summary>
    /// Storage-only write of the buy-bullet hint flag.
    /// </summary>
    public static void SaveHasShownBuyBulletTutorial(bool value)
    {
        SaveBool(ref HasShownBuyBulletTutorial_Name, value);
    }

    /// <summary>
    /// Copies the key into a local before the by-ref call, so nothing done through that ref can
    /// change AchievementData_Name itself. The other single-key string methods pass their _Name
    /// field directly.
    /// </summary>
    public static void ReadAchievementData(ref string value)
    {
        string name = AchievementData_Name;
        ReadString(ref name, ref value);
    }

    /// <summary>
    /// Writes the whole achievement string under one key. AwakeLoad does not read it back.
    /// </summary>
    public static void SaveAchievementData(ref string value)
    {
        string name = AchievementData_Name;
        SaveString(ref name, ref value);
    }

    //显示过破手机警告
    public static void InitHasShowWarningBadPhone()
    {
        ReadBool(ref HasShowWarningBadPhone_Name, ref HasShowWarningBadPhone);
    }

    /// <summary>
    /// Storage-only write; HasShowWarningBadPhone must be set directly too.
    /// </summary>
    public static void SaveHasShowWarningBadPhone( bool value)
    {
        SaveBool(ref HasShowWarningBadPhone_Name, value);
    }

    /// <summary>
    /// 每日签到的日期
    /// 2014年8月1日 新增 每日签到
    //每日签到上次领取的是哪一天
    /// </summary>
    static void InitDailuBonusRewardDay()
    {
        ReadInt(ref DailuBonusRewardDay_Name, ref DailuBonusRewardDay);
    }

    /// <summary>
    /// Assigns the day before storing it.
    /// </summary>
    public static void SaveDailuBonusRewardDay(int value )
    {
        DailuBonusRewardDay = value;
        SaveInt(ref DailuBonusRewardDay_Name, DailuBonusRewardDay);
    }

    /// <summary>
    /// 每日签到设置一个变量，可以取值为 1-6 记录发放到第几天的奖励了 (1-6 代表有签到了 1-6 天，7 代表本周 7 天都签到了，还没回周日)
    ///作用：周日的那个奖励只发放一次 (代替ShowDailyBonus和FinishedDailyBonusToday变量，节省程序空间)
    ///实际作用：计算方便 例如游戏内判断 DailuBonusHasRewardDays < Days 的话游戏内就要弹出签到机制了
    /// </summary>
    static void InitDailuBonusHasRewardDays()
    {
        ReadInt(ref DailuBonusHasRewardDays_Name, ref DailuBonusHasRewardDays);
    }

    /// <summary>
    /// Stores the count as given, with no wrap from 7 back to 0 applied here.
    /// </summary>
    public static void SaveDailuBonusHasRewardDays(int value)
    {
        DailuBonusHasRewardDays = value;
        SaveInt(ref DailuBonusHasRewardDays_Name, DailuBonusHasRewardDays);
    }

    //AD数据是第几天进入的
    static void InitLTO_ShowDay()
    {
        ReadInt(ref LTO_ShowDay_Name, ref LTO_ShowDay);
    }

    /// <summary>
    /// Sets the LTO day and stores it. The store variant below has its own key and field.
    /// </summary>
    public static void SaveLTO_ShowDay(int value)
    {
        LTO_ShowDay = value;
        SaveInt(ref LTO_ShowDay_Name, LTO_ShowDay);
    }

    //进商店时AD数据第几天显示
    static void InitLTO_ShowDay_InStore()
    {
        ReadInt(ref LTO_ShowDay_InStore_Name, ref LTO_ShowDay_InStore);
    }

    /// <summary>
    /// Independent of LTO_ShowDay. Updating one leaves the other as it was.
    /// </summary>
    public static void SaveLTO_ShowDay_InStore(int value)
    {
        LTO_ShowDay_InStore = value;
        SaveInt(ref LTO_ShowDay_InStore_Name, LTO_ShowDay_InStore);
    }
    
    //显示过任务Hint03
    public static void InitHasPlayedMissionScale()
    {
        ReadBool(ref HasPlayedMissionScale_Name, ref HasPlayedMissionScale);
    }

    /// <summary>
    /// Storage-only write of the mission-scale hint flag.
    /// </summary>
    public static void SaveHasPlayedMissionScale(bool value)
    {
        SaveBool(ref HasPlayedMissionScale_Name, value);
    }

    public static void InitHasShowReplayTutorial()
    {
        ReadBool(ref HasShowReplayTutorial_Name, ref HasShowReplayTutorial);
    }

    public static void SaveHasShowReplayTutorial(bool value)
    {
        SaveBool(ref HasShowReplayTutorial_Name, value);
    }

    public static void InitHasShowSideQuestDes()
    {
        ReadBool(ref HasShowSideQuestDes_Name, ref HasShowSideQuestDes);
    }

    public static void SaveHasShowSideQuestDes(bool value)
    {
        SaveBool(ref HasShowSideQuestDes_Name, value);
    }

    //显示宝箱说明
    public static void InitHasShowBoxHelp()
    {
        ReadBool(ref HasShowBoxHelp_Name, ref HasShowBoxHelp);
    }

    /// <summary>
    /// Storage-only write; HasShowBoxHelp keeps its old value until assigned.
    /// </summary>
    public static void SaveHasShowBoxHelp(bool value)
    {
        SaveBool(ref HasShowBoxHelp_Name, value);
    }


    //显示21点说明
    public static void InitHasShow21Help()
    {
        ReadBool(ref HasShow21Help_Name, ref HasShow21Help);
    }

    public static void SaveHasShow21Help(bool value)
    {
        SaveBool(ref HasShow21Help_Name, value);
    }


    //上次保存免费领取的时间
    static void InitLastFreeRewardDay()
    {
        ReadInt(ref LastFreeRewardDay_Name, ref LastFreeRewardDay);
    }

    /// <summary>
    /// Sets the free-reward day and stores it.
    /// </summary>
    public static void SaveLastFreeRewardDay(int value)
    {
        LastFreeRewardDay = value;
        SaveInt(ref LastFreeRewardDay_Name, LastFreeRewardDay);
    }

    static void InitVipRewardDay()
    {
        ReadInt(ref VipRewardDay_Name, ref VipRewardDay);
    }

    public static void SaveVipRewardDay(int value)
    {
        // Sets the VIP day and stores it.
        VipRewardDay = value;
        SaveInt(ref VipRewardDay_Name, VipRewardDay);
    }

    //免费领取的次数
    static void InitFreeRewardTimes()
    {
        ReadInt(ref FreeRewardTimes_Name, ref FreeRewardTimes);
    }

    public static void SaveFreeRewardTimes(int value)
    {
        // Sets the free-reward count and stores it.
        FreeRewardTimes = value;
        SaveInt(ref FreeRewardTimes_Name, FreeRewardTimes);
    }
    //免费复活需要的时间，每3分钟增加1次
    static void InitFreeRevivalDayTime()
    {
        ReadInt(ref FreeRevivalDayTime_Name, ref FreeRevivalDayTime);
    }

    public static void SaveFreeRevivalDayTime(int value)
    {
        // Sets the stored revival time and saves it.
        FreeRevivalDayTime = value;
        SaveInt(ref FreeRevivalDayTime_Name, FreeRevivalDayTime);
    }
    
    //今天已经免费领取了几次
    static void InitFreeRevivalTimesToday()
    {
        ReadInt(ref FreeRevivalTimesToday_Name, ref FreeRevivalTimesToday);
    }

    public static void SaveFreeRevivalTimesToday(int value)
    {
        // Sets today's revival count and saves it. Any reset happens outside this class.
        FreeRevivalTimesToday = value;
        SaveInt(ref FreeRevivalTimesToday_Name, FreeRevivalTimesToday);
    }

    //上次显示crystalpurchasecanvas的小时
    static void InitLastShowVipDayTime()
    {
        ReadInt(ref LastShowVipDayTime_Name, ref LastShowVipDayTime);
    }

    public static void SaveLastShowVipDayTime(int value)
    {
        // Sets the last-shown hour and saves it. The interval check belongs to the caller.
        LastShowVipDayTime = value;
        SaveInt(ref LastShowVipDayTime_Name, LastShowVipDayTime);
    }

}
