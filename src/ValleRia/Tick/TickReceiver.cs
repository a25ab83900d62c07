/*
 * Adapts an Action<float> to ITickListener so that closures can be registered with a tick agent;
 * Tick forwards the delta unchanged.
 */
using System;
using ValleRia.Events;

namespace ValleRia.Tick
{
  public class TickReceiver : ITickListener
  {
    private Action<float> m_callback;

    public TickReceiver(Action<float> _callback)
    {
      m_callback = _callback;
    }

    public void Tick(float _dt)
    {
      m_callback(_dt);
    }
  }
}
