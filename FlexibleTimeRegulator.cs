/*
 * Provides a polled period timer. ResetPeriodTime stores a length and restarts the timer, and
 * IsTimeEnd compares the elapsed time against that length. Subclasses swap the clock by overriding
 * Now, or make the first check fire at once. Nothing restarts on its own: once the period is
 * reached, IsTimeEnd stays true until the caller restarts or disables the timer.
 */
using UnityEngine;

/// <summary>
/// 周期计时器(游戏时间, 受timeScale影响): ResetPeriodTime设定周期并开始计时,
/// IsTimeEnd在周期到达后为真, ReEnableRegulator重新开始下一个周期, DisableRegulator停止计时.
/// </summary>
public class FlexibleTimeRegulator
{
	protected float m_dPeriodTime = 0;
	protected float m_dStartTime = 0;
	protected bool m_bEnable = false;

	public FlexibleTimeRegulator()
	{
	}

	protected virtual float Now()
	{
		return Time.time;
	}

	public virtual void ResetPeriodTime(float periodTime)
	{
		m_dPeriodTime = periodTime;
		ReEnableRegulator();
	}

	public virtual void ReEnableRegulator()
	{
		m_dStartTime = Now();
		m_bEnable = true;
	}

	public void DisableRegulator()
	{
		m_bEnable = false;
	}

	public virtual bool IsTimeEnd()
	{
		// A timer that is disabled or was never started never reports an end.
		if (!m_bEnable)
		{
			return false;
		}
		// With a period of 0, this is true on the first check after any restart.
		return Now() - m_dStartTime >= m_dPeriodTime;
	}
}

/// <summary>
/// 第一次检查立即到时的周期计时器, 之后按周期.
/// </summary>
public class FlexibleTimeRegulatorFirstTime : FlexibleTimeRegulator
{
	private bool m_bFirstTime = true;

	public override void ResetPeriodTime(float periodTime)
	{
		base.ResetPeriodTime(periodTime);
		m_bFirstTime = true;
	}

	public override bool IsTimeEnd()
	{
		// The immediate result is re-armed only by ResetPeriodTime; calling ReEnableRegulator
		// alone does not make the next check fire at once.
		if (m_bEnable && m_bFirstTime)
		{
			m_bFirstTime = false;
			return true;
		}
		return base.IsTimeEnd();
	}
}

/// <summary>
/// 用真实时间(不受timeScale影响)的周期计时器, 用于暂停时的界面.
/// </summary>
public class FlexibleRealTimeRegulator : FlexibleTimeRegulator
{
	protected override float Now()
	{
		return Time.realtimeSinceStartup;
	}
}
