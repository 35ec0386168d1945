/*
 * Two scene modes: ForUI (0, the default) and ForFighting (1).
 */
using UnityEngine;

public enum SceneState {
    ForUI,
    ForFighting
}
