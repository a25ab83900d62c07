/*
 * Stores the answer that one event type carries in the cache, under the name of the command it
 * answers, so that command reads it back offline. Each writer picks the answer from its event.
 */
using ValleRia.Cache;
using ValleRia.Events;
using ValleRia.Serialization;

namespace Brimenex.Offline.CacheUpdaters
{
	public abstract class AbstractCacheWriter : ICacheWriter
	{
		private string m_cacheKey;
		private string m_eventType;
		private CacheCoordinator m_cache;
		private ISerializer m_serializer;

		protected AbstractCacheWriter(string _cacheKey, string _eventType, CacheCoordinator _cache, ISerializer _serializer)
		{
			m_cacheKey = _cacheKey;
			m_eventType = _eventType;
			m_cache = _cache;
			m_serializer = _serializer;
		}

		public void Write(Event _event)
		{
			if(_event.type != m_eventType)
			{
				return;
			}
			object answer = GetAnswer(_event);
			if(answer != null)
			{
				m_cache.Store(m_cacheKey, m_serializer.Serialize(answer));
			}
		}

		/// <summary>
		/// The answer to store for the event, or null to leave the cache as it is.
		/// </summary>
		protected abstract object GetAnswer(Event _event);
	}
}
