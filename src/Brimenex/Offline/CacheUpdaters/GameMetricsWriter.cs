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
	public class GameMetricsWriter : AbstractCacheWriter
	{
		/// <summary>
		/// The key is the command whose answer this stands in for; the base class passes on only
		/// events of this type.
		/// </summary>
		public GameMetricsWriter(CacheCoordinator _cache, ISerializer _serializer)
			: base("get_user_metrics", GameMetricsUpdate.EVENT_ID, _cache, _serializer)
		{
		}

		protected override object GetAnswer(Event _event)
		{
			GameMetricsUpdate update = _event as GameMetricsUpdate;
			// Null metrics return null, so the cache keeps its previous answer.
			return update.Metrics != null ? new ServerResponseGameMetrics(ServerResponseStatus.OK, update.Metrics) : null;
		}
	}
}
