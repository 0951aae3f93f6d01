/// <summary>
/// Base message type; constructing an ExitBattleMsg or GameOverMsg dispatches it through
/// MessageManager at once.
/// </summary>
public class GameMessage
{
    public GameMessage()
    {
    }
}

public class ExitBattleMsg : GameMessage
{
    public ExitBattleMsg()
    {
        MessageManager.dispatch(this);
    }
}

public class GameOverMsg : GameMessage
{
    public GameOverMsg()
    {
        MessageManager.dispatch(this);
    }
}
