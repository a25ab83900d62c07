namespace ValleRia.Events {
	/// <summary>
	/// Wraps a memoized filter and resets it each time it passes, so it passes once for every
	/// complete set of events.
	/// </summary>
	public class AutoResetEventFilterAllMemoized : IMemoizedEventBasedFilter {

		private IMemoizedEventBasedFilter m_filter;

		public AutoResetEventFilterAllMemoized(IMemoizedEventBasedFilter _filter) {
			m_filter = _filter;
		}

		public bool CheckForNewEvent(Event _event) {
			if (m_filter.CheckForNewEvent(_event)) {
				m_filter.Reset();
				return true;
			}
			return false;
		}

		public void Reset() {
			m_filter.Reset();
		}
	}
}
