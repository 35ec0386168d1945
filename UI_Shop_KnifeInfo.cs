/*
 * Shows damage and range bars, each filled by a knife stat scaled linearly between fixed bounds.
 */
using UnityEngine;

public class UI_Shop_KnifeInfo : MonoBehaviour
{
	public UISprite sDamage;
	public UISprite sRange;

	int ID;
	
	float minDamage = 5;
	float maxDamage = 38;
	float minRange = 1.5f;
	float maxRange = 2.3f;
	
	public void Show(int _ID)
	{
		ID = _ID;
		gameObject.SetActiveRecursively(true);
		UpdateState(_ID);
	}

	public void UpdateState(int ID)
	{
		KnifeOriData knifeData = KnifeLoader.GetKnifeOriData(ID);
		sDamage.fillAmount = (knifeData.knife_atk - minDamage) / (maxDamage - minDamage);
		// Example: atk_range 1.9 gives (1.9-1.5)/(2.3-1.5) = 0.5.
		sRange.fillAmount = (knifeData.atk_range - minRange) / (maxRange - minRange);
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
