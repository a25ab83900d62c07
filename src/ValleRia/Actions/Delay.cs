/*
 * Waits on the tick for the given duration, then finishes. The pending timeout is kept in
 * m_timeout so that an abort or a switch to fast-forward can cancel it.
 */
using System;
using ValleRia.Tick;

namespace ValleRia.Actions {
	/// <summary>
	/// Finishes after the given time has passed on the tick; at fast-forward speed at once.
	/// </summary>
	public class Delay : AbstractAction {

		private TimeSpan m_duration;
		private TickReceiver m_timeout;

		public Delay(TimeSpan _duration) {
			m_duration = _duration;
		}

		public Delay(double _seconds) : this(TimeSpan.FromSeconds(_seconds)) {}

		protected override void ExecuteNow () {
			if (ExecutionSpeed == ExecutionSpeed.FastForward) {
				Finish ();
				return;
			}
			m_timeout = TickHelper.SetTimeout (m_duration, (float _dt) => {
				// The field is cleared before Finish, so a later ClearTimeout does not remove a
				// receiver that has already fired.
				m_timeout = null;
				Finish ();
			});
		}

		private void ClearTimeout() {
			if (m_timeout != null) {
				TickHelper.RemoveReceiver (m_timeout);
				m_timeout = null;
			}
		}

		public override bool CanAbortWhileExecuting { get { return true; } }

		protected override void AbortCustom () {
			ClearTimeout ();
		}

		/// <summary>
		/// A switch to fast-forward mid-wait cancels the timeout and finishes now; in any other
		/// state nothing happens here.
		/// </summary>
		protected override void ApplyFastForwardSpeed (bool _recursive) {
			if (State == ActionState.Executing) {
				ClearTimeout ();
				Finish ();
			}
		}

		public override string ToString () {
			return string.Format ("[Delay: {0}s, State={1}]", m_duration.TotalSeconds, State);
		}
	}
}
