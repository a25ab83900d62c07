using ValleRia.Events;

namespace ValleRia.Actions {
	/// <summary>
	/// Sent by an action when it has finished, with whether it ran to the end or was aborted.
	/// </summary>
	public class ActionComplete : Event {

		public const string EVENT_ID = "ActionComplete";

		private IAction m_action;
		private ActionCompletionResult m_result;

		public ActionComplete(IAction _action, ActionCompletionResult _result) : base(EVENT_ID) {
			m_action = _action;
			m_result = _result;
		}

		public IAction Action { get { return m_action; } }
		public ActionCompletionResult Result { get { return m_result; } }

		public override string ToString () {
			return string.Format ("[ActionComplete: Action={0}, Result={1}]", m_action, m_result);
		}
	}
}
