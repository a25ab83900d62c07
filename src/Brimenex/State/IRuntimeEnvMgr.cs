using System.Collections.Generic;

namespace Brimenex.State
{
	/// <summary>
	/// The runtime environment variables the server sends with the game state.
	/// </summary>
	public interface IRuntimeEnvMgr
	{
		string GetVar(string _varID);
		string GetVar(string _varID, string _fallback);
		bool HasVar(string _varID);
		IDictionary<string, string> Vars { get; }
	}
}
