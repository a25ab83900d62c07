namespace ValleRia.Games.Gamification.Services
{
    /// <summary>
    /// Creates the achievements manager of a platform.
    /// </summary>
    public interface IAchievementsManagerFactory
    {
        AbstractAchievementsManager CreateAchievementsMgr();
    }
}
