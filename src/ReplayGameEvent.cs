using ValleRia.Events;

/// <summary>
/// Sent by the pause and result panels when the player wants a new game; PlaySession passes it on
/// to AppFlowCoordinator, which starts a new session.
/// </summary>
public class ReplayGameEvent : Event
{
    public const string EVENT_ID = "ReplayGame";

    /// <summary>
    /// True when a running game was abandoned for the new one (pause panel), false after the results.
    /// </summary>
    public readonly bool Aborted;

    public ReplayGameEvent(bool _aborted) : base(EVENT_ID)
    {
        Aborted = _aborted;
    }
}
