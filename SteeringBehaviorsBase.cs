/*
 * Computes a steering velocity for one Player from a bitmask of switched-on behaviors. Callers
 * switch behaviors with AllOff and the On methods, and set the target, deceleration and speed
 * limits. Calculate then picks one base behavior, rocker over arrive over idle, and adds a
 * separation correction on top if that flag is set. Rocker and Idle return zero here and are
 * virtual, so subclasses supply real movement. SteerData holds the speed and acceleration numbers
 * that the max-speed setters read and write.
 */
using UnityEngine;

/// <summary>
/// 操控行为基类(Buckland式): 打开的行为(behavior_type标志)决定Calculate()得出的速度.
/// </summary>
public class SteeringBehaviorsBase
{
	#region Members
	protected Player m_dPlayer;
	public SteerData m_dSteerData = new SteerData();
	public MyCtrlPlayer ctrPlayer;

	/// <summary>
	/// The On methods only OR bits in and nothing clears a single bit, so AllOff is the only way to
	/// turn any behavior off.
	/// </summary>
	private int m_iFlags = (int)behavior_type.none;
	private Vector3 m_vTarget = Vector3.zero;
	private Deceleration m_eDeceleration = Deceleration.normal;
	//减速的微调参数
	private const float DecelerationTweaker = 0.3f;
	//到达的距离
	private const float ArriveDistance = 0.05f;
	//分离的半径
	private const float SeparationRadius = 1.0f;
	#endregion

	#region Methods
	public SteeringBehaviorsBase(Player player)
	{
		m_dPlayer = player;
	}

	public void AllOff()
	{
		m_iFlags = (int)behavior_type.none;
	}

	public void RockerOn()
	{
		m_iFlags |= (int)behavior_type.rocker;
	}

	public void ArriveOn()
	{
		m_iFlags |= (int)behavior_type.arrive;
	}

	public void SeparationOn()
	{
		m_iFlags |= (int)behavior_type.separation;
	}

	/// <summary>
	/// True only when every bit of the type's value is set, so a type whose value combines several
	/// bits counts as on only if all of them are.
	/// </summary>
	private bool On(behavior_type type)
	{
		return (m_iFlags & (int)type) == (int)type;
	}

	public void SetTarget(Vector3 target)
	{
		m_vTarget = target;
	}

	public void SetAcc(Deceleration deceleration)
	{
		m_eDeceleration = deceleration;
	}

	public void SetCurAcc(float acc)
	{
		m_dSteerData.m_dCurAcc = acc;
	}

	public void SetMaxSpeed(float speed)
	{
		m_dSteerData.m_dMaxSpeed = speed;
	}

	/// <summary>
	/// Walk and Run copy the stored per-gait limits and ignore the speed argument, and Idle forces
	/// zero; only other speed types use speed.
	/// </summary>
	public void SetMaxSpeed(SpeedType speedType, float speed)
	{
		switch (speedType)
		{
			case SpeedType.Walk:
				m_dSteerData.m_dMaxSpeed = m_dSteerData.m_dMaxWalkSpeed;
				break;
			case SpeedType.Run:
				m_dSteerData.m_dMaxSpeed = m_dSteerData.m_dMaxRunSpeed;
				break;
			case SpeedType.Idle:
				m_dSteerData.m_dMaxSpeed = 0;
				break;
			default:
				m_dSteerData.m_dMaxSpeed = speed;
				break;
		}
	}

	/// <summary>
	/// Keeps the cached scalar speed in step with the vector; writing m_vCurVelocity directly would
	/// leave m_dCurSpeed stale.
	/// </summary>
	public void SetCurrentVelocity(Vector3 velocity)
	{
		m_dSteerData.m_vCurVelocity = velocity;
		m_dSteerData.m_dCurSpeed = velocity.magnitude;
	}

	/// <summary>
	/// 计算打开的行为合成的速度.
	/// </summary>
	public Vector3 Calculate()
	{
		Vector3 result = Vector3.zero;
		// The base behaviors are exclusive: rocker wins over arrive, and with neither on, Idle is
		// used.
		if (On(behavior_type.rocker))
		{
			result = Rocker();
		}
		else if (On(behavior_type.arrive))
		{
			result = Arrive(m_vTarget, m_eDeceleration);
		}
		else
		{
			result = Idle();
		}
		if (On(behavior_type.separation))
		{
			// Separation gets the chosen velocity so it can cancel only the part heading toward a
			// neighbour.
			result += Separation(result);
		}
		return result;
	}

	public virtual Vector3 Idle()
	{
		return Vector3.zero;
	}

	public virtual Vector3 Rocker()
	{
		return Vector3.zero;
	}

	/// <summary>
	/// 到达目标: 越近越慢, 速度不超过最大速度.
	/// </summary>
	public virtual Vector3 Arrive(Vector3 target, Deceleration deceleration)
	{
		Vector3 toTarget = target - m_dPlayer.GetPosition();
		// Height is dropped, so distance and direction are horizontal only.
		toTarget.y = 0;
		float dist = toTarget.magnitude;
		if (dist <= ArriveDistance)
		{
			return Vector3.zero;
		}
		// Example: with dist 3 and a deceleration whose value is 2, speed = 3 / (2 * 0.3) = 5,
		// which the next line caps at the max speed, e.g. 3.
		float speed = dist / ((float)deceleration * DecelerationTweaker);
		speed = Mathf.Min(speed, m_dSteerData.m_dMaxSpeed);
		if (GameCtrlData.updateTime > 0)
		{
			//一帧内不越过目标
			speed = Mathf.Min(speed, dist / GameCtrlData.updateTime);
		}
		// Dividing by dist normalises toTarget, so the result's length equals speed; dist is above
		// ArriveDistance here, so it is never zero.
		return toTarget * (speed / dist);
	}

	/// <summary>
	/// 与附近的其他角色保持距离: 分离半径内不再向活着的角色走近(从旁边绕过), 重叠的部分推开.
	/// </summary>
	public virtual Vector3 Separation(Vector3 velocity)
	{
		Vector3 result = Vector3.zero;
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		if (gameCtrl.m_pEnemyFactory == null)
		{
			return result;
		}
		foreach (PlayerBase pb in gameCtrl.m_pEnemyFactory.GetActivePlayer())
		{
			// Skips null entries, this player itself, inactive players and players with blood at
			// or below zero.
			if (pb == null || pb.m_dPlayer == null || pb.m_dPlayer == m_dPlayer || !pb.m_dPlayer.IsActive() || pb.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood <= 0)
			{
				continue;
			}
			Vector3 away = m_dPlayer.GetPosition() - pb.m_dPlayer.GetPosition();
			away.y = 0;
			float dist = away.magnitude;
			// Coincident positions give no direction and are skipped; neighbours at or beyond the
			// radius have no effect.
			if (dist > 0.0001f && dist < SeparationRadius)
			{
				away /= dist;
				// Includes corrections from earlier neighbours, so each neighbour sees the already
				// adjusted velocity and approach is not cancelled twice.
				Vector3 vel = velocity + result;
				// speed is the velocity component along away; a negative value means moving toward
				// the neighbour.
				float speed = Vector3.Dot(vel, away);
				if (speed < 0)
				{
					//不再走近, 旁边的速度留着(绕过去); 正对着走就往右挪一点, 摇杆推着就从右边绕
					result -= away * speed;
					if ((vel - away * speed).sqrMagnitude < 0.0001f)
					{
						// (-z, 0, x) is away turned 90 degrees in the horizontal plane.
						result += new Vector3(-away.z, 0, away.x) * 0.05f;
					}
				}
				else
				{
					//重叠的部分约一秒推开
					result += away * Mathf.Max(0, SeparationRadius - dist - speed);
				}
			}
		}
		return result;
	}
	#endregion
}

/// <summary>
/// 操控数据: 当前速度、加速度和各档最大速度.
/// </summary>
public class SteerData
{
	public Vector3 m_vCurVelocity = Vector3.zero;
	/// <summary>
	/// Magnitude of m_vCurVelocity, kept in step only by SetCurrentVelocity.
	/// </summary>
	public float m_dCurSpeed;
	public float m_dCurAcc = 5f;
	public float m_dNormalAcc = 5f;
	public float m_dSpritAcc = 10f;
	public float m_dDec = 5f;
	public float m_dMaxSpeed = 3f;
	public float m_dMaxWalkSpeed = 2.5f;
	public float m_dMaxRunSpeed = 3f;
	public float m_dMaxSprintSpeed = 3f;

	public void SetMaxSpeed(MaxSpeedSprint maxSpeed)
	{
		m_dMaxWalkSpeed = maxSpeed.MaxWalkSpeed;
		m_dMaxRunSpeed = maxSpeed.MaxRunSpeed;
		// Without CanSprint, the sprint limit falls back to run speed and sprint acceleration to
		// normal acceleration; otherwise sprint acceleration is double the normal one.
		m_dMaxSprintSpeed = maxSpeed.CanSprint ? maxSpeed.MaxSprintSpeed : maxSpeed.MaxRunSpeed;
		m_dNormalAcc = maxSpeed.NormalAcc;
		m_dSpritAcc = maxSpeed.CanSprint ? maxSpeed.NormalAcc * 2 : maxSpeed.NormalAcc;
		m_dDec = maxSpeed.Dec;
		// The current acceleration is only reset when it is not positive, so a value already set
		// via SetCurAcc survives.
		if (m_dCurAcc <= 0)
		{
			m_dCurAcc = m_dNormalAcc;
		}
	}
}
