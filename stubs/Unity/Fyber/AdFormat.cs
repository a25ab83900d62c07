// Stand-in for the Fyber SDK's AdFormat.
namespace FyberPlugin
{
    public enum AdFormat
    {
        REWARDED_VIDEO,
        INTERSTITIAL,
        BANNER
    }
}
