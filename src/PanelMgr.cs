/*
 * Keeps open panels in opening order behind a lazily created singleton. The manager listens only
 * to the top panel. Opening a panel moves the listener off the previous top and tells that panel
 * it lost focus. Closing the top moves the listener to the new top and tells that panel it gained
 * focus. Events from the listened panel are re-dispatched through notify. PanelOpened and
 * PanelClosed carry the current list of IDs, and GenericPanels are also given a draw depth above
 * every stored depth.
 */
using System.Linq;
using ValleRia.Collections;
using ValleRia.Logging;
using ValleRia.Events;

public class PanelMgr : EventDispatcher, IEventReceiver
{
  // supports multiple panels open at any given time

  static public PanelMgr Instance
  {
    get
    {
      if (s_instance == null)
      {
        s_instance = new PanelMgr();
      }
      return s_instance;
    }
  }

  public void ForceRemoveAll()
  {// nothing to handle in our panelmgr, as we should have a close
    // event hook for all open panels
    var panels = m_currentPanels.ToList<IPanel>();
    // Iterates over a copy so the panel list can change while panels close.
    foreach (IPanel p in panels)
    {
      p.Close();
    }
  }
  
  public void HandlePanelOpened(IPanel _panel)
  {
    m_currentPanels.Add(_panel);

    _panel.AddListener(this);

    Logger.Info("<color=#0050ee>++ PanelMgr added <color=#ffffff>"
      + LatestPanelName + "</color>, and started listening! Now "
      + TotalOpenPanels + " are open: <color=#bb00bb>"
      + AllActivePanelNames.Dump() + "</color></color>");
    
    if (m_currentPanels.Count > 1)
    {
      // After the Add, index Count - 2 is the panel that was on top before this one.
      var oldLatest = m_currentPanels[m_currentPanels.Count - 2];
      oldLatest.RemoveListener(this);
      
      oldLatest.HandleFocusLost(_panel);
      Logger.Warning(">>>>>> PanelMgr StopListeningToPreviousPanel(" + oldLatest + ")");
    }
    
    DispatchEvent(new PanelOpened(_panel, AllActivePanelNames));

    CheckBringForward(_panel);
  }

  public void HandlePanelClosed(IPanel _panel)
  {
    // This must be checked before Remove, because LatestPanel changes afterwards.
    bool isLatest = (_panel == LatestPanel);
    
    m_currentPanels.Remove(_panel);
    _panel.RemoveListener(this);
    Logger.Info("<color=#0050ee>-- PanelMgr removed <color=#ffffff>"
      + _panel.PanelID + "</color>, and stopped listening. Now "
      + TotalOpenPanels + " are open: <color=#bb00bb>"
      + AllActivePanelNames.Dump() + "</color></color>");

    DispatchEvent(new PanelClosed(_panel, AllActivePanelNames));

    // Closing a panel below the top leaves the listener and focus where they are.
    if (isLatest && m_currentPanels.Count > 0)
    {
      var newLatest = m_currentPanels[m_currentPanels.Count - 1];
      newLatest.AddListener(this);
      
      newLatest.HandleFocusGained(_panel);
      Logger.Warning(">>>>> PanelMgr StartListeningToLatestPanel(" + newLatest + ")");
    }

    CheckRemovePanelDepth(_panel);
  }

  public string LatestPanelName
  {
    get
    {
      IPanel latestPanel = LatestPanel;
      return (latestPanel == null ? null : latestPanel.DetailedPanelName);
    }
  }

  public IPanel LatestPanel
  {
    get { return m_currentPanels.Count > 0 ? m_currentPanels[m_currentPanels.Count - 1] : null; }
  }

  public System.Collections.Generic.IList<string> AllActivePanelNames
  {
    // Builds a new list on each call, so each event holds a snapshot of the open panels.
    get { return m_currentPanels.ToList().ConvertAll(item => item.PanelID).ToList(); }
  }

  public int TotalOpenPanels
  {
    get { return m_currentPanels.Count; }
  }

  void CheckBringForward(IPanel _panel)
  {
    var genericPanel = _panel as GenericPanel;
    if (genericPanel == null)
    {
      return;
    }

    int depth = GetNextAvailableDepth();
    genericPanel.BringForward(depth);
    StorePanelDepth(genericPanel, depth);
  }

  void StorePanelDepth(IPanel _panel, int _depth)
  {
    // Opening the same panel again overwrites its stored depth.
    m_depthByPanel[_panel] = _depth;
  }

  void CheckRemovePanelDepth(IPanel _panel)
  {
    if (m_depthByPanel.ContainsKey(_panel))
    {
      m_depthByPanel.Remove(_panel);
    }
  }

  int GetNextAvailableDepth()
  {
    // The result is the larger of Count - 1 and the highest stored depth + 1. With 3 open panels
    // and stored depths {2, 5}, it starts at 2, then 3, then ends at 6.
    int lowestDepth = m_currentPanels.Count - 1;
    foreach (var pair in m_depthByPanel)
    {
      int depth = pair.Value + 1;
      if (depth > lowestDepth)
      {
        lowestDepth = depth;
      }
    }
    return lowestDepth;
  }

  private PanelMgr()
  {
    m_currentPanels = new System.Collections.Generic.List<IPanel>();
    m_depthByPanel = new System.Collections.Generic.Dictionary<IPanel, int>();
  }

  // forwards to anyone that registered with us
  public void notify(Event _event)
  {
    DispatchEvent(_event);
  }
  
  public override string ToString()
  {
    return string.Format("[PanelMgr: LatestPanelName={0}, AllActivePanelNames={1}]",
                         LatestPanelName,
                         AllActivePanelNames.Dump());
  }
  
  static private PanelMgr s_instance;
  System.Collections.Generic.IList<IPanel> m_currentPanels;
  System.Collections.Generic.Dictionary<IPanel, int> m_depthByPanel;
}
