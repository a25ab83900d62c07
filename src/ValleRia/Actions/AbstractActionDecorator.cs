/*
 * Base for actions that wrap another action. Executing runs the wrapped action and finishes when
 * it dispatches ActionComplete. Abort, Reset and CanAbortWhileExecuting are forwarded to the
 * wrapped action.
 */
using ValleRia.Events;

namespace ValleRia.Actions {
	public abstract class AbstractActionDecorator : AbstractAction {

		private IAction m_decoratedAction;

		public AbstractActionDecorator(IAction _action) {
			m_decoratedAction = _action;
		}			

		protected override void ExecuteNow () {
			ExecuteDecoratedAction ();
		}

		protected void ExecuteDecoratedAction() {
			DispatchHelper<ActionComplete>.ListenOnce ((IEventDispatcher)m_decoratedAction, (ActionComplete ev) => OnDecoratedActionFinished());
			m_decoratedAction.Execute ();
		}

		protected virtual void OnDecoratedActionFinished() {
			Finish ();
		}

		protected override void AbortCustom () {
			m_decoratedAction.Abort ();
		}

		public override void Reset () {
			m_decoratedAction.Reset ();
			base.Reset ();
		}

		protected IAction DecoratedAction { get { return m_decoratedAction; } }
		public override bool CanAbortWhileExecuting { get { return m_decoratedAction.CanAbortWhileExecuting; } }
		/// <summary>
		/// State reports the wrapped action's state, so the executing check in Execute follows the
		/// wrapped action rather than this decorator's own state.
		/// </summary>
		public override ActionState State { get { return m_decoratedAction.State; } }
	}
}
