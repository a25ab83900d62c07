/*
 * Server response carrying a user state and an optional string map, both added to the base
 * response's serialized dictionary.
 */
using ValleRia.Serialization;
using System.Collections.Generic;

using Brimenex.State;


namespace Brimenex.Servercomm
{
	public class ServerResponseUserState : ServerResponseBasic
	{
		UserState m_userState;
		IDictionary<string, string> m_vars;

		public ServerResponseUserState(ServerResponseStatus _status, UserState _userState, IDictionary<string, string> _vars) : base(_status)
		{
			m_userState = _userState;
			m_vars = _vars;
		}

		public UserState State
		{
			get { return m_userState; }
		}

		public IDictionary<string, string> Vars
		{
			get { return m_vars; }
		}

		public override SerializationData GetSerializationData()
		{
		    IDictionary<string, object> data = base.GetSerializationData().Data as IDictionary<string, object>;
			// If the base data is not an IDictionary<string, object>, the response serializes to
			// null data instead of adding keys.
			if(data == null)
			{
				return new SerializationData(null);
			}
			data.Add("game_state", m_userState); 

			// The map is optional. When it is null, the "runtime_environment" key is left out
			// rather than written as null.
			if(m_vars != null)
			{
				data.Add("runtime_environment", m_vars);
			}
			return new SerializationData(data);
		}
	}
}
