// Stand-in for Google Play Games' PlayGamesPlatform: signs in one local player (named after the
// user account of this machine), keeps the submitted scores (the best per leaderboard) and the
// achievement progress in memory, and logs what its leaderboard and achievement screens would show.
// Scores and progress are refused while nobody is signed in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform s_instance;

        private readonly Dictionary<string, long> m_scores = new Dictionary<string, long>();
        private readonly Dictionary<string, double> m_achievements = new Dictionary<string, double>();
        private bool m_authenticated;

        public static PlayGamesPlatform Instance {
            get {
                if (s_instance == null) {
                    s_instance = new PlayGamesPlatform();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// This always signs in and calls back at once with true, whereas the real call can fail,
        /// may show a sign-in screen and answers later.
        /// </summary>
        public void Authenticate(Action<bool> _callback) {
            m_authenticated = true;
            Debug.Log("[PlayGames] signed in as " + GetUserDisplayName() + " (" + GetUserId() + ")");
            _callback(true);
        }

        public bool IsAuthenticated() {
            return m_authenticated;
        }

        public void SignOut() {
            m_authenticated = false;
            Debug.Log("[PlayGames] signed out");
        }

        public string GetUserId() {
            return m_authenticated ? "local_" + Environment.UserName : "0";
        }

        public string GetUserDisplayName() {
            return m_authenticated ? Environment.UserName : string.Empty;
        }

        public string GetUserEmail() {
            return m_authenticated ? Environment.UserName + "@localhost" : null;
        }

        /// <summary>The local player has no picture.</summary>
        public string GetUserImageUrl() {
            return null;
        }

        public void ReportScore(long _score, string _board, Action<bool> _callback) {
            if (!m_authenticated) {
                Debug.LogWarning("[PlayGames] score " + _score + " for " + _board + " refused: not signed in");
                _callback(false);
                return;
            }
            long _best;
            // Only a higher score replaces the kept best here, while real leaderboards can rank
            // lower scores as better.
            if (!m_scores.TryGetValue(_board, out _best) || _score > _best) {
                m_scores[_board] = _score;
            }
            Debug.Log("[PlayGames] score " + _score + " submitted to " + _board + ", best " + m_scores[_board]);
            _callback(true);
        }

        public void ReportProgress(string _achievementID, double _progress, Action<bool> _callback) {
            if (!m_authenticated) {
                Debug.LogWarning("[PlayGames] progress of " + _achievementID + " refused: not signed in");
                _callback(false);
                return;
            }
            double _before;
            m_achievements.TryGetValue(_achievementID, out _before);
            m_achievements[_achievementID] = Math.Max(_before, Math.Min(_progress, 100d));
            Debug.Log("[PlayGames] achievement " + _achievementID + " at " + m_achievements[_achievementID] + "%" + (m_achievements[_achievementID] >= 100d ? " (unlocked)" : string.Empty));
            _callback(true);
        }

        public void ShowLeaderboardUI() {
            List<string> _lines = new List<string>();
            foreach (KeyValuePair<string, long> _score in m_scores) {
                _lines.Add(_score.Key + ": " + _score.Value + " by " + GetUserDisplayName());
            }
            Debug.Log("[PlayGames] leaderboards screen: " + (m_authenticated ? string.Join("; ", _lines.ToArray()) : "sign-in required"));
        }

        public void ShowAchievementsUI() {
            List<string> _lines = new List<string>();
            foreach (KeyValuePair<string, double> _achievement in m_achievements) {
                _lines.Add(_achievement.Key + (_achievement.Value >= 100d ? " unlocked" : " " + _achievement.Value + "%"));
            }
            Debug.Log("[PlayGames] achievements screen: " + (m_authenticated ? string.Join("; ", _lines.ToArray()) : "sign-in required"));
        }
    }
}
