/*
 * Plain data component holding GoodIDs, GoodNum and ID for other scripts.
 */
using UnityEngine;

public class DropItemCtrl : MonoBehaviour
{
    public int GoodIDs;
    public int GoodNum;

    public int ID;
}
