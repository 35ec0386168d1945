/*
 * Holds the static state of one horse-ride bet. InitHR starts a round, and Calculate or
 * GiveUpCalculate ends it by writing winNumber.
 */
using UnityEngine;

public class HorseRideCtrl {
	
	public static int winNumber;
	
	public static int betNumber=0;

	public static bool GiveUp;
	
	public static void InitHR(int _betNumber)
	{
		betNumber = _betNumber;
		GiveUp = false;
		winNumber=0;
	}
	
	public static RideGameOriData GetHorseGameOriData()
	{		
		// Does a linear search for the first ride config whose scene equals the current scene. If
		// none matches, it logs an error and falls back to ID 0.
		GameScenes scene = GameSceneCtrl.GetCurrentScene();
		
		System.Collections.Generic.List<int> dataIDs = RideGameLoader.GetRideGameKindIDs();
		for(int i=0;i<dataIDs.Count;++i)
		{
			RideGameOriData tempData = RideGameLoader.GetRideGameOriData(dataIDs[i]);
			if(tempData.gameScene==scene)
			{
				return tempData;
			}
		}
		
		Debug.LogError(scene.ToString()+" RideGameOriData is not exist!");
		
		//默认值
		return RideGameLoader.GetRideGameOriData(0);
	}
	
	public static void GiveUpCalculate()
	{
		RideGameOriData data = GetHorseGameOriData();
		
		GiveUp=true;
		winNumber=0;
	}
	
	public static void Calculate()
	{
		RideGameOriData data = GetHorseGameOriData();
		
		float costTime = UI_Manage.GetInstance().uiHorseRideCreator.GetCostTime();
		
		float res = 0;
		//gold
		if(costTime<=data.gold_time)
		{
			res = data.gold_reward*betNumber;
		}
		//silver
		else if(costTime<=data.silver_time)
		{
			res = data.silver_reward*betNumber;
		}
		//bronze
		else if(costTime<=data.bronze_time)
		{
			res = data.bronze_reward*betNumber;
		}
		//lost
		else 
		{
			res = data.lost*betNumber;
		}
		
		// The cast drops any fraction of the payout.
		winNumber = (int)res;
	}
}
