/*
 * When executed, calls Abort on each non-null action it was given, in order. It then finishes
 * itself at once, without waiting for them.
 */
using System.Collections.Generic;
using System.Linq;

namespace ValleRia.Actions {
	public class Abort : AbstractAction {

		private IEnumerable<IAction> m_actions;

		public Abort(IEnumerable<IAction> _actions) {
			m_actions = _actions;
		}

		public Abort(params IAction[] _actions) : this(_actions.AsEnumerable()) {}

		public Abort(IAction _action) : this(new List<IAction>() { _action }) {}

		protected override void ExecuteNow () {
			foreach (var action in m_actions) {
				if (action != null) {
					action.Abort ();
				}
			}
			Finish ();
		}	
	}	
}
