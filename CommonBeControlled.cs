/// <summary>
/// Shared, lazily created state for PlayerBase whose Enter, Execute and Exit do nothing and whose
/// OnMessage returns false for every telegram, so while an entity is in it nothing in this class
/// moves it.
/// </summary>
class CommonBeControlled : State<PlayerBase>
{
    private static CommonBeControlled instance;
    private CommonBeControlled() { }

    public static CommonBeControlled Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CommonBeControlled();
            }
            return instance;
        }
    }
    
    public override void Enter(PlayerBase player)
    {

    }

    public override void Execute(PlayerBase player)
    {
        
    }

    public override void Exit(PlayerBase player)
    {

    }

    public override bool OnMessage(PlayerBase playerBase, Telegram telegram)
    {
        return false;
    }
}
