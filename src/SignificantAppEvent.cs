/// <summary>
/// App-level events outside gameplay: reaching the main menu and opening or closing a panel.
/// </summary>
public enum SignificantAppEvent
{
    MainMenuReached,
    PanelOpened,
    PanelClosed,
}
