/// <summary>
/// Sprint is 0 and therefore the default, not Normal.
/// </summary>
public enum CameraFieldViewState{
	Sprint, // 冲刺
	SprintToNormal , //冲刺到标准
	Normal ,  // 标准
	NormalToSprint ,
}
