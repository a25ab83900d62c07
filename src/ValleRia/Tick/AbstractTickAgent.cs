/*
 * Base for tick sources: subclasses start and stop their own clock and call SendTick with the
 * elapsed time, which passes it on to the registered listeners. Listeners added with AddListener
 * get every tick. Listeners added with AddListenerOnce get only the next tick and are then
 * dropped.
 */
using System;
using System.Collections.Generic;

using ValleRia.Logging;

namespace ValleRia.Tick
{
  public abstract class AbstractTickAgent : ITickAgent
  {
    private List<ITickListener> m_listeners;
    private List<ITickListener> m_singularListeners;

    public abstract void Start();
    public abstract void Stop();

    public AbstractTickAgent()
    {
      m_listeners = new List<ITickListener>();
      m_singularListeners = new List<ITickListener>();
    }

    /// <summary>
    /// Once-listeners run first, then repeating ones. Both lists are copied before the loop, so a
    /// listener may add or remove listeners during its own Tick. The once list is cleared before
    /// any call, so a listener that re-adds itself with AddListenerOnce is kept for the next tick.
    /// Each call is wrapped so that a throwing listener is logged and the rest still run.
    /// </summary>
    protected void SendTick(float _dt)
    {
      var singularListeners = new List<ITickListener>(m_singularListeners);
      m_singularListeners.Clear();

      foreach (var listener in singularListeners)
      {
        try
        {
          listener.Tick(_dt);
        }
        catch (Exception _ex)
        {
          Logger.Error("Caught exception while sending one-time tick: " + _ex, null);
        }
      }

      var listeners = new List<ITickListener>(m_listeners);
      foreach (var listener in listeners)
      {
        try
        {
          listener.Tick(_dt);
        }
        catch (Exception _ex)
        {
          Logger.Error("Caught exception while sending tick: " + _ex, null);
        }
      }
    }

    public void AddListener(ITickListener _listener)
    {
      if (_listener == null)
      {
        return;
      }

      if (!m_listeners.Contains(_listener))
      {
        m_listeners.Add(_listener);
      }
    }

    public void AddListenerOnce(ITickListener _listener)
    {
      if (_listener == null)
      {
        return;
      }

      if (!m_singularListeners.Contains(_listener))
      {
        m_singularListeners.Add(_listener);
      }
    }

    public void RemoveListener(ITickListener _listener)
    {
      m_listeners.Remove(_listener);
    }

    public bool HasListener(ITickListener _listener)
    {
      if (m_listeners.Contains(_listener))
      {
        return true;
      }

      if (m_singularListeners.Contains(_listener))
      {
        return true;
      }

      return false;
    }
  }
}
