/*
 * Base class for actions. It tracks the not-started, executing and complete states, an aborted
 * flag and the execution speed. It reports completion by dispatching ActionComplete with a
 * Completed or Aborted result. Subclasses implement ExecuteNow and must call Finish themselves
 * when done; the virtual hooks let them react to aborts, speed changes and finishing.
 */
using ValleRia.Events;

namespace ValleRia.Actions {
	public abstract class AbstractAction : EventDispatcher, IAction {

		private ActionState m_state;
		private ExecutionSpeed m_executionSpeed;

		private bool m_aborted;

		public AbstractAction() {
			m_executionSpeed = ExecutionSpeed.Normal;
			Init ();
		}
			
		private void Init() {
			m_state = ActionState.NotStarted;
			m_aborted = false;
		}

		/// <summary>
		/// WillFinishCustom runs before the state becomes Complete and before listeners are told.
		/// </summary>
		protected void Finish() {
			WillFinishCustom ();
			m_state = ActionState.Complete;
			DispatchEvent (new ActionComplete(this, CompletionResult));
		}

		#region IAction
		public void Execute() {
			// A second Execute while executing is ignored, and an aborted action only finishes
			// again, re-dispatching ActionComplete with Aborted. A completed action runs again
			// without needing Reset.
			if (State != ActionState.Executing && !WasAborted) {				
				m_state = ActionState.Executing;
				ExecuteNow ();

			}else if (WasAborted) {
				Finish ();
			}
		}
		protected abstract void ExecuteNow();

		public virtual void Abort() {
			if (m_aborted) return;

			// An action that has not started can always be aborted, an executing one only when
			// CanAbortWhileExecuting is true, and a complete one never. A successful abort runs
			// AbortCustom and then Finish.
			switch (State) {
			case ActionState.NotStarted:
				m_aborted = true;
				break;
			case ActionState.Executing:
				m_aborted = CanAbortWhileExecuting ? true : false;
				break;
			default:
				break;
			}

			if (m_aborted) {
				AbortCustom ();
				Finish ();
			}
		}

		public virtual void Reset() {
			Init ();
		}

		public virtual void SetExecutionSpeed(ExecutionSpeed _speed, bool _recursive=true) {
			m_executionSpeed = _speed;
			if (m_executionSpeed == ExecutionSpeed.Normal) {
				ApplyNormalSpeed (_recursive);
			} else {
				ApplyFastForwardSpeed (_recursive);
			}
		}
		public void FastForward(bool _recursive=true) {
			SetExecutionSpeed (ExecutionSpeed.FastForward, _recursive);
		}

		public virtual ActionState State { get { return m_state; } }
		public ExecutionSpeed ExecutionSpeed { get { return m_executionSpeed; } }


		protected ActionCompletionResult CompletionResult {
			get {
				if (WasAborted)
					return ActionCompletionResult.Aborted;
				return ActionCompletionResult.Completed;
			}
		}
		#endregion

		#region Virtual from IAction

		protected virtual void AbortCustom() {}

		protected virtual void ApplyNormalSpeed(bool _recursive) {}
		protected virtual void ApplyFastForwardSpeed(bool _recursive) {}

		protected virtual void WillFinishCustom() {}

		// Subclasses should override this getter to actively depend on their specific logic, in combination
		// with internal state checks
		public virtual bool CanAbortWhileExecuting { get { return false; } }

		#endregion

		#region Getters
		public bool WasAborted { get { return m_aborted; } }
		#endregion

		#region Diagnostics
		public override string ToString () {
			return string.Format ("[" + GetType() + ": State={0}]", State);
		}
		#endregion

	}
}
