namespace ValleRia.Games.Gamification.Services
{
    /// <summary>
    /// Creates the game service client of a platform.
    /// </summary>
    public interface IGameServiceManagerFactory
    {
        IGameService CreateServiceClient();
    }
}
