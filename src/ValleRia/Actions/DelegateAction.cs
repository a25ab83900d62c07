using System;

namespace ValleRia.Actions {
	/// <summary>
	/// Calls a delegate (none: nothing) and finishes at once.
	/// </summary>
	public class DelegateAction : AbstractAction {

		private Action m_action;

		public DelegateAction(Action _action) {
			m_action = _action;
		}

		protected override void ExecuteNow () {
			if (m_action != null) {
				m_action ();
			}
			Finish ();
		}
	}

	/// <summary>
	/// Calls a delegate with the argument given at creation and finishes at once.
	/// </summary>
	public class DelegateAction<T1> : AbstractAction {

		private Action<T1> m_action;
		private T1 m_arg1;

		public DelegateAction(Action<T1> _action, T1 _arg1) {
			m_action = _action;
			m_arg1 = _arg1;
		}

		protected override void ExecuteNow () {
			m_action (m_arg1);
			Finish ();
		}
	}

	/// <summary>
	/// Calls a delegate with the three arguments given at creation and finishes at once.
	/// </summary>
	public class DelegateAction<T1, T2, T3> : AbstractAction {

		private Action<T1, T2, T3> m_action;
		private T1 m_arg1;
		private T2 m_arg2;
		private T3 m_arg3;

		public DelegateAction(Action<T1, T2, T3> _action, T1 _arg1, T2 _arg2, T3 _arg3) {
			m_action = _action;
			m_arg1 = _arg1;
			m_arg2 = _arg2;
			m_arg3 = _arg3;
		}

		protected override void ExecuteNow () {
			m_action (m_arg1, m_arg2, m_arg3);
			Finish ();
		}
	}
}
