/*
 * Panel events carry the panel involved and the list of open panel IDs at dispatch time.
 * PanelOpened and PanelClosed differ only in their event ID constant, which receivers use to tell
 * them apart.
 */
using System.Collections.Generic;

using ValleRia.Events;

public abstract class AbstractPanelEvent : Event
{
  public AbstractPanelEvent(string _eventID, IPanel _panel, IList<string> _openPanels)
    : base(_eventID)
  {
    Panel = _panel;
    OpenPanels = _openPanels;
  }

  public string PanelID
  {
    get { return Panel.PanelID; }
  }

  public string LastOpenPanel
  {
    // The last entry is the most recently opened panel; gives null when no panels are open.
    get { return OpenPanels.Count > 0 ? OpenPanels[OpenPanels.Count-1] : null; }
  }

  public int TotalOpenPanels
  {
    get { return OpenPanels.Count; }
  }

  public readonly IList<string> OpenPanels;
  public readonly IPanel Panel;
}

public class PanelOpened : AbstractPanelEvent
{
  public new const string EVENT_ID = "PanelOpened";
  public PanelOpened(IPanel _panel, IList<string> _openPanels) : base(EVENT_ID, _panel, _openPanels) {}
}
public class PanelClosed : AbstractPanelEvent
{
  public new const string EVENT_ID = "PanelClosed";
  public PanelClosed(IPanel _panel, IList<string> _openPanels) : base(EVENT_ID, _panel, _openPanels) {}
}
