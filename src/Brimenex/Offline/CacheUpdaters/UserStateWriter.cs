/*
 * Stores each new user state as the answer to get_game_state, together with the runtime
 * environment (the event's vars, else the ones the runtime environment holds).
 */
using System.Collections.Generic;
using ValleRia.Cache;
using ValleRia.Events;
using ValleRia.Serialization;
using Brimenex.Events;
using Brimenex.Servercomm;
using Brimenex.State;

namespace Brimenex.Offline.CacheUpdaters
{
	public class UserStateWriter : ICacheWriter
	{
		public const string CacheKey = "get_game_state";

		private CacheCoordinator m_cache;
		private ISerializer m_serializer;
		private IRuntimeEnvMgr m_runtimeEnv;

		public UserStateWriter(CacheCoordinator _cache, ISerializer _serializer, IRuntimeEnvMgr _runtimeEnv)
		{
			m_cache = _cache;
			m_serializer = _serializer;
			m_runtimeEnv = _runtimeEnv;
		}

		public void Write(Event _event)
		{
			if(_event.type != UserStateChange.EVENT_ID)
			{
				return;
			}
			UserStateChange change = _event as UserStateChange;
			if(change.State == null)
			{
				return;
			}
			IDictionary<string, string> vars = change.Vars;
			if(vars == null && m_runtimeEnv != null)
			{
				vars = m_runtimeEnv.Vars;
			}
			ServerResponseUserState answer = new ServerResponseUserState(ServerResponseStatus.OK, change.State, vars);
			m_cache.Store(CacheKey, m_serializer.Serialize(answer));
		}
	}
}
