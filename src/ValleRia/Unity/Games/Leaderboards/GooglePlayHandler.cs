/*
 * Sends scores and opens the leaderboard screen through PlayGamesPlatform.Instance; a score the
 * platform refuses is only logged as a warning, and callers get no result.
 */
using GooglePlayGames;
using ValleRia.Logging;

namespace ValleRia.Unity.Games.Leaderboards
{
    /// <summary>
    /// The Google Play Games calls for leaderboards.
    /// </summary>
    public class GooglePlayHandler
    {
        public void ReportScore(string _leaderboardID, long _score)
        {
            // The platform takes the score before the leaderboard ID, the reverse of this method's
            // parameters.
            PlayGamesPlatform.Instance.ReportScore(_score, _leaderboardID, (bool _success) =>
            {
                if (!_success)
                {
                    Logger.Warning("Google Play Games did not take score " + _score + " for " + _leaderboardID);
                }
            });
        }

        public void ShowLeaderboards()
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }
}
