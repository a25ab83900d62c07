/*
 * Event-dispatching panel with an ID, closing by referrer, and focus hooks that name the other
 * panel.
 */
using ValleRia.Events;

public interface IPanel : IEventDispatcher
{
    string PanelID { get; }
    string DetailedPanelName { get; }
    void Close(string _referrer = "auto");
    void HandleFocusLost(IPanel _openedPanel);
    void HandleFocusGained(IPanel _closedPanel);
}
