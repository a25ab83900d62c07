namespace ValleRia.Events {
	/// <summary>
	/// Remembers which of its predicates some event has met; CheckForNewEvent is true once each of
	/// them has been met, and stays true until Reset.
	/// </summary>
	public class EventFilterAllMemoized : IMemoizedEventBasedFilter {

		private EventReceiverPredicate<Event>[] m_predicates;
		private bool[] m_met;

		public EventFilterAllMemoized(params EventReceiverPredicate<Event>[] _predicates) {
			m_predicates = _predicates;
			m_met = new bool[_predicates.Length];
		}

		public bool CheckForNewEvent(Event _event) {
			bool all = true;
			for (int i = 0; i < m_predicates.Length; i++) {
				if (!m_met[i] && m_predicates[i](_event)) {
					m_met[i] = true;
				}
				all &= m_met[i];
			}
			return all;
		}

		public void Reset() {
			m_met = new bool[m_predicates.Length];
		}
	}
}
