/*
 * Collects the string identifiers that the ads module compares and passes around: ad network IDs,
 * ad type names, keys for event data and ad history, and banner placement values. Only the string
 * values matter at run time, so changing one changes the identifier that every producer and
 * consumer must agree on.
 */
using System.Collections.Generic;

namespace ValleRia.Ads
{
	/// <summary>
	/// All ad networks that are supported by the ads module
	/// </summary>
	public static class AdNetworkConsts
	{
		public const string NetworkChartboost = "chartboost";
		public const string NetworkRevmob = "revmob";
		public const string NetworkIAD = "iad";
		public const string NetworkUnityAds = "unity_ads";
		public const string NetworkVungle = "vungle";
		public const string NetworkAdColony = "ad_colony";
		public const string NetworkSupersonic = "supersonic";
		public const string NetworkTapjoy = "tapjoy";
		public const string NetworkW3i = "w3i";
		public const string NetworkApplifier = "applifier";
		public const string NetworkAppCircle = "appcircle";
		public const string NetworkPlayhaven = "playhaven";
		public const string NetworkKiip = "kiip";
		public const string NetworkMillenial = "millenial";
		public const string NetworkWindowsStore = "windows_store";
		public const string NetworkFyber = "fyber";
		public const string NetworkPollfish = "pollfish";

        /// <summary>
        /// Built on first read and reused afterwards. The same List instance is returned every
        /// time, so a caller that adds or removes entries changes it for every later caller.
        /// </summary>
        static IList<string> allNetworks;
        // All ad networks we support.
        public static IList<string> AllNetworks
        {
            get {
                if( allNetworks == null )
                    allNetworks = new List<string>
                    {
                    NetworkChartboost,
                    NetworkRevmob,
                    NetworkIAD,
                    NetworkUnityAds,
                    NetworkVungle,
                    NetworkAdColony,
                    NetworkSupersonic,
                    NetworkTapjoy,
                    NetworkW3i,
                    NetworkApplifier,
                    NetworkAppCircle,
                    NetworkPlayhaven,
                    NetworkKiip,
                    NetworkMillenial,
                    NetworkWindowsStore,
                    NetworkFyber,
                    NetworkPollfish
                    };
                // Holds the 17 network IDs above in declaration order.
                return allNetworks;
            }
        }

		public const string AdTypeNameInterstitial = "interstitial";
		public const string AdTypeNameBanner = "banner";
		public const string AdTypeNameVideo = "video";
		public const string AdTypeNameRewardedVideo = "rewarded_video";

		/// <summary>
		/// Maps an AdType to its name string. Any AdType without a case returns null, so callers
		/// must handle null.
		/// </summary>
		public static string GetAdTypeName(AdType _type) {
			switch(_type) {
			case AdType.AdTypeInterstitial:
				return AdTypeNameInterstitial;
			case AdType.AdTypeBanner:
				return AdTypeNameBanner;
			case AdType.AdTypeVideo:
				return AdTypeNameVideo;
			case AdType.AdTypeRewardedVideo:
				return AdTypeNameRewardedVideo;
			}
			return null;
		}

		/// <summary>
		/// Keys used by Events
		/// </summary>
		public const string Placement = "placement";
		/// <summary>
		/// The key string is "manager", so event data stores the network under that name.
		/// </summary>
		public const string Network = "manager";
		public const string Params = "params";
        /// <summary>
        /// Keys for ad history entries: the shown list, the attempt ID, the last shown date, the
        /// networks tried, the results and the retries.
        /// </summary>
        public const string AdHistoryParam_shownList = "shownList";
        public const string AdHistoryParam_attemptID = "attempID";
        public const string AdHistoryParam_lastShownDate = "last_shown_date";
        public const string AdHistoryParam_networks = "networks";
        public const string AdHistoryParam_resuts = "results";
        public const string AdHistoryParam_retries = "retries";
		public const string AdSuccess = "ad_success";
		public const string AdFailure = "ad_failure";
		public const string NetworkShowAdResult = "ad_result";

		/// <summary>
		/// Banner position, where BannerPlacementParam is the key and top and bottom are its two
		/// defined values.
		/// </summary>
		public const string BannerPlacementParam = "banner_placement";
		public const string BannerPlacementValueTop = "top";
		public const string BannerPlacementValueBottom = "bottom";
	}
}
