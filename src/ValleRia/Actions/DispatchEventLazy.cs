using System;
using ValleRia.Events;

namespace ValleRia.Actions {
	/// <summary>
	/// Creates an event when executed (not when built) and dispatches it, then finishes.
	/// </summary>
	public class DispatchEventLazy : AbstractAction {

		private Func<Event> m_eventFactory;
		private IEventDispatcher m_dispatcher;

		public DispatchEventLazy(Func<Event> _eventFactory, IEventDispatcher _dispatcher) {
			m_eventFactory = _eventFactory;
			m_dispatcher = _dispatcher;
		}

		protected override void ExecuteNow () {
			m_dispatcher.DispatchEvent (m_eventFactory ());
			Finish ();
		}
	}
}
