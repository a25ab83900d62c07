/*
 * Offers timeouts either on the global tick clock through TickHelper or on a StopwatchWatcher's
 * milestones.
 */
using System;
using ValleRia.Tick;
using ValleRia.Utils.Time;
using ValleRia.Events;

namespace ValleRia.Utils.Timeout
{
  public static class TimeoutUtils
  {
    public static TickReceiver SetTimeout(TimeSpan _timeout, Action<float> _callback)
    {
      return TickHelper.SetTimeout(_timeout, _callback);
    }

    /// <summary>
    /// Adds a milestone at _timeout and subscribes a receiver that ignores events whose RealTime is
    /// below it. The first qualifying event runs the callback, and then the receiver unsubscribes
    /// itself.
    /// </summary>
    public static EventReceiver<StopwatchMilestoneReached> SetTimeoutInFocus(TimeSpan _timeout, Action<StopwatchMilestoneReached> _callback, StopwatchWatcher _watcher)
    {
      _watcher.AddMilestone(_timeout);

      EventReceiver<StopwatchMilestoneReached> receiver = null;

      receiver = new EventReceiver<StopwatchMilestoneReached>((StopwatchMilestoneReached ev) =>
      {
        if (ev.RealTime >= _timeout)
        {
          _callback(ev);

          _watcher.RemoveListener(receiver);
        }
      });

      _watcher.AddListener(receiver);

      return receiver;
    }

    public static void RemoveTimeout(TickReceiver _receiver)
    {
      TickHelper.RemoveReceiver(_receiver);
    }
  }
}
