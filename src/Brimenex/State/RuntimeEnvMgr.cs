using System.Collections.Generic;

using ValleRia.Events;

using Brimenex.Events;


namespace Brimenex.State
{
	/// <summary>
	/// Keeps the runtime environment variables ("runtime_environment" of a game state answer).
	/// It listens on Luminus' internal dispatcher and takes the variables of each UserStateChange
	/// that carries any.
	/// </summary>
	public class RuntimeEnvMgr : IRuntimeEnvMgr, IEventReceiver
	{
		Dictionary<string, string> m_vars;


		public RuntimeEnvMgr()
		{
			m_vars = new Dictionary<string, string>();
		}

		/// <summary>
		/// Null when the variable is not set.
		/// </summary>
		public string GetVar(string _varID)
		{
			return GetVar(_varID, null);
		}

		public string GetVar(string _varID, string _fallback)
		{
			string value;
			return m_vars.TryGetValue(_varID, out value) ? value : _fallback;
		}

		public bool HasVar(string _varID)
		{
			return m_vars.ContainsKey(_varID);
		}

		/// <summary>
		/// A copy of all variables.
		/// </summary>
		public IDictionary<string, string> Vars
		{
			get { return new Dictionary<string, string>(m_vars); }
		}

		public void notify(Event _event)
		{
			if(_event.type == "UserStateChange")
			{
				UserStateChange change = _event as UserStateChange;
				if(change.Vars != null)
				{
					m_vars = new Dictionary<string, string>(change.Vars);
				}
			}
		}
	}
}
