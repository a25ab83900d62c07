using ValleRia.Events;

namespace ValleRia.Actions {
	/// <summary>
	/// Base of actions that decide between two follow-ups: a subclass's ExecuteNow calls
	/// HandleSuccess or HandleFailure, which runs that action and finishes after it.
	/// </summary>
	public abstract class AbstractDualResultAction : AbstractAction {

		private IAction m_successAction;
		private IAction m_failureAction;
		private IAction m_chosenAction;

		public AbstractDualResultAction(IAction _successAction, IAction _failureAction) {
			m_successAction = _successAction;
			m_failureAction = _failureAction;
		}

		protected void HandleSuccess() {
			RunChosen (m_successAction);
		}

		protected void HandleFailure() {
			RunChosen (m_failureAction);
		}

		private void RunChosen(IAction _action) {
			m_chosenAction = _action;
			DispatchHelper<ActionComplete>.ListenOnce ((IEventDispatcher)_action, (ActionComplete ev) => {
				if (!WasAborted) {
					Finish ();
				}
			});
			_action.Execute ();
		}

		public override void Reset () {
			m_successAction.Reset ();
			m_failureAction.Reset ();
			m_chosenAction = null;
			base.Reset ();
		}

		public override bool CanAbortWhileExecuting { get { return true; } }

		protected override void AbortCustom () {
			if (m_chosenAction != null) {
				m_chosenAction.Abort ();
			}
		}
	}
}
