/*
 * Decides whether an event should start synchronization. The given predicates are wrapped in an
 * EventFilterAny, and every check is deferred to it.
 */
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Utils.String;
using ValleRia.Logging;

namespace Brimenex.Synchronization.SynchronizationStart
{
	public class EventFilter : ISynchronizationStart
	{
		private IEventBasedFilter m_eventFilter;
		
		public EventFilter(params EventReceiverPredicate<Event>[] _predicates): this(new List<EventReceiverPredicate<Event>>(_predicates))
		{
		}
		
		public EventFilter(ICollection<EventReceiverPredicate<Event>> _predicates)
		{
			// The params constructor copies its array into a list and ends up here.
			m_eventFilter = new EventFilterAny(_predicates);
		}
		
		#region ISynchronizationStart
		
		public bool ShouldStartSynchronization(Event _event)
		{
			return m_eventFilter.CheckForNewEvent(_event);
		}
		
		#endregion
	}
}
