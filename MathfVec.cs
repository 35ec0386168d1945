/*
 * Stateless helpers for angles, vectors, NavMesh sampling and clock time. The ref SampleNavMesh
 * overload and SampleRangeNavMesh both call the four-argument SampleNavMesh, which wraps
 * NavMesh.SamplePosition.
 */
using System;
using UnityEngine;

/// <summary>
/// 向量、角度、导航网格采样和时间的辅助方法.
/// </summary>
public static class MathfVec
{
	//默认的导航网格采样距离
	private const float DefaultSampleDistance = 1f;

	/// <summary>
	/// 从from转到to绕Y轴的有符号角度(顺时针为正), 只看XZ平面.
	/// </summary>
	public static float GetAngleBetweenVec3(Vector3 from, Vector3 to)
	{
		// Dropping y measures only the turn seen from above; forward to right gives +90 and
		// forward to left gives -90.
		from.y = 0;
		to.y = 0;
		float angle = Vector3.Angle(from, to);
		if (Vector3.Cross(from, to).y < 0)
		{
			angle = -angle;
		}
		return angle;
	}

	/// <summary>
	/// 把角度转到(-180,180].
	/// </summary>
	public static float ChangeAngleIn180(float angle)
	{
		// C# % keeps the sign of the dividend, so 370 gives 10, 190 gives -170, and -540 gives
		// -180, which is then shifted to 180.
		angle = angle % 360f;
		if (angle > 180f)
		{
			angle -= 360f;
		}
		else if (angle <= -180f)
		{
			angle += 360f;
		}
		return angle;
	}

	/// <summary>
	/// 摇杆的方向相对于正上方的角度(顺时针为正).
	/// </summary>
	public static float GetFingerAngle(Vector2 pos)
	{
		// The arguments are swapped from the usual Atan2(y, x), so zero points up: (1,0) gives 90,
		// (0,-1) gives 180 and (-1,0) gives -90.
		return Mathf.Atan2(pos.x, pos.y) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// 把向量绕指定的轴转一个角度.
	/// </summary>
	public static Vector3 TurnVec3WithAngle(Vector3 vec, float angle, RotatePlane plane)
	{
		// Any plane other than X or Z rotates about Y.
		Vector3 axis = Vector3.up;
		switch (plane)
		{
			case RotatePlane.X:
				axis = Vector3.right;
				break;
			case RotatePlane.Z:
				axis = Vector3.forward;
				break;
		}
		return Quaternion.AngleAxis(angle, axis) * vec;
	}

	/// <summary>
	/// 屏幕像素坐标转成厘米.
	/// </summary>
	public static Vector2 ScreenPosCM(Vector2 screenPos)
	{
		float dpi = Screen.dpi;
		// Screen.dpi is 0 when the device cannot report it, and 160 is then assumed; 320 px
		// becomes 2 inches, or 5.08 cm.
		if (dpi <= 0)
		{
			dpi = 160f;
		}
		return screenPos / dpi * 2.54f;
	}

	/// <summary>
	/// 在导航网格上找离pos最近的点, 找到则改写pos.
	/// </summary>
	public static bool SampleNavMesh(ref Vector3 pos, int mask)
	{
		// pos is overwritten only on success, and the search radius is one unit.
		Vector3 result = pos;
		if (SampleNavMesh(pos, mask, ref result, DefaultSampleDistance))
		{
			pos = result;
			return true;
		}
		return false;
	}

	/// <summary>
	/// 在pos附近maxDistance内找导航网格上的点.
	/// </summary>
	public static bool SampleNavMesh(Vector3 pos, int mask, ref Vector3 result, float maxDistance)
	{
		NavMeshHit hit;
		if (NavMesh.SamplePosition(pos, out hit, maxDistance, mask))
		{
			result = hit.position;
			return true;
		}
		return false;
	}

	/// <summary>
	/// 在center周围range远的随机一点上采样导航网格.
	/// </summary>
	public static bool SampleRangeNavMesh(Vector3 center, float range, ref Vector3 result, int mask)
	{
		Vector2 dir = UnityEngine.Random.insideUnitCircle;
		// A sample at the centre cannot be normalized into a direction, so it is replaced by
		// straight up.
		if (dir.sqrMagnitude < 0.0001f)
		{
			dir = Vector2.up;
		}
		dir = dir.normalized * range;
		Vector3 pos = center + new Vector3(dir.x, 0, dir.y);
		// The point sits exactly range away on XZ; range 10 with dir (0.3,0.4) gives
		// center+(6,0,8). The search radius is never below one unit.
		return SampleNavMesh(pos, mask, ref result, Mathf.Max(range, DefaultSampleDistance));
	}

	/// <summary>
	/// 本机时间(秒).
	/// </summary>
	public static long GetNativeSeconds()
	{
		// Whole seconds of local-time ticks (100 ns each), so the value jumps when the device
		// clock or time zone changes.
		return DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
	}

	/// <summary>
	/// 现在的钟点是否在[earliestHour, latestHour]内(可跨过午夜).
	/// </summary>
	public static bool IsTimeValid(int earliestHour, int latestHour)
	{
		int hour = DateTime.Now.Hour;
		if (earliestHour <= latestHour)
		{
			return hour >= earliestHour && hour <= latestHour;
		}
		// This is the window that wraps past midnight; with 22 to 4, hours 23 and 3 pass and 12
		// fails. Both ends are whole hours, so 4:59 still passes.
		return hour >= earliestHour || hour <= latestHour;
	}
}
