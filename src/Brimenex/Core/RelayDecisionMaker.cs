/*
 * Relays the internal events whose type is in the configured list, unchanged, and no others.
 */
using System.Collections.Generic;
using ValleRia.Events;

namespace Brimenex.Core
{
	public class RelayDecisionMaker : IRelayDecisionMaker
	{
		private HashSet<string> m_eventTypes;

		public RelayDecisionMaker(IEnumerable<string> _eventTypes)
		{
			m_eventTypes = new HashSet<string>(_eventTypes);
		}

		public Event ShouldRelay(Event _event)
		{
			return m_eventTypes.Contains(_event.type) ? _event : null;
		}
	}
}
