/// <summary>
/// 角色各档最大速度与加减速度(来自数据表).
/// </summary>
public class MaxSpeedSprint
{
	/// <summary>
	/// Sprint is off by default, and the default sprint speed equals the run speed, 3.
	/// </summary>
	public bool CanSprint = false;
	public float MaxWalkSpeed = 2.5f;
	public float MaxRunSpeed = 3f;
	public float MaxSprintSpeed = 3f;
	public float NormalAcc = 5f;
	public float Dec = 5f;
}
