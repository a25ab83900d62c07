namespace ValleRia.Games.Gamification.Services
{
    /// <summary>
    /// Creates the leaderboards manager of a platform.
    /// </summary>
    public interface ILeaderboardsManagerFactory
    {
        AbstractLeaderboardsManager CreateLeaderboardsMgr();
    }
}
