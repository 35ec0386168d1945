/*
 * Wraps the particle systems under one effect object for a GunParticalEffectsCtrl owner. Init sets
 * the owner, effect type, lifetime and collider state, and passes collider parameters to
 * ColliderSend. Update works only when collection is enabled. It then follows a target if
 * following is on, and hands the effect back through the owner's EffectGC once the timer ends.
 * Play and Stop drive every collected particle system.
 */
using UnityEngine;

/// <summary>
/// 粒子特效类，
/// 并且可以用于检测在一段时间内的所有进入危险区域的目标
/// </summary>
public class ParticalEffectCtrl : MonoBehaviour
{
    [HideInInspector]
    public Effects effects;
    private GunParticalEffectsCtrl effectCtrl;
    private FlexibleTimeRegulator m_tTimeRegulator = new FlexibleTimeRegulator();
    /// <summary>
    /// Starts as an empty array, so Stop before any lookup loops zero times.
    /// </summary>
    private ParticleSystem[] particles = new ParticleSystem[0];
    private bool enableCollect;
    public object extraParam;
    private bool enableFollowTarget;
    private Transform followTarget;

    //检测经过到此范围内的所有敌方目标,用于邻近伤害的特效之类
    public BoxCollider myCollider;

    //配合collider使用，用于发送collider的触发信息,该脚本必须挂在collider脚本的下一层
    public ColliderSend colliderSend;

    public MeshRenderer missionMeshRender;
    public MissionEffect missionEffect;


    private void Awake()
    {
        GetParticleSystem();      
    }

    void Update()
    {
        // Without collection, neither following nor timer expiry runs, so the effect is never
        // passed to EffectGC from here.
        if (!enableCollect)
            return;

        if (enableFollowTarget)
        {
            if (followTarget != null)
            {
                transform.position = followTarget.position;
                transform.rotation = followTarget.rotation;
            }
        }

        // Checked every frame after expiry, so EffectGC may be called repeatedly until the owner
        // disables or reuses this object.
        if(m_tTimeRegulator.IsTimeEnd() && effectCtrl != null)
            effectCtrl.EffectGC(this);
    }

    public void Init(GunParticalEffectsCtrl _effectCtrl, Effects _effects, bool _enableCollect, float _time, bool _enableCollider, object extraColliderParam)
    {
        enableFollowTarget = false;
        effectCtrl = _effectCtrl;
        effects = _effects;
        enableCollect = _enableCollect;
        // Resetting on every Init gives a reused instance a fresh lifetime.
        m_tTimeRegulator.ResetPeriodTime(_time);
        if (myCollider != null)
        {
            myCollider.enabled = _enableCollider;
        }
        extraParam = extraColliderParam;
        if (colliderSend != null)
        {
            ColliderParam param = new ColliderParam();
            param.collideType = EffectConvert.Effects2ColliderType(_effects);
            param.extraCollider = extraColliderParam;
            colliderSend.Init(param);
        }
    }

    public void Play()
    {
        // Fetches again when the array is empty, e.g. when Play comes before Awake or when no
        // systems were found then.
        if (particles == null || particles.Length == 0)
        {
            GetParticleSystem();
        }
        
        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].Play();
        }
    }
    public void Stop()
    {

        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].Stop();
        }
    }

    /// <summary>
    /// 获取所有的粒子物体
    /// </summary>
    private void GetParticleSystem()
    {
        // GetComponentsInChildren also includes this object's own systems; clearing playOnAwake
        // leaves Play as their way to start.
        particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; ++i)
            particles[i].playOnAwake = false;
    }
}
