/*
 * On phones that GameSystemSetting.IsVeryBadPhone reports, Awake resets each listed card transform
 * to unit scale and moves it to one fixed local offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardForBadPhone : MonoBehaviour
{

	public List<Transform> CardsForBadPhone;

	void Awake()
	{
        if (GameSystemSetting.IsVeryBadPhone())
		{
            for (int i = 0; i < CardsForBadPhone.Count; ++i)
            {
                CardsForBadPhone[i].localScale = Vector3.one;
                CardsForBadPhone[i].localPosition = new Vector3(-0.015f,0.01f,0);
            }
            
		}
	}
}
