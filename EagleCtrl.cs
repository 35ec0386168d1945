/*
 * On Awake, spawns a random number of eagles unless the system setting turns them off. Every eagle
 * is created before any Init call, and each one gets the area corners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EagleCtrl : MonoBehaviour
{
    public GameObject eaglePrefab;

    public Transform leftDown;
    public Transform rightTop;

    public int minNumber = 1;
    public int maxNumber = 5;
    List<EagleFly> eagleList = new List<EagleFly>();

    //生成
    void Awake()
    {
        if (!GameSystemSetting.ShouldShowEagle())
        {
            return;
        }

        // The int overload of Random.Range excludes its upper bound, hence the +1; with the
        // defaults this gives 1 to 5 eagles.
        int eagleNum = UnityEngine.Random.Range(minNumber, maxNumber + 1);
        for (int i = 0; i < eagleNum; i++)
        {
            GameObject tmpEagle = Instantiate(eaglePrefab) as GameObject;
            eagleList.Add(tmpEagle.GetComponent<EagleFly>());
        }
        for (int i = 0; i < eagleNum; i++)
        {
            eagleList[i].Init(leftDown.position, rightTop.position);
        }
    }
}
