/*
 * Shows three bars, each filled by a horse stat scaled linearly between fixed bounds.
 */
using UnityEngine;

public class UI_Shop_HorseInfo : MonoBehaviour
{
	public UISprite sSpeed;
	public UISprite sAcc;
	public UISprite sSta;

	int ID;
	
	float minSpeed = 10f;
	float maxSpeed = 22f;
	float minAcc = 6f;
	float maxAcc = 14f;
	float minSta = 1f;
	float maxSta = 9f;
	
	public void Show(int _ID)
	{
		ID = _ID;
		gameObject.SetActiveRecursively(true);
		UpdateState(_ID);
	}

	public void UpdateState(int ID)
	{
		HorseOriData horseData = HorseLoader.GetHorseOriDataID(ID);
		// Example: max_run_speed 16 gives (16-10)/(22-10) = 0.5; a stat outside its bounds gives a
		// fill below 0 or above 1.
		sSpeed.fillAmount = (horseData.max_run_speed - minSpeed) / (maxSpeed - minSpeed);
		sAcc.fillAmount = (horseData.sprintAcc - minAcc) / (maxAcc - minAcc);
		sSta.fillAmount = (horseData.max_run_time - minSta) / (maxSta - minSta);
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
