/*
 * Counts time on the tick only while the app is in focus: from WillEnterBackground until
 * DidEnterForeground nothing is counted, and the first tick after coming back (whose delta spans
 * the time away) is skipped. Each watcher from GetNewWatcher starts at zero and gets the counted
 * time while it has milestones ahead.
 */
using System;
using System.Collections.Generic;
using ValleRia.Application.AppStateChange;
using ValleRia.Application.AppStateChange.Events;
using ValleRia.Events;
using ValleRia.Tick;

namespace ValleRia.Utils.Time
{
  public class AppFocusAwareStopwatch : ITickListener, IEventReceiver
  {
    private List<StopwatchWatcher> m_watchers;
    private bool m_inFocus;
    private bool m_skipNextTick;

    public AppFocusAwareStopwatch(AbstractAppStateChangeHelper _appStateHelper, ITickAgent _tickAgent)
    {
      m_watchers = new List<StopwatchWatcher>();
      m_inFocus = true;
      _appStateHelper.AddListener(this);
      _tickAgent.AddListener(this);
    }

    public StopwatchWatcher GetNewWatcher()
    {
      return new StopwatchWatcher(this);
    }

    /// <summary>
    /// Makes the watcher get the counted time until its milestones are all reached.
    /// </summary>
    public void Track(StopwatchWatcher _watcher)
    {
      if (!m_watchers.Contains(_watcher))
      {
        m_watchers.Add(_watcher);
      }
    }

    public void Tick(float _dt)
    {
      if (!m_inFocus)
      {
        return;
      }
      if (m_skipNextTick)
      {
        m_skipNextTick = false;
        return;
      }

      TimeSpan dt = TimeSpan.FromSeconds(_dt);
      foreach (var watcher in m_watchers.ToArray())
      {
        if (!watcher.Advance(dt))
        {
          m_watchers.Remove(watcher);
        }
      }
    }

    public void notify(Event _event)
    {
      var update = _event as AppStateUpdate;
      if (update == null)
      {
        return;
      }
      if (update.Status == AppStateChangeStatus.WillEnterBackground)
      {
        m_inFocus = false;
      }
      else if (update.Status == AppStateChangeStatus.DidEnterForeground)
      {
        m_inFocus = true;
        m_skipNextTick = true;
      }
    }
  }
}
