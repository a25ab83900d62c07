// Stand-in for the Fyber SDK's InterstitialRequester: fetches an interstitial.
namespace FyberPlugin
{
    public class InterstitialRequester
    {
        private InterstitialRequester()
        {
        }

        public static InterstitialRequester Create()
        {
            return new InterstitialRequester();
        }

        public void Request()
        {
            FyberStandInRunner.Fetch(new Ad(AdFormat.INTERSTITIAL));
        }
    }
}
