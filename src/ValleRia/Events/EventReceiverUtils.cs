namespace ValleRia.Events {
	public static class EventReceiverUtils {
		/// <summary>
		/// A predicate that accepts the events of class T.
		/// </summary>
		public static EventReceiverPredicate<Event> CreatePredicate<T>() where T : Event {
			return _event => _event is T;
		}
	}
}
