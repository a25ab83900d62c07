/*
 * Stores the user's metrics as the answer to get_user_metrics whenever they change.
 */
using ValleRia.Cache;
using ValleRia.Events;
using ValleRia.Serialization;
using Brimenex.Events;
using Brimenex.Servercomm;

namespace Brimenex.Offline.CacheUpdaters
{
	public class GameMetricsWriter : ICacheWriter
	{
		public const string CacheKey = "get_user_metrics";

		private CacheCoordinator m_cache;
		private ISerializer m_serializer;

		public GameMetricsWriter(CacheCoordinator _cache, ISerializer _serializer)
		{
			m_cache = _cache;
			m_serializer = _serializer;
		}

		public void Write(Event _event)
		{
			if(_event.type != GameMetricsUpdate.EVENT_ID)
			{
				return;
			}
			GameMetricsUpdate update = _event as GameMetricsUpdate;
			if(update.Metrics == null)
			{
				return;
			}
			m_cache.Store(CacheKey, m_serializer.Serialize(new ServerResponseGameMetrics(ServerResponseStatus.OK, update.Metrics)));
		}
	}
}
