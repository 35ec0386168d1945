/// <summary>
/// Movement modes: none, idle, walking or running front and back, or rushing forward.
/// </summary>
public enum RunType{
	Null,
	Idle,
	WalkFront  ,
	WalkBack ,
	RunFront, 
	RunBack,
	RushFront , 
}
