/*
 * Payload types passed through EventManager.TriggerEvent. Each derives from GameEventArg, so
 * listeners cast the received argument to the type the event name implies. PDGameOverEvent carries
 * no data.
 */
using Facebook.Unity;

public class PDCharacterPurchaseEvent : GameEventArg
{
    public string char_id;
}



public class PDGameTimeEvent : GameEventArg
{
    public float time;
}

public class PDGameCoinEvent : GameEventArg
{
    public int amount;
    public string source;
}

public class GamepadInputEvent : GameEventArg
{ 
    public string key; 
}

public class PDGameHeartEvent : GameEventArg
{ 
    public int count;
}


public class PDGameOverEvent : GameEventArg
{ 
}


public class PDGameStateChangedEvent : GameEventArg
{
	public PDGameState state;
}


public class PDVideoAdEvent : GameEventArg
{
    public bool success;
    public string eventCall;
}

public class MapUnlockedEvent : GameEventArg
{
    public int id;
}
