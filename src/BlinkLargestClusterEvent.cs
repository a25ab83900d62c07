using ValleRia.Events;

/// <summary>
/// Sent by the tutorial to the game scene to blink the largest cluster on the board.
/// </summary>
public class BlinkLargestClusterEvent : Event
{
    public const string EVENT_ID = "BlinkLargestCluster";

    public BlinkLargestClusterEvent() : base(EVENT_ID)
    {
    }
}
