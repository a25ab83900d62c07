/// <summary>
/// App stats whose GamesPlayed count can also be set, besides the read-only views it extends.
/// </summary>
public interface IRawAppStats : IReadOnlyAppStats, IReadOnlyGameStats
{
    int GamesPlayed { get; set; }
}
