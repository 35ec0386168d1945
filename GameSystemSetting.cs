/*
 * Runs the game's one-time startup and then acts as a global quality switch. On the first Awake in
 * a process it resets or loads saved data, rates the device, and runs each config loader's
 * LoadData in a fixed sequence. Later Awakes do nothing because the guard flag is static.
 * GamePerformanceSetting sorts the device into one of four SystemPerformance levels from its
 * memory sizes and screen width, sets the target frame rate and stores the level in a static
 * field. Every Should/Get query reads that field, and saved data is written back when the app
 * pauses or quits.
 */
using UnityEngine;

public class GameSystemSetting : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives scene loads and re-created components: only the first Awake in the
	/// running process does the startup work.
	/// </summary>
	static bool isFirstTimeStartGame = true;

    /// <summary>
    /// Shared level read by every query below. It starts at middle and keeps that value until
    /// GamePerformanceSetting overwrites it.
    /// </summary>
    public static SystemPerformance systemPerformance = SystemPerformance.middle;

	// Use this for initialization
	void Awake () 
	{
		if(isFirstTimeStartGame)
		{
			// Cleared before the loads start, so any later Awake on this or another instance skips
			// the block, even if a loader below throws.
			isFirstTimeStartGame=false;
			// The tutorial flag must be read first because it decides whether every PlayerPrefs
			// entry is erased. A player who has not played the tutorial starts from empty prefs.
			GameDataSave.InitHasPlayedTutorial();
			if(!GameDataSave.HasPlayedTutorial) 
			{
				PlayerPrefs.DeleteAll();
			}
		
			// Saved values load only after the possible wipe. The device is rated right after, so
			// the level is set before any loader runs.
			GameDataSave.AwakeLoad();
            GamePerformanceSetting();


			AnimationCtrl.InitAnimationName();
			
			
			// Each loader gets its own log line just before its call, so the last name printed
			// shows which LoadData was running if startup stops.
			Debug.Log("***Start Load Config!***");
			
			Debug.Log("GunLoader!");
			GunLoader.LoadData();
			
			
			Debug.Log("KnifeLoader!");
			KnifeLoader.LoadData();
			
			
			Debug.Log("HorseLoader!");
			HorseLoader.LoadData();
				
			Debug.Log("BulletLoader!");
			BulletLoader.LoadData();
			
	
			Debug.Log("BloodLoader!");
			BloodLoader.LoadData();
			
			
			Debug.Log("ClothesLoader!");
			ClothesLoader.LoadData();
			
			Debug.Log("LimitedOfferLoader!");
			LimitedOfferLoader.LoadData();
			
			
			Debug.Log("PoliceLoader!");
			PoliceLoader.LoadData();
			
			
			Debug.Log("EnemyNpcLoader!");
			EnemyNpcLoader.LoadData();

			Debug.Log("EnemyOgreLoader!");
			EnemyOgreLoader.LoadData();
			
			Debug.Log("EnemyOgreBossLoader!");
			EnemyOgreBossLoader.LoadData();
			
			Debug.Log("EnemyZombiesLoader!");
			EnemyZombiesLoader.LoadData();
			
			Debug.Log("Daily mission Loader!");
			DailyMissionLoader.LoadData();
			
			Debug.Log("MissionMainLoader!");
			MissionMainLoader.LoadData();
			
			
			Debug.Log("MissionBranchLoader!");
			MissionBranchLoader.LoadData();
			
		
		
			Debug.Log("MissionKillEnemyLoader!");
			MissionKillEnemyLoader.LoadData();
			
			
			Debug.Log("MissionSmallGameLoader!");
			MissionSmallGameLoader.LoadData();
			
			
			Debug.Log("MissionArriveDesLoader!");
			MissionArriveDesLoader.LoadData();
			
			
			Debug.Log("MissionArriveSceneLoader!");
			MissionArriveSceneLoader.LoadData();

            Debug.Log("MissionFindGoodsLoader!");
            MissionFindGoodsLoader.LoadData();
			
			
			Debug.Log("MissionBringBackLoader!");
			MissionBringBackLoader.LoadData();
		
		
			Debug.Log("BoxLoader!");
			BoxLoader.LoadData();
			
			
			Debug.Log("CollectableLoader!");
			CollectableLoader.LoadData();
		

			Debug.Log("ShootGameLoader!");
			ShootGameLoader.LoadData();
			
			Debug.Log("DrawGameLoader!");
			DrawGameLoader.LoadData();
		
		
			Debug.Log("BoxDropLoader!");
			BoxDropLoader.LoadData();
			
			
			Debug.Log("DailyBonusLoader!");
			DailyBonusLoader.LoadData();
			
			Debug.Log("RideGameLoader!");
			RideGameLoader.LoadData();
			
			
			Debug.Log("AnimalLoader!");
			AnimalLoader.LoadData();
			
			Debug.Log("GoodsLoader!");
			GoodsLoader.LoadData();
			
			Debug.Log("ItemDropLoader!");
			DropItemLoader.LoadData();
			
			Debug.Log("VipDailyBonusLoader!");
			VipDailyBonusLoader.LoadData();
			
			Debug.Log("NonTaskAnimalLoader!");
			NonTaskAnimalLoader.LoadData();
			
			Debug.Log("NonTaskPermanentNpcLoader!");
			NonTaskPermanentNpcLoader.LoadData();
			
			Debug.Log("NonTaskNpcLoader!");
			NonTaskNpcLoader.LoadData();
			
			Debug.Log("NonTaskNonPermanentNpcLoader!");
			NonTaskNonPermanentNpcLoader.LoadData();

		
			
			Debug.Log("AchevementLoader!");
			AchievementLoader.LoadData();
			
			
			
			Debug.Log("MyPlayerLoader!");
			MyPlayerLoader.LoadData();
			
			// Set only after every loader above has returned.
			GameDataSave.FirstInstallGame=false;
			
		}
	}
	
	/// <summary>
	/// Unity passes true when the app goes to the background, and saving then keeps progress if the
	/// process is killed while paused. On resume (false) nothing happens.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			GameDataSave.SaveDatas();
		}
	}
	
	void OnApplicationQuit()
	{
		// A normal quit saves as well.
		GameDataSave.SaveDatas();
	}
	
	public static void GamePerformanceSetting()
	{
		// SystemInfo reports both sizes in megabytes.
		int graphicsMemory = SystemInfo.graphicsMemorySize;
		int systemMemory = SystemInfo.systemMemorySize;
		
		int sumMemory= graphicsMemory + systemMemory;
		
		// Reset first so the result depends only on the current device and not on an earlier call.
		systemPerformance = SystemPerformance.middle;
		// Tiers use combined memory. For example, 256 graphics plus 512 system gives 768, which is
		// middle. A total of 1050 gives middle on screens wider than 1000 px and High on narrower
		// ones, and 1100 or more gives High.
		if(sumMemory < 450)
		{ 
			systemPerformance = SystemPerformance.low;
		}
		else if(sumMemory < 700)
		{ 
			systemPerformance = SystemPerformance.low_middle;
		}
		else if (sumMemory < 1000)
		{
			systemPerformance = SystemPerformance.middle;
		}
		else if (sumMemory < 1100)
		{
			if(Screen.width>1000)
			{
				systemPerformance = SystemPerformance.middle;
			}
			else
			{
				systemPerformance = SystemPerformance.High;
			}
		}
		else
		{
			systemPerformance = SystemPerformance.High;
		}

		// Overrides the tiers above: too little of either memory forces low. For example, 2048
		// system plus 16 graphics sums to 2064, which would be High, but ends as low.
		if (systemMemory < 300 || graphicsMemory < 30)
		{
			systemPerformance = SystemPerformance.low;
		}
		
		// Only High asks for 60 fps; the other three levels get 30.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
            Application.targetFrameRate = 30;
				break;
			case SystemPerformance.low_middle :
				Application.targetFrameRate = 30;
				break;
			case SystemPerformance.middle :
				Application.targetFrameRate = 30;
				break;
			case SystemPerformance.High :
				Application.targetFrameRate = 60;
				break;
		}		
		
		Debug.Log("*************************************Permance**************");
		
		// These lines read SystemInfo again instead of the locals, so they print the same figures
		// used above.
		Debug.Log("SystemInfo.graphicsMemorySize:" + SystemInfo.graphicsMemorySize);
		Debug.Log("SystemInfo.systemMemorySize:" + SystemInfo.systemMemorySize);
		Debug.Log ("Sum Memeroy:"+(SystemInfo.systemMemorySize+SystemInfo.graphicsMemorySize));
		Debug.Log ("Screen:"+Screen.width+" "+Screen.height);
		Debug.Log ("Level:"+systemPerformance.ToString());
	}
	
	public static bool ShouldEnableFog()
	{
		// Fog is off on the two lowest levels. Every query here switches over the four levels and
		// uses default for any other enum value.
		switch(systemPerformance)
		{
        case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	public static bool ShouldPlayerUseLightProbe()
	{
		// Player light probes are off on the two lowest levels.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	public static bool ShouldAIUseLightProbe()
	{
		// Stricter than the player query: AI light probes are on only at High.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return false;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	public static bool ShouldPlayGunHitEffct()
	{
		// Gun hit effects play from middle upward.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	public static bool ShouldShowRealtimeShadow()
	{
		// Realtime shadows appear only at High.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return false;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	public static bool ShouldShowEagle()
	{
		// The eagle shows from middle upward.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	public static bool ShouldShowPermanentNPC()
	{
		// Permanent NPCs show from middle upward.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	
	
	public static int NoPermanentNpcMaxNumber()
	{
		// Cap per level is 0, 1, 3 and 100. An unlisted level gets 5 here, unlike the 100 default
		// of the animal and enemy caps.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return 0;
			case SystemPerformance.low_middle :
				return 1;
			case SystemPerformance.middle :
				return 3;
			case SystemPerformance.High :
				return 100;
			default :
				return 5;
		}
	}
	
	public static int GetAnimalMaxNum()
	{
		// Animal cap uses the same 0/1/3/100 ladder, with a default of 100.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return 0;
			case SystemPerformance.low_middle :
				return 1;
			case SystemPerformance.middle :
				return 3;
			case SystemPerformance.High :
				return 100;
			default :
				return 100;
		}
	}
	/// <summary>
	/// Gets the max enemy numer.
	/// </summary>
	/// <returns>The max enemy numer.</returns>
	public static int GetMaxEnemyNumer()
	{
		// Enemy cap uses the same 0/1/3/100 ladder as the animal cap.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return 0;
			case SystemPerformance.low_middle :
				return 1;
			case SystemPerformance.middle :
				return 3;
			case SystemPerformance.High :
				return 100;
			default :
				return 100;
		}
	}

	public static int GetPoliceMaxNum()
	{
		// Police cap tops out at 3 at High rather than 100.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return 0;
			case SystemPerformance.low_middle :
				return 1;
			case SystemPerformance.middle :
				return 2;
			case SystemPerformance.High :
				return 3;
			default :
				return 3;
		}
	}
	
	
	public static bool ShouldShowCharacterModel()
	{
		// Character models show from middle upward.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	
	public static bool ShouldShowShopPlayerModel()
	{
		// This and the shop horse and weapon queries below hide the model only on low.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return true;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	
	public static bool ShouldShowShopHorseModel()
	{
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return true;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	
	public static bool ShouldShowShopWeaponModel()
	{
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return true;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	
	public static bool ShouldDestroyImmediate()
	{
		// Inverse of most queries: true on every level except High.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return true;
			case SystemPerformance.low_middle :
				return true;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return false;
			default :
				return false;
		}
	}
	
	public static bool ShouldDestroyQdEnemy()
	{
		// True only at middle and High. Its default is false, unlike most boolean queries here.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return false;
		}
	}
	
	public static bool ShouldShowMainMission()
	{
		// Main and branch missions are hidden only on low, and both default to false.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return true;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return false;
		}
	}
	
	public static bool ShouldShowBranchMission()
	{
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return true;
			case SystemPerformance.middle :
				return true;
			case SystemPerformance.High :
				return true;
			default :
				return false;
		}
	}
	
	public static bool ShouldDynamicLoadUI()
	{
		// Only low gets true; ShouldDestroyUIWhenLoad below follows the same pattern.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return true;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return false;
			case SystemPerformance.High :
				return false;
			default :
				return false;
		}
	}
	
	
	public static bool ShouldDestroyUIWhenLoad()
	{
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return true;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return false;
			case SystemPerformance.High :
				return false;
			default :
				return false;
		}
	}
	
	public static bool ShouldLoadSceneModel()
	{
		// Scene models load only at High.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return false;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return false;
			case SystemPerformance.High :
				return true;
			default :
				return true;
		}
	}
	
	public static int GetMaxShowCollectableBox()
	{
		// Box cap is 0, 2, 3 and 100 by level.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return 0;
			case SystemPerformance.low_middle :
				return 2;
			case SystemPerformance.middle :
				return 3;
			case SystemPerformance.High :
				return 100;
			default :
				return 100;
		}
	}
	
	public static bool IsVeryBadPhone()
	{
		// True exactly when the level is low.
		switch(systemPerformance)
		{
		case SystemPerformance.low :
				return true;
			case SystemPerformance.low_middle :
				return false;
			case SystemPerformance.middle :
				return false;
			case SystemPerformance.High :
				return false;
			default :
				return false;
		}
	}
}
