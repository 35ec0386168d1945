/// <summary>
/// Enums for the shop UI: a button's state, the kind of model shown, and the open shop window.
/// </summary>
public enum ShopButtonState
{
    Null,
    Owned,
    Buy,
    Equiped,
    Open
}
public enum ShopModelType
{
    Null,
    Player,
    Horse,
    Weapon,
    Box,
    Supply,
    Bullet,
    NPCman
}
/// <summary>
/// Null is last here (value 5), so default(ShopWindow) is Weapon, not Null.
/// </summary>
public enum ShopWindow
{
    Weapon,
    Clothes,
    Supplies,
    Horse,
    Box,
    Null
}
