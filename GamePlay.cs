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
#if DUPLICATE_ENUMS //编译用的是TwentyOneCtrl.cs里的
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
