/*
 * Builds timers and blocking waits on GlobalTick.Agent: each helper wraps a closure in a
 * TickReceiver, registers it, and adds up the tick deltas it receives. Timeouts unregister
 * themselves before invoking the callback. Intervals stay registered until RemoveReceiver is given
 * the returned receiver.
 */
using System;

using ValleRia.Utils.Time;

namespace ValleRia.Tick
{
  public static class TickHelper
  {
    public static void WaitUntil(Func<float, bool> _until)
    {
      if (GlobalTick.Agent == null)
      {
        return;
      }

      // The lock is held while registering and until Monitor.Wait releases it. The tick callback
      // must take the same lock to Pulse, so the pulse cannot fire before this thread is waiting.
      // The caller stays blocked until some tick satisfies _until.
      object locker = new object();

      TickReceiver listener = null;
      listener = new TickReceiver((float _dt) =>
      {
        if (_until(_dt))
        {
          GlobalTick.Agent.RemoveListener(listener);

          lock (locker)
          {
            System.Threading.Monitor.Pulse(locker);
          }
        }
      });
      lock (locker)
      {
        GlobalTick.Agent.AddListener(listener);
        System.Threading.Monitor.Wait(locker);
      }
    }

    public static void WaitTicks(int _ticks)
    {
      // The captured count drops once per tick: with 3 the wait ends on the third tick, and with 0
      // or less on the first.
      WaitUntil((float _dt) =>
      {
        _ticks--;
        return _ticks <= 0;
      });
    }

    public static void Wait(float _time)
    {
      float sum = 0f;
      WaitUntil((float _dt) =>
      {
        sum += _dt;
        return sum >= _time;
      });
    }

    public static void Wait(TimeSpan _time)
    {
      Wait((float)_time.TotalSeconds);
    }

    public static TickReceiver SetTimeout(float _timeout, Action<float> _callback)
    {
      if (GlobalTick.Agent == null)
      {
        return null;
      }

      float sum = 0f;

      TickReceiver listener = null;
      listener = new TickReceiver((float _dt) =>
      {
        sum += _dt;
        // The callback gets the accumulated time, which may overshoot: a timeout of 1.0 with 0.4 s
        // ticks fires at 1.2.
        if (sum >= _timeout)
        {
          GlobalTick.Agent.RemoveListener(listener);

          _callback(sum);
        }
      });
      GlobalTick.Agent.AddListener(listener);
      return listener;
    }

    public static TickReceiver SetTimeout(TimeSpan _timeout, Action<float> _callback)
    {
      return SetTimeout((float)_timeout.TotalSeconds, _callback);
    }

    /// <summary>
    /// An int argument picks this overload, so SetTimeout(5, cb) waits five ticks while
    /// SetTimeout(5f, cb) waits five seconds.
    /// </summary>
    public static TickReceiver SetTimeout(int _ticks, Action<float> _callback)
    {
      if (GlobalTick.Agent == null)
      {
        return null;
      }

      int ticks = 0;
      float sum = 0f;

      TickReceiver listener = null;
      listener = new TickReceiver((float _dt) =>
      {
        ticks++;
        sum += _dt;
        if (ticks >= _ticks)
        {
          GlobalTick.Agent.RemoveListener(listener);

          _callback(sum);
        }
      });
      GlobalTick.Agent.AddListener(listener);
      return listener;
    }

    public static TickReceiver SetInterval(float _interval, Action<float> _callback)
    {
      if (GlobalTick.Agent == null)
      {
        return null;
      }

      float sum = 0f;

      TickReceiver listener = null;
      listener = new TickReceiver((float _dt) =>
      {
        sum += _dt;
        if (sum >= _interval)
        {
          _callback(sum);
          // Overshoot is dropped on reset: an interval of 1.0 with 0.4 s ticks fires at 1.2, on
          // every third tick.
          sum = 0f;
        }
      });
      GlobalTick.Agent.AddListener(listener);
      return listener;
    }

    public static TickReceiver SetInterval(TimeSpan _interval, Action<float> _callback)
    {
      return SetInterval((float)_interval.TotalSeconds, _callback);
    }

    public static void RemoveReceiver(TickReceiver _receiver)
    {
      GlobalTick.Agent.RemoveListener(_receiver);
    }
  }
}
