using ValleRia.Events;

/// <summary>
/// Sent by the result panel when its panels start to leave for a replay.
/// </summary>
public class ResultResetAnimsStartedEvent : Event
{
    public const string EVENT_ID = "ResultResetAnimsStarted";

    public ResultResetAnimsStartedEvent() : base(EVENT_ID)
    {
    }
}
