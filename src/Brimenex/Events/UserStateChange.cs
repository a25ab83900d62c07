/*
 * A new user state: after get_game_state (DiffState empty, Vars the runtime environment) or after
 * a transaction (DiffState what the transaction changed, Vars null). UserStateMgr and
 * RuntimeEnvMgr take it over, the cache writer stores it, and Luminus relays it to the game.
 */
using System.Collections.Generic;
using ValleRia.Events;
using Brimenex.State;

namespace Brimenex.Events
{
	public class UserStateChange : Event
	{
		public const string EVENT_ID = "UserStateChange";

		private UserState m_state;
		private BasicState m_diffState;
		private IDictionary<string, string> m_vars;

		public UserStateChange(UserState _state, BasicState _diffState, IDictionary<string, string> _vars) : base(EVENT_ID)
		{
			m_state = _state;
			m_diffState = _diffState != null ? _diffState : new BasicState();
			m_vars = _vars;
		}

		/// <summary>
		/// The complete new user state.
		/// </summary>
		public UserState State { get { return m_state; } }

		/// <summary>
		/// What changed (resources added by a transaction); empty for a full load.
		/// </summary>
		public BasicState DiffState { get { return m_diffState; } }

		/// <summary>
		/// The runtime environment vars sent with the state, or null.
		/// </summary>
		public IDictionary<string, string> Vars { get { return m_vars; } }

		public override string ToString()
		{
			return string.Format("[UserStateChange: State={0}, DiffState={1}]", m_state, m_diffState);
		}
	}
}
