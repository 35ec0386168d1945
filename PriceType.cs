/// <summary>
/// Currency of a price: Gem 0, Gold 1, and Null 2 for none.
/// </summary>
public enum PriceType
{

    Gem = 0,

    Gold =1,

    Null = 2
}
