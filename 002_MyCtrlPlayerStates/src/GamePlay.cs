public enum SelectedButton
{
    Yes,
    No
}
public enum SupplyType
{
    Bullet,
    Blood
}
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
