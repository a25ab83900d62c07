/*
 * Stores each resource catalogue that came from the server as the answer to get_resource_list
 * (catalogues read from the cache or the bundled defaults are not written back).
 */
using ValleRia.Cache;
using ValleRia.Events;
using ValleRia.Serialization;
using Brimenex.Events;
using Brimenex.Servercomm;

namespace Brimenex.Offline.CacheUpdaters
{
	public class ResourcesWriter : ICacheWriter
	{
		public const string CacheKey = "get_resource_list";

		private CacheCoordinator m_cache;
		private ISerializer m_serializer;

		public ResourcesWriter(CacheCoordinator _cache, ISerializer _serializer)
		{
			m_cache = _cache;
			m_serializer = _serializer;
		}

		public void Write(Event _event)
		{
			if(_event.type != ResourcesChange.EVENT_ID)
			{
				return;
			}
			ResourcesChange change = _event as ResourcesChange;
			if(!change.Online || change.Resources == null)
			{
				return;
			}
			m_cache.Store(CacheKey, m_serializer.Serialize(new ServerResponseResources(ServerResponseStatus.OK, change.Resources)));
		}
	}
}
