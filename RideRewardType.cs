/// <summary>
/// Ride reward medals, best first: Gold 0, Silver 1, Bronze 2.
/// </summary>
public enum RideRewardType
{

    Gold,

    Silver,

    Bronze
}
