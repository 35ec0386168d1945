/*
 * One route waypoint, which carries how long to wait at that point.
 */
using UnityEngine;

public class PermanentNpcPos : MonoBehaviour
{
    public float WaitingTime;
}
