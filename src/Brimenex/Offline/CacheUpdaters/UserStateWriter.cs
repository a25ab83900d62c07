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
	public class UserStateWriter : AbstractCacheWriter
	{
		private IRuntimeEnvMgr m_runtimeEnv;

		public UserStateWriter(CacheCoordinator _cache, ISerializer _serializer, IRuntimeEnvMgr _runtimeEnv)
			: base("get_game_state", UserStateChange.EVENT_ID, _cache, _serializer)
		{
			m_runtimeEnv = _runtimeEnv;
		}

		protected override object GetAnswer(Event _event)
		{
			UserStateChange change = _event as UserStateChange;
			if(change.State == null)
			{
				return null;
			}
			IDictionary<string, string> vars = change.Vars;
			if(vars == null && m_runtimeEnv != null)
			{
				vars = m_runtimeEnv.Vars;
			}
			return new ServerResponseUserState(ServerResponseStatus.OK, change.State, vars);
		}
	}
}
