using ValleRia.Events;

/// <summary>
/// Sent by the game scene when the extra-life animation has ended, so that play goes on.
/// </summary>
public class ExtraLifeAnimCompletedEvent : Event
{
    public const string EVENT_ID = "ExtraLifeAnimCompleted";

    public ExtraLifeAnimCompletedEvent() : base(EVENT_ID)
    {
    }
}
