/*
 * Moves one pooled tracer trail in a straight line at 70 units per second, starting from _from. It
 * returns itself to its BulletTailFactory when its time runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BulletTailCtrl : MonoBehaviour
{
    public TrailRenderer trailRenderer;

    BulletTailFactory bulletFactory;

    Vector3 from, to;
    Vector3 velocity;

    float hitSpeed = 70;
    float notHitSpeed = 70;

    FlexibleTimeRegulator m_TimeRegulator = new FlexibleTimeRegulator();

    float time = 0.12f;

    public void SetBulletTail(Vector3 _from, Vector3 _to, BulletTailFactory _bulletFactory, bool isHit)
    {
        bulletFactory = _bulletFactory;
        // A hit lives only as long as it takes to reach _to; for example, 14 units at 70 units per
        // second gives 0.2 s. A miss flies past its target for 3 s.
        if (isHit)
        {
            velocity = (_to - _from).normalized * hitSpeed;
            m_TimeRegulator.ResetPeriodTime((_to - _from).magnitude / hitSpeed);
        }
        else
        {
            velocity = (_to - _from).normalized * notHitSpeed;
            m_TimeRegulator.ResetPeriodTime(3f);
        }
        transform.position = _from;
        // This stops a WaitingToShow left over from an earlier use, so it cannot restore the trail
        // time out of step.
        StopAllCoroutines();
        StartCoroutine("WaitingToShow");
    }

    /// <summary>
    /// Keeps the trail time at 0 for one frame after the jump to _from, so no streak is drawn from
    /// the tail's previous position, and then sets it to 0.12.
    /// </summary>
    IEnumerator WaitingToShow()
    {
        trailRenderer.time = 0;
        yield return null;
        trailRenderer.time = time;
    }

    void Update()
    {
        transform.position += velocity * Time.deltaTime;
        if (m_TimeRegulator.IsTimeEnd())
        {
            m_TimeRegulator.DisableRegulator();
            PoolRecycle();
        }
    }

    void PoolRecycle()
    {
        bulletFactory.Recycle(this);
    }

}
