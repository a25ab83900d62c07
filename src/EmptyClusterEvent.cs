/// <summary>
/// Event that makes Game.notify empty the cluster at Pos.
/// </summary>
public class EmptyClusterEvent : ValleRia.Events.Event
{
    public const string EVENT_ID = "EmptyCluster";
    public readonly Point Pos;

    public EmptyClusterEvent(Point _pos) : base(EVENT_ID)
    {
        Pos = _pos;
    }
}
