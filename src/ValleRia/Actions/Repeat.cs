/*
 * Reruns one inner action, starting each run from the inner action's ActionComplete. m_done counts
 * the finished runs against m_times.
 */
using ValleRia.Events;

namespace ValleRia.Actions {
	/// <summary>
	/// Runs an action the given number of times (a negative count: until aborted), resetting it
	/// before each run.
	/// </summary>
	public class Repeat : AbstractAction {

		private IAction m_action;
		private int m_times;
		private int m_done;

		public Repeat(IAction _action, int _times = -1) {
			m_action = _action;
			m_times = _times;
		}

		protected override void ExecuteNow () {
			m_done = 0;
			RunOnce ();
		}

		private void RunOnce() {
			// Example: with m_times 2 the action runs twice and finishes when m_done reaches 2;
			// with m_times 0 it finishes without running the action.
			if (m_times >= 0 && m_done >= m_times) {
				Finish ();
				return;
			}

			// The inner action is reset before each run, so one that already completed can execute
			// again.
			m_action.Reset ();
			DispatchHelper<ActionComplete>.ListenOnce ((IEventDispatcher)m_action, (ActionComplete ev) => {
				// AbortCustom aborts the inner action, whose ActionComplete then arrives here;
				// WasAborted keeps it from starting another run.
				if (!WasAborted) {
					m_done++;
					RunOnce ();
				}
			});
			m_action.Execute ();
		}

		public override void Reset () {
			m_action.Reset ();
			base.Reset ();
		}

		public override bool CanAbortWhileExecuting { get { return true; } }

		protected override void AbortCustom () {
			m_action.Abort ();
		}

		protected override void ApplyNormalSpeed (bool _recursive) {
			if (_recursive) m_action.SetExecutionSpeed (ExecutionSpeed.Normal, _recursive);
		}

		protected override void ApplyFastForwardSpeed (bool _recursive) {
			if (_recursive) m_action.SetExecutionSpeed (ExecutionSpeed.FastForward, _recursive);
		}
	}
}
