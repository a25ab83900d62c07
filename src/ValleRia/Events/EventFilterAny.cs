using System.Collections.Generic;

namespace ValleRia.Events {
	/// <summary>
	/// Passes an event that any of its predicates accepts.
	/// </summary>
	public class EventFilterAny : IEventBasedFilter {

		private List<EventReceiverPredicate<Event>> m_predicates;

		public EventFilterAny(ICollection<EventReceiverPredicate<Event>> _predicates) {
			m_predicates = new List<EventReceiverPredicate<Event>>(_predicates);
		}

		public bool CheckForNewEvent(Event _event) {
			return m_predicates.Exists(predicate => predicate(_event));
		}
	}
}
