using ValleRia.Events;

/// <summary>
/// Sent by the pause and result panels when the player leaves the game for the main menu.
/// </summary>
public class QuitGameEvent : Event
{
    public const string EVENT_ID = "QuitGame";

    public QuitGameEvent() : base(EVENT_ID)
    {
    }
}
