// Stand-in for the Fyber SDK's FyberCallback: the static events through which the SDK reports.
using System;

namespace FyberPlugin
{
    public static class FyberCallback
    {
        /// <summary>
        /// Unlike the SDK, this stub never raises NativeError, AdNotAvailable or the three banner
        /// events.
        /// </summary>
        public static event Action<string> NativeError;
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<BannerAd> BannerAdClicked;
        public static event Action<BannerAd, string> BannerAdError;
        public static event Action<BannerAd> BannerAdLeftApplication;

        internal static void ReportAdAvailable(Ad _ad)
        {
            if (AdAvailable != null) AdAvailable(_ad);
        }

        internal static void ReportRequestFail(RequestError _error)
        {
            if (RequestFail != null) RequestFail(_error);
        }

        internal static void ReportAdStarted(Ad _ad)
        {
            if (AdStarted != null) AdStarted(_ad);
        }

        internal static void ReportAdFinished(AdResult _result)
        {
            if (AdFinished != null) AdFinished(_result);
        }
    }
}
