/*
 * Four performance tiers declared from low (0) to High (3), so comparing values by their integers
 * ranks them.
 */
using UnityEngine;

public enum SystemPerformance {
    low,
    low_middle,
    middle,
    High
}
