using ValleRia.Events;

/// <summary>
/// Sent by the tutorial to the main menu to blink the theme shop button Times times.
/// </summary>
public class BlinkThemeShopButtonEvent : Event
{
    public const string EVENT_ID = "BlinkThemeShopButton";

    public readonly int Times;

    public BlinkThemeShopButtonEvent(int _times) : base(EVENT_ID)
    {
        Times = _times;
    }
}
