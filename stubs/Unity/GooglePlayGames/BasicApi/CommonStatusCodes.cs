// Stand-in for Google Play Games' CommonStatusCodes: the status of a call (named by the vendored
// IClientImpl only).
namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
        Success,
        Error
    }
}
