/*
 * Keeps the first instance alive across scene loads, and destroys the whole GameObject of any
 * later duplicate.
 */
using UnityEngine;

/// <summary>
///切换场景时不会被销毁的唯一物体
/// </summary>
public class DoNotDestroy : MonoBehaviour
{

    static DoNotDestroy instance = null;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this);
            instance = this;
        }
        else
            Destroy(this.gameObject);
    }
}
