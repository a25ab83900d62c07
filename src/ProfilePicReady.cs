/*
 * Event object carrying a PicSize, always constructed with the fixed ProfilePicEventReady ID.
 */
using ValleRia.Events;

public class ProfilePicReady : Event
{
    public const string EVENT_ID = "ProfilePicEventReady";

    public readonly PicSize    size;

    public ProfilePicReady(PicSize _size) : base(EVENT_ID)
    {
        size = _size;
    }
}
