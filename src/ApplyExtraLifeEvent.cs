using ValleRia.Events;

/// <summary>
/// Sent by PlaySession to the game scene at game over when an extra life is available.
/// </summary>
public class ApplyExtraLifeEvent : Event
{
    public const string EVENT_ID = "ApplyExtraLife";

    public ApplyExtraLifeEvent() : base(EVENT_ID)
    {
    }
}
