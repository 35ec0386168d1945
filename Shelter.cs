/*
 * Holds one cover's settings: its ShelterType, a radio value, a hasEnemy flag and its ShootPos
 * points.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shelter : MonoBehaviour
{
    public ShelterType shelterType;
    public float radio = 1.0f;
    [HideInInspector]
	public bool hasEnemy;
    public List<ShootPos> listPoss = new List<ShootPos>();
}
