using System;
using ValleRia.Events;
using ValleRia.Tick;

namespace ValleRia.Games
{
  /// <summary>
  /// Rolls a display to a target one tick at a time: the first step is _initialStep, and every
  /// step after it is _accel times the one before, so long rolls speed up. The last step lands on
  /// the target exactly; then NumberRollingComplete goes to the listeners. A new roll or
  /// SetValueImmediately stops a roll under way. Without a tick agent a roll ends at once.
  /// </summary>
  public class AccelNumberRoller : EventDispatcher, IBroadcastingNumberRoller
  {
    private INumericDisplay m_display;
    private double m_initialStep;
    private double m_accel;
    private double m_step;
    private double m_target;
    private TickReceiver m_receiver;

    public AccelNumberRoller(INumericDisplay _display, float _initialStep, float _accel)
    {
      m_display = _display;
      m_initialStep = _initialStep;
      m_accel = _accel;
    }

    public void SetValueImmediately(double _value)
    {
      Stop();
      m_display.Value = _value;
    }

    public void RollTo(double _value)
    {
      Stop();
      m_target = _value;
      m_step = m_initialStep;
      if (GlobalTick.Agent == null)
      {
        Finish();
        return;
      }
      m_receiver = new TickReceiver(OnTick);
      GlobalTick.Agent.AddListener(m_receiver);
    }

    private void OnTick(float _dt)
    {
      double diff = m_target - m_display.Value;
      if (Math.Abs(diff) <= m_step)
      {
        Stop();
        Finish();
        return;
      }
      m_display.Value += Math.Sign(diff) * m_step;
      m_step *= m_accel;
    }

    private void Finish()
    {
      m_display.Value = m_target;
      DispatchEvent(new NumberRollingComplete(m_target));
    }

    private void Stop()
    {
      if (m_receiver != null)
      {
        GlobalTick.Agent.RemoveListener(m_receiver);
        m_receiver = null;
      }
    }
  }
}
