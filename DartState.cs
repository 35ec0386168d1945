/// <summary>
/// Dart phases in order: idle, following the touch, then flying to the target.
/// </summary>
public enum DartState{
	Idle,

	FollowingTouch,

	FlyingToTarget,

}
