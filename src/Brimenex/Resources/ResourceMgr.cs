/*
 * Keeps the catalogue twice: a dictionary by name for lookups and a list in arrival order for
 * trait queries. SetResources rebuilds both, so an event never merges with the earlier catalogue.
 */
using System.Collections.Generic;
using System.Linq;

using ValleRia.Events;

using Brimenex.Events;


namespace Brimenex.Resources
{
	/// <summary>
	/// Holds the resource catalogue. It listens on Luminus' internal dispatcher and takes the
	/// whole catalogue from each ResourcesChange event, whether it came from the server or from
	/// the cache.
	/// </summary>
	public class ResourceMgr : IResourceMgr, IEventReceiver
	{
		Dictionary<string, GameResource> m_resources;
		List<GameResource> m_ordered;


		public ResourceMgr()
		{
			m_resources = new Dictionary<string, GameResource>();
			m_ordered = new List<GameResource>();
		}

		public GameResource GetResource(string _resourceID)
		{
			GameResource resource;
			// A null id returns null here, because TryGetValue would throw on a null key.
			if(_resourceID == null || !m_resources.TryGetValue(_resourceID, out resource))
			{
				return null;
			}
			return resource;
		}

		public bool HasResource(string _resourceID)
		{
			return GetResource(_resourceID) != null;
		}

		public List<GameResource> GetResourcesByTrait(string _trait)
		{
			return m_ordered.FindAll(resource => resource.HasTrait(_trait));
		}

		public List<GameResource> GetResourcesByAllTraits(IEnumerable<string> _traits)
		{
			return m_ordered.FindAll(resource => _traits.All(trait => resource.HasTrait(trait)));
		}

		void SetResources(IEnumerable<GameResource> _resources)
		{
			m_resources.Clear();
			m_ordered.Clear();
			foreach(GameResource resource in _resources)
			{
				// On a duplicate name, the later resource replaces the earlier one at the end of
				// the order. For example, A, B, A leaves B followed by the second A.
				if(m_resources.ContainsKey(resource.Name))
				{
					m_ordered.Remove(m_resources[resource.Name]);
				}
				m_resources[resource.Name] = resource;
				m_ordered.Add(resource);
			}
		}

		public void notify(Event _event)
		{
			if(_event.type == "ResourcesChange")
			{
				ResourcesChange change = _event as ResourcesChange;
				// An event without resources keeps the catalogue as it was, while an empty list
				// clears it.
				if(change.Resources != null)
				{
					SetResources(change.Resources);
				}
			}
		}

		public override string ToString()
		{
			return string.Format("[ResourceMgr: Resources={0}]", m_ordered.Count);
		}
	}
}
