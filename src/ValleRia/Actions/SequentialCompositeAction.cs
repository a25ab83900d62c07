/*
 * Chains actions by listening once for each action's ActionComplete before executing it, and
 * starts the next step from that listener. m_nextIndex and m_currentAction track progress so that
 * Abort and Reset can reach the running step.
 */
using System.Collections.Generic;
using ValleRia.Events;

namespace ValleRia.Actions {
	/// <summary>
	/// Runs its actions one after the other, each when the previous one has sent ActionComplete,
	/// and finishes after the last. Aborting it aborts the running action and skips the rest.
	/// </summary>
	public class SequentialCompositeAction : AbstractAction {

		private List<IAction> m_actions;
		/// <summary>
		/// Points past m_currentAction while that step runs.
		/// </summary>
		private int m_nextIndex;
		private IAction m_currentAction;

		public SequentialCompositeAction(params IAction[] _actions) {
			m_actions = new List<IAction> (_actions);
		}

		public void Add(IAction _action) {
			m_actions.Add (_action);
		}

		protected override void ExecuteNow () {
			// An empty list finishes at once through ExecuteNext.
			m_nextIndex = 0;
			ExecuteNext ();
		}

		private void ExecuteNext() {
			if (m_nextIndex >= m_actions.Count) {
				m_currentAction = null;
				Finish ();
				return;
			}

			m_currentAction = m_actions[m_nextIndex++];
			// The listener is attached before Execute because an action that finishes
			// synchronously sends ActionComplete during Execute, and that event would otherwise be
			// missed.
			DispatchHelper<ActionComplete>.ListenOnce ((IEventDispatcher)m_currentAction, (ActionComplete ev) => {
				// Aborting sends the running step's ActionComplete; WasAborted keeps it from
				// starting the next step.
				if (!WasAborted) {
					ExecuteNext ();
				}
			});
			m_currentAction.Execute ();
		}

		public override void Reset () {
			foreach (var action in m_actions) {
				action.Reset ();
			}
			m_nextIndex = 0;
			m_currentAction = null;
			base.Reset ();
		}

		public override bool CanAbortWhileExecuting { get { return true; } }

		protected override void AbortCustom () {
			if (m_currentAction != null) {
				m_currentAction.Abort ();
			}
		}

		/// <summary>
		/// The speed reaches every action, not only the running one, so later steps start at the
		/// new speed.
		/// </summary>
		protected override void ApplyNormalSpeed (bool _recursive) {
			if (!_recursive) return;
			foreach (var action in m_actions) {
				action.SetExecutionSpeed (ExecutionSpeed.Normal, _recursive);
			}
		}

		protected override void ApplyFastForwardSpeed (bool _recursive) {
			if (!_recursive) return;
			foreach (var action in m_actions) {
				action.SetExecutionSpeed (ExecutionSpeed.FastForward, _recursive);
			}
		}

		public override string ToString () {
			return string.Format ("[SequentialCompositeAction: State={0}, Actions={1}]", State, m_actions.Count);
		}
	}
}
