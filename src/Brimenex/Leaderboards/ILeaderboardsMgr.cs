using System.Collections.Generic;
using ValleRia.Utils;

namespace Brimenex.Leaderboards
{
	/// <summary>
	/// Requests the user's rankings from the server; the answers arrive as RankingsReceived.
	/// </summary>
	public interface ILeaderboardsMgr
	{
		void RequestRankings(IList<string> _leaderboards);
		void RequestRankings(IList<Pair<string, float>> _leaderboardParams);
		void RequestRankings(string _leaderboard);
		void RequestRankings(string _leaderboard, float _newScore);
	}
}
