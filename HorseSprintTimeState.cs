/// <summary>
/// Sprint timer states: nothing, waiting to recover, recovering, running, numbered 0 to 3.
/// </summary>
public enum HorseSprintTimeState{
	Nothing ,
	Waiting2Recover ,
	Recovering ,
	Running 
}
