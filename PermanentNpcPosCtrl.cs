/*
 * One NPC route stored as an ordered waypoint list; each getter reads the world position, rotation
 * or WaitingTime of the waypoint at an index, defaulting to the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PermanentNpcPosCtrl : MonoBehaviour
{
    public List<PermanentNpcPos> posList;

    public Vector3 GetPosition(int index = 0)
    {
        return posList[index].transform.position;
    }

    public Quaternion GetRotation(int index = 0)
    {
        return posList[index].transform.rotation;
    }

    public float GetWaitingTime(int index = 0)
    {
        return posList[index].WaitingTime;
    }


}
