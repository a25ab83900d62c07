using ValleRia.Events;

/// <summary>
/// Sent by PlaySession to its listeners when the player quits the game; AppFlowCoordinator then returns to the main menu.
/// </summary>
public class PlaySessionCompleteEvent : Event
{
    public const string EVENT_ID = "PlaySessionComplete";

    public PlaySessionCompleteEvent() : base(EVENT_ID)
    {
    }
}
