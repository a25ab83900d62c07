/*
 * A new resource catalogue (get_resource_list). Online tells whether it came from the server or
 * from the cache/defaults.
 */
using System.Collections.Generic;
using ValleRia.Events;
using Brimenex.Resources;

namespace Brimenex.Events
{
	public class ResourcesChange : Event
	{
		public const string EVENT_ID = "ResourcesChange";

		private List<GameResource> m_resources;
		private bool m_online;

		public ResourcesChange(List<GameResource> _resources, bool _online) : base(EVENT_ID)
		{
			m_resources = _resources;
			m_online = _online;
		}

		public List<GameResource> Resources { get { return m_resources; } }

		public bool Online { get { return m_online; } }

		public override string ToString()
		{
			return string.Format("[ResourcesChange: Count={0}, Online={1}]", m_resources != null ? m_resources.Count : 0, m_online);
		}
	}
}
