using ValleRia.Events;

/// <summary>
/// Sent by the result panel when the player asks to share the result.
/// </summary>
public class ShareResultEvent : Event
{
    public const string EVENT_ID = "ShareResult";

    public ShareResultEvent() : base(EVENT_ID)
    {
    }
}
