using ValleRia.Events;

/// <summary>
/// Sent by the game scene when the whole game-over sequence has ended, before the results.
/// </summary>
public class LoseFullSeqCompletedEvent : Event
{
    public const string EVENT_ID = "LoseFullSeqCompleted";

    public LoseFullSeqCompletedEvent() : base(EVENT_ID)
    {
    }
}
