// Stand-in for Google Play Games' PlayGamesClientConfiguration: the client's settings (named by the
// vendored IClientImpl only).
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
    }
}
