namespace ValleRia.Events {
	/// <summary>
	/// Turns a callback into an IEventReceiver that gets every event.
	/// </summary>
	public class EventReceiver : IEventReceiver {

		private EventReceiverCallback<Event> m_callback;

		public EventReceiver(EventReceiverCallback<Event> _callback) {
			m_callback = _callback;
		}

		public void notify(Event _event) {
			m_callback(_event);
		}
	}

	/// <summary>
	/// Turns a callback into an IEventReceiver that passes on only the events of class T.
	/// </summary>
	public class EventReceiver<T> : IEventReceiver where T : Event {

		private EventReceiverCallback<T> m_callback;

		public EventReceiver(EventReceiverCallback<T> _callback) {
			m_callback = _callback;
		}

		public void notify(Event _event) {
			T ev = _event as T;
			if (ev != null) {
				m_callback(ev);
			}
		}

		/// <summary>
		/// Calls back on the next event of class T from the dispatcher, then stops listening.
		/// </summary>
		public static EventReceiver<T> ListenOnce(IEventDispatcher _dispatcher, EventReceiverCallback<T> _callback) {
			return DispatchHelper<T>.ListenOnce(_dispatcher, _callback);
		}
	}
}
