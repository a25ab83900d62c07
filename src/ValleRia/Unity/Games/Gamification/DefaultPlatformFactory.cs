using ValleRia.Unity.Games.Achievements;
using ValleRia.Unity.Games.Leaderboards;
using ValleRia.Games.Gamification;
using ValleRia.Games.Gamification.Services;

namespace ValleRia.Unity.Games.Gamification
{
    /// <summary>
    /// Game service manager factory implementation for the game service manager
    /// being used by default on this platform.
    /// </summary>
    public class DefaultPlatformFactory :
        IGameServiceManagerFactory,
        ILeaderboardsManagerFactory,
        IAchievementsManagerFactory
    {
        #region Opt-in

        /// <summary>
        /// Gets the default SNS identifier for this platform.
        /// </summary>
        /// <returns>The default service ID.</returns>
        public static string GetDefaultServiceID()
        {
            return "GooglePlayServices";
        }

        #endregion

        #region Implementation of IGameServiceManagerFactory

        /// <summary>
        /// Creates a service client.
        /// </summary>
        /// <returns>The service client.</returns>
        public IGameService CreateServiceClient()
        {
            return new GooglePlayClient();
        }

        #endregion

        #region Implementation of ILeaderboardsManagerFactory

        /// <summary>
        /// Creates a leaderboards manager.
        /// </summary>
        /// <returns>The leaderboards manager.</returns>
        public AbstractLeaderboardsManager CreateLeaderboardsMgr()
        {
            var lbsNative = new Leaderboards.GooglePlayHandler();
            return new GooglePlayLeaderboards(lbsNative);
        }

        #endregion

        #region Implementation of IAchievementsManagerFactory

        /// <summary>
        /// Creates an achievements manager.
        /// </summary>
        /// <returns>The achievements manager.</returns>
        public AbstractAchievementsManager CreateAchievementsMgr()
        {
            var achievementsNative = new Achievements.GooglePlayHandler();
            return new GooglePlayAchievements(achievementsNative);
        }

        #endregion
    }
}
