using ValleRia.Events;

/// <summary>
/// Sent by PlaySession to the game scene at game over when no extra life is left.
/// </summary>
public class ApplyGameOverEvent : Event
{
    public const string EVENT_ID = "ApplyGameOver";

    public ApplyGameOverEvent() : base(EVENT_ID)
    {
    }
}
