using System;
using ValleRia.Events;

namespace ValleRia.Utils.Time
{
  /// <summary>
  /// Sent by a StopwatchWatcher when its in-focus time has reached one of its milestones.
  /// </summary>
  public class StopwatchMilestoneReached : Event
  {
    public const string EVENT_ID = "StopwatchMilestoneReached";

    private TimeSpan m_milestone;
    private TimeSpan m_realTime;

    public StopwatchMilestoneReached(TimeSpan _milestone, TimeSpan _realTime) : base(EVENT_ID)
    {
      m_milestone = _milestone;
      m_realTime = _realTime;
    }

    public TimeSpan Milestone { get { return m_milestone; } }

    /// <summary>
    /// The in-focus time the watcher had measured when it sent this.
    /// </summary>
    public TimeSpan RealTime { get { return m_realTime; } }

    public override string ToString()
    {
      return string.Format("[StopwatchMilestoneReached: Milestone={0}, RealTime={1}]", m_milestone, m_realTime);
    }
  }
}
