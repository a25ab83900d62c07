using ValleRia.Events;

/// <summary>
/// Sent by the game scene when the block swap button is pressed.
/// </summary>
public class SwapBlocksButtonClickedEvent : Event
{
    public const string EVENT_ID = "SwapBlocksButtonClicked";

    public SwapBlocksButtonClickedEvent() : base(EVENT_ID)
    {
    }
}
