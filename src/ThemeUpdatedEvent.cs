using ValleRia.Events;

/// <summary>
/// Sent by ThemeSelector when a theme was activated; PreviousTheme is null for the first one.
/// </summary>
public class ThemeUpdatedEvent : Event
{
    public const string EVENT_ID = "ThemeUpdated";

    public readonly string PreviousTheme;
    public readonly string NewTheme;

    public ThemeUpdatedEvent(string _previousTheme, string _newTheme) : base(EVENT_ID)
    {
        PreviousTheme = _previousTheme;
        NewTheme = _newTheme;
    }
}
