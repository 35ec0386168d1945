using UnityEngine;

/// <summary>
/// 单件组件基类: 组件唤醒(Awake)时把自己记为instance.
/// 子类自己写Awake时, 要自己设instance(如AudioController).
/// </summary>
public class MonoInstance<T> : MonoBehaviour where T : MonoInstance<T>
{
	public static T instance;

	protected virtual void Awake()
	{
		// The last component to wake wins. Nothing here clears it on destroy.
		instance = this as T;
	}
}
