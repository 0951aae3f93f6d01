/// <summary>
/// A parameterless message that dispatches itself as soon as it is constructed.
/// </summary>
public class StartFightMsg : GameMessage {
	public StartFightMsg()
	{
        MessageManager.dispatch(this);
	}
}
