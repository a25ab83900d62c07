using ValleRia.Events;

/// <summary>
/// Sent by the game scene when the animation that shows why the game was lost has ended.
/// </summary>
public class LoseReasonSeqCompletedEvent : Event
{
    public const string EVENT_ID = "LoseReasonSeqCompleted";

    public LoseReasonSeqCompletedEvent() : base(EVENT_ID)
    {
    }
}
