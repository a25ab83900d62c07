using ValleRia.Events;

/// <summary>
/// Sent by PlaySession to the game scene before the offered blocks are swapped, so they slide out.
/// </summary>
public class PrepareForBlockSwapEvent : Event
{
    public const string EVENT_ID = "PrepareForBlockSwap";

    public PrepareForBlockSwapEvent() : base(EVENT_ID)
    {
    }
}
