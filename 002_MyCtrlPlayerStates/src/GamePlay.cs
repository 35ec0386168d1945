public enum SelectedButton
{
    Yes,
    No
}
public enum SupplyType
{
    Bullet,
    Blood,
    Null
}
#if DUPLICATE_ENUMS // built from TwentyOneCtrl.cs
public enum TwentyOneVSresult
{
    PlayerBlackJack,
    DealerBlackJack_NoIns,
    DealerBlackJack_BuyedIns,
    PlayerBust,
    DealerBust,
    PlayerWin,
    DealerWin,
    NoBodyWin
}
#endif
