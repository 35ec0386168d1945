/*
 * Before the tutorial has been played, the entrance objects are switched off. InitMiniGame runs
 * once, from Start or from other code later. It switches the entrances on, gives each linked
 * entrance a trigger collider, and starts its effect through GunParticalEffectsCtrl. Registered
 * effects are remembered, so they can be hidden and restored as a group or one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景里的小游戏入口: 每个入口一个带ColliderSend的物体(走近时显示跟随按钮)和它的特效.
/// 教学结束后(InitMiniGame)才摆出来; 小游戏进行中隐藏特效(Disable/EnableEffect).
/// 游戏场景里的MiniGameCtrl物体带着这个组件, 入口物体由场景连好.
/// </summary>
public class MiniGameCtrl : MonoInstance<MiniGameCtrl>
{
	//入口(场景里连好, 没有的就是这个场景没有这个小游戏)
	public Transform ShootPracticeEntrance;
	public Transform QuickDrawEntrance;
	public Transform HorseRideEntrance;
	public Transform DartEntrance;
	public Transform TwentyOneEntrance;

	private List<Effects> listEffects = new List<Effects>();
	private bool hasInit = false;

	public static MiniGameCtrl GetInstance()
	{
		return instance;
	}

	void Start()
	{
		if (GameDataSave.HasPlayedTutorial)
		{
			InitMiniGame();
		}
		else
		{
			SetEntrancesActive(false);
		}
	}

	/// <summary>
	/// 摆出入口和特效.
	/// </summary>
	public void InitMiniGame()
	{
		if (hasInit)
		{
			return;
		}
		// hasInit is set first, so a second call cannot add components or register effects twice.
		hasInit = true;
		SetEntrancesActive(true);
		AddEntrance(ShootPracticeEntrance, ColliderType.ShootingPractice, Effects.ShootPracticeEffect);
		AddEntrance(QuickDrawEntrance, ColliderType.QuickDraw, Effects.QuickDrawEffect);
		AddEntrance(HorseRideEntrance, ColliderType.HorseRide, Effects.HorseRideEffect);
		AddEntrance(DartEntrance, ColliderType.Dart, Effects.DartEffect);
		AddEntrance(TwentyOneEntrance, ColliderType.TwentyOne, Effects.TwentyOneEffect);
	}

	private void SetEntrancesActive(bool active)
	{
		Transform[] entrances = { ShootPracticeEntrance, QuickDrawEntrance, HorseRideEntrance, DartEntrance, TwentyOneEntrance };
		foreach (Transform entrance in entrances)
		{
			if (entrance != null)
			{
				// SetActiveRecursively switches the entrance and all of its children.
				entrance.gameObject.SetActiveRecursively(active);
			}
		}
	}

	private void AddEntrance(Transform entrance, ColliderType type, Effects effect)
	{
		// A null entrance is skipped, and its effect is never registered.
		if (entrance == null)
		{
			return;
		}
		ColliderSend send = entrance.GetComponent<ColliderSend>();
		// An existing ColliderSend is kept as it is; type and followPoint are set only on one
		// added here.
		if (send == null)
		{
			send = entrance.gameObject.AddComponent<ColliderSend>();
			send.collideType = type;
			send.followPoint = entrance;
		}
		// A 3 by 3 by 3 trigger box is added only when the entrance has no collider of any kind.
		if (entrance.collider == null)
		{
			BoxCollider box = entrance.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(3f, 3f, 3f);
			entrance.gameObject.layer = 2; //Ignore Raycast: 子弹穿过触发区
		}
		// The effect is registered even when GunParticalEffectsCtrl is absent, so later Disable
		// and Enable calls still recognise it.
		listEffects.Add(effect);
		if (GunParticalEffectsCtrl.GetInstance() != null)
		{
			GunParticalEffectsCtrl.GetInstance().PlayEffect(effect, new EffectParam(entrance.position, entrance.eulerAngles), null);
		}
	}

	public void DisableEffect()
	{
		for (int i = 0; i < listEffects.Count; i++)
		{
			DisableEffect(listEffects[i]);
		}
	}

	public void EnableEffect()
	{
		for (int i = 0; i < listEffects.Count; i++)
		{
			EnableEffect(listEffects[i]);
		}
	}

	public void DisableEffect(Effects effect)
	{
		// Effects that AddEntrance never registered are ignored, and so are calls made before
		// InitMiniGame.
		if (listEffects.Contains(effect) && GunParticalEffectsCtrl.GetInstance() != null)
		{
			GunParticalEffectsCtrl.GetInstance().HideEffect(effect);
		}
	}

	public void EnableEffect(Effects effect)
	{
		if (listEffects.Contains(effect) && GunParticalEffectsCtrl.GetInstance() != null)
		{
			GunParticalEffectsCtrl.GetInstance().RecoverEffect(effect);
		}
	}
}
