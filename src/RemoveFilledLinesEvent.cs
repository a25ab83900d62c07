/// <summary>
/// Event that makes Game.notify remove full lines, restricted to single-color lines when
/// RequireSameColor is set.
/// </summary>
public class RemoveFilledLinesEvent : ValleRia.Events.Event
{
    public const string EVENT_ID = "RemoveFilledLines";
    public readonly bool RequireSameColor;

    public RemoveFilledLinesEvent(bool _requireSameColor) : base(EVENT_ID)
    {
        RequireSameColor = _requireSameColor;
    }
}
