/*
 * Creates, tracks and removes effect objects. PlayEffect builds an object through CreateEffect,
 * places it, passes the parameters to its ParticalEffectCtrl, plays it and adds it to
 * m_dPlayingEffects. EffectGC, DeleteEffect and the hide and recover methods all work through that
 * list. GetInstance creates a GameObject on demand, and Awake and OnDestroy keep the static
 * reference pointing at the live component.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特效管理: 播放(枪击、血、任务点、目的地、场景出入口), 到时回收, 按任务删除, 隐藏与恢复.
/// 特效的美术缺失, 特效物体由粒子和(需要时)触发碰撞体组成.
/// </summary>
public class GunParticalEffectsCtrl : MonoBehaviour
{
	#region Members
	static GunParticalEffectsCtrl instance;

	private const string EffectPath = "Effects/";
	//碰撞区域的大小
	private static readonly Vector3 ColliderSize = new Vector3(3f, 3f, 3f);

	private List<ParticalEffectCtrl> m_dPlayingEffects = new List<ParticalEffectCtrl>();
	#endregion

	#region Methods
	public static GunParticalEffectsCtrl GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GunParticalEffectsCtrl");
			instance = go.AddComponent<GunParticalEffectsCtrl>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		// Clears the reference only when this component holds it, so destroying a second copy
		// leaves the registered one in place.
		if (instance == this)
		{
			instance = null;
		}
	}

	public ParticalEffectCtrl PlayEffect(Effects effects, EffectParam param)
	{
		return PlayEffect(effects, param, null);
	}

	/// <summary>
	/// 在参数的位置播放特效, extraParam随碰撞体发给碰到它的角色.
	/// </summary>
	public ParticalEffectCtrl PlayEffect(Effects effects, EffectParam param, ColliderMissionParam extraParam)
	{
		ParticalEffectCtrl effect = CreateEffect(effects);
		effect.transform.position = param.position;
		effect.transform.eulerAngles = param.eulerAngles;
		// A time of 0 or less passes false for enableCollect, the time-based collection flag given
		// to Init.
		bool enableCollect = param.time > 0;
		effect.Init(this, effects, enableCollect, param.time, param.enableCollider, extraParam);
		// The object is activated before Play, since a particle system on an inactive object does
		// not play.
		effect.gameObject.SetActiveRecursively(true);
		if (effect.myCollider != null)
		{
			// CreateEffect leaves the trigger disabled; it is switched on here only when param
			// asks for a collider.
			effect.myCollider.enabled = param.enableCollider;
		}
		effect.Play();
		m_dPlayingEffects.Add(effect);
		return effect;
	}

	/// <summary>
	/// 时间到了的特效回收.
	/// </summary>
	public void EffectGC(ParticalEffectCtrl effect)
	{
		if (effect == null)
		{
			return;
		}
		// Removing it from the list first keeps later hide, recover and delete passes from
		// reaching a destroyed object.
		m_dPlayingEffects.Remove(effect);
		effect.Stop();
		Destroy(effect.gameObject);
	}

	/// <summary>
	/// 删除这类特效(任务特效只删除这个任务的).
	/// </summary>
	public void DeleteEffect(Effects effects, int missionID)
	{
		// Loops backward because EffectGC and RemoveAt shrink the list during the pass.
		for (int i = m_dPlayingEffects.Count - 1; i >= 0; i--)
		{
			ParticalEffectCtrl effect = m_dPlayingEffects[i];
			if (effect == null)
			{
				// Entries whose objects were already destroyed compare equal to null, so they are
				// dropped here.
				m_dPlayingEffects.RemoveAt(i);
				continue;
			}
			if (effect.effects != effects)
			{
				continue;
			}
			ColliderMissionParam missionParam = effect.extraParam as ColliderMissionParam;
			// Only effects that belong to another mission are kept; effects without a
			// ColliderMissionParam are deleted whatever missionID is.
			if (missionParam != null && missionParam.missionID != missionID)
			{
				continue;
			}
			EffectGC(effect);
		}
	}

	public void HideEffect(Effects effects)
	{
		SetEffectActive(effects, false);
	}

	public void RecoverEffect(Effects effects)
	{
		SetEffectActive(effects, true);
	}

	private void SetEffectActive(Effects effects, bool active)
	{
		for (int i = 0; i < m_dPlayingEffects.Count; i++)
		{
			ParticalEffectCtrl effect = m_dPlayingEffects[i];
			if (effect != null && effect.effects == effects)
			{
				effect.gameObject.SetActiveRecursively(active);
				if (active)
				{
					// Recovering restarts the effect with Play, while hiding only deactivates it.
					effect.Play();
				}
			}
		}
	}

	/// <summary>
	/// 特效物体: 资源(缺失时为空物体)加粒子, 有碰撞的特效再加触发碰撞体和ColliderSend.
	/// </summary>
	private ParticalEffectCtrl CreateEffect(Effects effects)
	{
		GameObject go = null;
		// Resources.Load gives null, or an object that is not a GameObject, when the prefab is
		// missing; that case falls through to an empty object below.
		Object res = Resources.Load(EffectPath + effects.ToString());
		if (res is GameObject)
		{
			go = Instantiate(res) as GameObject;
		}
		if (go == null)
		{
			go = new GameObject();
		}
		go.name = effects.ToString();
		go.transform.parent = transform;

		if (go.GetComponentsInChildren<ParticleSystem>().Length == 0)
		{
			go.AddComponent<ParticleSystem>();
		}
		ParticalEffectCtrl effect = go.GetComponent<ParticalEffectCtrl>();
		if (effect == null)
		{
			effect = go.AddComponent<ParticalEffectCtrl>();
		}
		// A prefab that already has a colliderSend keeps its own. Otherwise, collider-type effects
		// get a 3x3x3 trigger box with a ColliderSend that follows the effect.
		if (EffectConvert.Effects2ColliderType(effects) != ColliderType.Null && effect.colliderSend == null)
		{
			GameObject colliderObject = new GameObject("Collider");
			colliderObject.layer = 2; //Ignore Raycast: 子弹穿过触发区
			colliderObject.transform.parent = go.transform;
			colliderObject.transform.localPosition = Vector3.zero;
			colliderObject.transform.localRotation = Quaternion.identity;
			BoxCollider box = colliderObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = ColliderSize;
			box.enabled = false;
			effect.myCollider = box;
			ColliderSend send = colliderObject.AddComponent<ColliderSend>();
			send.followPoint = go.transform;
			effect.colliderSend = send;
		}
		return effect;
	}
	#endregion
}
