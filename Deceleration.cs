/// <summary>
/// Levels start at 1, from slow 1 to fast 3, so default(Deceleration), which is 0, has no name.
/// </summary>
public enum Deceleration{
	slow = 1,
	
	normal = 2 ,
	
	fast = 3
}
