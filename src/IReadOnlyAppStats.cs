public interface IReadOnlyAppStats : IReadOnlyGameStats
{
    int GamesPlayed { get; }
}
