using ValleRia.Events;

/// <summary>
/// Sent by the main menu's play button; AppFlowCoordinator turns it into a PlaySession.
/// </summary>
public class StartGameEvent : Event
{
    public const string EVENT_ID = "StartGame";

    public StartGameEvent() : base(EVENT_ID)
    {
    }
}
