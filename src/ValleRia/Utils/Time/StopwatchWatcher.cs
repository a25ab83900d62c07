using System;
using System.Collections.Generic;
using ValleRia.Events;

namespace ValleRia.Utils.Time
{
  /// <summary>
  /// Measures the time its AppFocusAwareStopwatch counts (time in focus) from its creation, and
  /// sends StopwatchMilestoneReached once for each milestone added, when the time reaches it.
  /// </summary>
  public class StopwatchWatcher : EventDispatcher
  {
    private AppFocusAwareStopwatch m_stopwatch;
    private TimeSpan m_elapsed;
    private List<TimeSpan> m_milestones;

    public StopwatchWatcher(AppFocusAwareStopwatch _stopwatch)
    {
      m_stopwatch = _stopwatch;
      m_elapsed = TimeSpan.Zero;
      m_milestones = new List<TimeSpan>();
    }

    public TimeSpan Elapsed { get { return m_elapsed; } }

    public void AddMilestone(TimeSpan _milestone)
    {
      m_milestones.Add(_milestone);
      m_stopwatch.Track(this);
    }

    /// <summary>
    /// Called by the stopwatch with the in-focus time of the last tick. Returns whether any
    /// milestone is still ahead.
    /// </summary>
    public bool Advance(TimeSpan _dt)
    {
      m_elapsed += _dt;
      var reached = m_milestones.FindAll(milestone => milestone <= m_elapsed);
      m_milestones.RemoveAll(milestone => milestone <= m_elapsed);
      reached.Sort();
      foreach (var milestone in reached)
      {
        DispatchEvent(new StopwatchMilestoneReached(milestone, m_elapsed));
      }
      return m_milestones.Count > 0;
    }
  }
}
