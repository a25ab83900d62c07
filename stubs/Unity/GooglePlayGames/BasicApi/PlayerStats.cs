// Stand-in for Google Play Games' PlayerStats: statistics of the signed-in player (named by the
// vendored IClientImpl only; nothing loads them here).
namespace GooglePlayGames.BasicApi
{
    public class PlayerStats
    {
    }
}
