using UnityEngine;

// Objects of the Bar scene that the mini-games switch: the cards lying on the twenty-one table when nobody plays.
public class BarSceneReference : MonoInstance<BarSceneReference>
{
	public GameObject TablePokerShow;

	public static BarSceneReference GetInstance()
	{
		return instance;
	}
}
