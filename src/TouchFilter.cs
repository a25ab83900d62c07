/*
 * Gates touch input with a flag that can be set now or after a delay through a TickHelper timeout.
 * Every immediate change first removes any pending timeout, so a late timeout cannot re-enable
 * touches.
 */
using System;
using ValleRia.Tick;

public class TouchFilter : ITouchFilter {

  private bool m_touchesEnabled;

  private TickReceiver m_timeout;

  /// <summary>
  /// Touches start blocked, since the flag defaults to false, and turn on once the delay passes.
  /// </summary>
  public TouchFilter(TimeSpan _enableDelay) {
    m_timeout = TickHelper.SetTimeout(_enableDelay, delegate(float _dt) {
      m_touchesEnabled = true;
    });
  }

  public TouchFilter(bool _enabled) {
    m_touchesEnabled = _enabled;
  }

  public TouchFilter() : this(true) { }

  public void AllowTouches() {
    ClearTimeout();
    m_touchesEnabled = true;
  }

  public void BlockTouches() {
    ClearTimeout();
    m_touchesEnabled = false;
  }

  public void BlockTouches(TimeSpan _enableAfter) {
    BlockTouches();
    ScheduleEnable(_enableAfter);
  }

  public void Destroy() {
    ClearTimeout();
  }

  public bool AreTouchesAllowed { get {
    return m_touchesEnabled;
  } }

  private void ScheduleEnable(TimeSpan _enableDelay) {
    m_timeout = TickHelper.SetTimeout(_enableDelay, delegate(float _dt) {
      m_touchesEnabled = true;
    });
  }

  private void ClearTimeout() {
    TickHelper.RemoveReceiver(m_timeout);
  }
}
