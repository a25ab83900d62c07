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
	public class ResourcesWriter : AbstractCacheWriter
	{
		public ResourcesWriter(CacheCoordinator _cache, ISerializer _serializer)
			: base("get_resource_list", ResourcesChange.EVENT_ID, _cache, _serializer)
		{
		}

		protected override object GetAnswer(Event _event)
		{
			ResourcesChange change = _event as ResourcesChange;
			return change.Online && change.Resources != null ? new ServerResponseResources(ServerResponseStatus.OK, change.Resources) : null;
		}
	}
}
