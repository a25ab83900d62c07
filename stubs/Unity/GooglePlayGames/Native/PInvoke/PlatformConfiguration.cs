// Stand-in for Google Play Games' native PlatformConfiguration (named by the vendored IClientImpl
// only).
namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}
