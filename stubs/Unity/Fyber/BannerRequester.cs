// Stand-in for the Fyber SDK's BannerRequester: fetches a banner.
namespace FyberPlugin
{
    public class BannerRequester
    {
        private BannerRequester()
        {
        }

        public static BannerRequester Create()
        {
            return new BannerRequester();
        }

        public void Request()
        {
            FyberStandInRunner.Fetch(new BannerAd());
        }
    }
}
