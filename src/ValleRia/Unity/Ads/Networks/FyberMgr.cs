/*
 * Adapts the Fyber ad SDK to AbstractAdNetworkMgr and holds at most one rewarded video, one
 * interstitial and one banner that Fyber has reported as available. CacheAd sends a request for a
 * type only when its slot is empty or older than FyberConsts.MaxAdCacheDur, and Fyber's static
 * callbacks then fill or clear the slots. Showing an ad records its placement, starts the cached
 * ad and, except for banners, empties the slot. The later AdStarted and AdFinished callbacks use
 * the recorded placement to report started, completed, skipped, not-shown and closed outcomes to
 * the base class. A show with nothing cached reports not-shown at once.
 */
using System;
using System.Collections.Generic;
using FyberPlugin;
using UnityEngine;
using ValleRia.Ads;
using ValleRia.Core;
using ValleRia.Logging;
using Logger = ValleRia.Logging.Logger;

namespace ValleRia.Unity.Ads.Networks
{
    public class FyberMgr : AbstractAdNetworkMgr
    {
        /// <summary>
        /// Each slot holds the ad object and the time it was reported available. A slot is null
        /// when nothing is held, or after the ad was started, destroyed or reported unavailable.
        /// </summary>
        private CachedAd m_cachedRewardedVideo;
        private CachedAd m_cachedInterstitial;
        private CachedAd m_cachedBanner;

        /// <summary>
        /// Placements recorded at show time, because Fyber's lifecycle callbacks carry only the ad
        /// format. OnAdStarted and OnAdFinished read them to find which placement to report for.
        /// They stay null until a show sets them.
        /// </summary>
        private AdPlacement m_lastRVPlacement;
        private AdPlacement m_lastInterstitialPlacement;

        public FyberMgr(string _appID, string _securityToken, string _userID) : base("fyber")
        {
            // Initialize Fyber SDK With appId, userId and the security token.
            Fyber fyber = Fyber.With(_appID)
                                .WithUserId(_userID)
                                .WithSecurityToken(_securityToken);

            //Start the SDK.
            fyber.Start();

            //optional: Print debug logs.
            if(Debug.isDebugBuild)
                FyberLogger.EnableLogging(true);

            SW.Logger.Info("FyberMgr:: Fyber has been initialized.");

            // The handlers go onto FyberCallback's static events, so each FyberMgr that is
            // constructed adds its own set of handlers.
            AddListeners();

            // The slots start empty, so HasAvailableAd returns false until OnAdAvailable fires.
            m_cachedRewardedVideo = null;
            m_cachedInterstitial = null;
            m_cachedBanner = null;

            m_lastRVPlacement = null;
            m_lastInterstitialPlacement = null;
        }

        private void AddListeners()
        {
            // Exception
            FyberCallback.NativeError += OnNativeExceptionReceived;

            //ad available
            FyberCallback.AdAvailable += OnAdAvailable;
            FyberCallback.AdNotAvailable += OnAdNotAvailable;

            //request fail
            FyberCallback.RequestFail += OnRequestFail;

            // Ad Lifecycle
            FyberCallback.AdStarted += OnAdStarted;
            FyberCallback.AdFinished += OnAdFinished;

            // Banners
            FyberCallback.BannerAdClicked += OnBannerAdClicked;
            FyberCallback.BannerAdError += OnBannerAdError;
            FyberCallback.BannerAdLeftApplication += OnBannerAdLeftApplication;
        }

        /// <summary>
        /// Only rewarded video, interstitial and banner types issue requests. AdTypeVideo and any
        /// other type do nothing here, even though AdTypeVideo appears in SupportedAdTypes.
        /// </summary>
        public override void CacheAd(NetworkConfigForPlacement _config)
        {
            if(_config.Placement.AdType == AdType.AdTypeRewardedVideo)
            {
                //only request if there's no cache or if it's not valid
                if(!CachedAdIsValid(m_cachedRewardedVideo))
                {
                    // The request does not return an ad. The outcome arrives later through
                    // OnAdAvailable, OnAdNotAvailable or OnRequestFail.
                    RewardedVideoRequester.Create()
                    .NotifyUserOnCompletion(false)
                    .Request();
                }
                else
                {
                    Logger.Debug("FyberMgr:: Cache for ad type: " + _config.Placement.AdType + " is still valid, will not request again.");
                }
            }
            else if(_config.Placement.AdType == AdType.AdTypeInterstitial)
            {
                //only request if there's no cache or if it's not valid
                if(!CachedAdIsValid(m_cachedInterstitial))
                {
                    InterstitialRequester.Create().Request();
                }
                else
                {
                    Logger.Debug("FyberMgr:: Cache for ad type: " + _config.Placement.AdType + " is still valid, will not request again.");
                }
            }
            else if(_config.Placement.AdType == AdType.AdTypeBanner)
            {
                //only request if there's no cache or if it's not valid
                if(!CachedAdIsValid(m_cachedBanner))
                {
                    Logger.Debug("FyberMgr:: requesting banner ad");
                    BannerRequester.Create().Request();
                }
                else
                {
                    Logger.Debug("FyberMgr:: Cache for ad type: " + _config.Placement.AdType + " is still valid, will not request again.");
                }
            }
        }

        /// <summary>
        /// An expired ad counts as unavailable even while it is still held. AdTypeVideo and other
        /// types always give false.
        /// </summary>
        public override bool HasAvailableAd(NetworkConfigForPlacement _config)
        {
            if(_config.Placement.AdType == AdType.AdTypeRewardedVideo)
            {
                return CachedAdIsValid(m_cachedRewardedVideo);
            }
            else if(_config.Placement.AdType == AdType.AdTypeInterstitial)
            {
                return CachedAdIsValid(m_cachedInterstitial);
            }
            else if(_config.Placement.AdType == AdType.AdTypeBanner)
            {
                return CachedAdIsValid(m_cachedBanner);
            }

            return false;
        }

        /// <summary>
        /// Only banners can be stopped here. The banner is destroyed and dropped, so the next
        /// banner show needs a fresh CacheAd and availability callback.
        /// </summary>
        public override void StopShowingAd(NetworkConfigForPlacement _config)
        {
            Logger.Debug("FyberMgr:: StopShowingAd: " + _config + ", m_cachedBanner: " + m_cachedBanner);

            if(_config.Placement.AdType == AdType.AdTypeBanner && m_cachedBanner != null)
            {
                var banner = m_cachedBanner.AdObj as BannerAd;
                
                banner.Destroy();

                m_cachedBanner = null;
            }
        }

        /// <summary>
        /// Rewarded videos come through DoShowRewardedVideo instead. Any type not listed here is
        /// ignored without calling HandleAdNotShown.
        /// </summary>
        protected override void DoShowAd(NetworkConfigForPlacement _config)
        {
            SW.Logger.Debug("FyberMgr:: DoShowAd() " + _config);

            switch(_config.Placement.AdType)
            {
                case AdType.AdTypeVideo:
                    ShowVideoAd(_config);
                    break;

                case AdType.AdTypeInterstitial:
                    ShowInterstitial(_config);
                    break;

                case AdType.AdTypeBanner:
                    ShowBanner(_config);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// This checks only that an ad is held, not its age. The placement is recorded before Start
        /// so the callbacks it triggers can resolve it, and the slot is emptied so the same ad is
        /// not started twice.
        /// </summary>
        protected override void DoShowRewardedVideo(NetworkConfigForPlacement _config, string _rewardID)
        {
            SW.Logger.Debug("FyberMgr:: DoShowRewardedVideo() " + _config + ", reward: " + _rewardID);

            if(m_cachedRewardedVideo != null)
            {
                m_lastRVPlacement = _config.Placement;

                m_cachedRewardedVideo.AdObj.Start();
                m_cachedRewardedVideo = null;
            }
            else
            {
                Logger.Debug("FyberMgr:: no rewarded video is cached, will call HandleAdNotShown(): " + _config);
                HandleAdNotShown(_config.Placement.PlacementID);
            }
        }

        /// <summary>
        /// AdTypeVideo placements are served by the cached interstitial.
        /// </summary>
        private void ShowVideoAd(NetworkConfigForPlacement _config)
        {
            //redirect to interstitials
            ShowInterstitial(_config);
        }

        private void ShowInterstitial(NetworkConfigForPlacement _config)
        {
            if(m_cachedInterstitial != null)
            {
                Logger.Debug("FyberMgr:: will now show the cached interstitial");

                m_lastInterstitialPlacement = _config.Placement;
                // Both placements are set, so the callbacks find this placement whichever of the
                // two formats Fyber reports for this ad.
                m_lastRVPlacement = _config.Placement; //for rvs to work

                m_cachedInterstitial.AdObj.Start();
                m_cachedInterstitial = null;
            }
            else
            {
                Logger.Debug("FyberMgr:: no interstitial is cached, will call HandleAdNotShown(): " + _config);
                HandleAdNotShown(_config.Placement.PlacementID);
            }
        }

        /// <summary>
        /// Unlike the other formats, the banner stays cached after Start. It remains until
        /// StopShowingAd, OnAdNotAvailable or a newer banner replaces it, so a repeated show
        /// repositions and restarts the same banner.
        /// </summary>
        private void ShowBanner(NetworkConfigForPlacement _config)
        {
            if(m_cachedBanner != null)
            {
                var banner = m_cachedBanner.AdObj as BannerAd;

                //set banner position
                PositionBanner(banner, _config);

                banner.Start();
            }
            else
            {
                Logger.Debug("FyberMgr:: no banner ad is cached, will call HandleAdNotShown(): " + _config);
                HandleAdNotShown(_config.Placement.PlacementID);
            }
        }

        /// <summary>
        /// A new list is built on each access.
        /// </summary>
        public override IList<AdType> SupportedAdTypes
        {
            get
            {
                return new List<AdType>()
                {
                    AdType.AdTypeVideo,
                    AdType.AdTypeRewardedVideo,
                    AdType.AdTypeInterstitial,
                    AdType.AdTypeBanner
                };
            }
        }

        /// <summary>
        /// An ad is valid only when it is present and its age is strictly below the limit. For
        /// example, with a 30-minute limit an ad cached 20 minutes ago passes and one cached
        /// exactly 30 minutes ago fails. Ages are measured with local DateTime.Now.
        /// </summary>
        private bool CachedAdIsValid(CachedAd _ad)
        {
            Logger.Debug("CachedAdIsValid ad=" + _ad + ", " + (_ad == null ? string.Empty : ((DateTime.Now - _ad.CacheDate).TotalMilliseconds + " < " + FyberConsts.MaxAdCacheDur.TotalMilliseconds)));
            return _ad != null && DateTime.Now - _ad.CacheDate < FyberConsts.MaxAdCacheDur; //ok if the cache isn't expired
        }

        #region events
        private void OnNativeExceptionReceived(string _message)
        {
            Logger.Error("FyberMgr:: OnNativeExceptionReceived: " + _message);
        }

        /// <summary>
        /// Each report replaces the slot for its format and restarts the cache clock. A previous
        /// banner is destroyed first, so only one native banner is alive at a time.
        /// </summary>
        private void OnAdAvailable(Ad _ad)
        {
            Logger.Info("FyberMgr:: ad just became available: " + _ad.AdFormat);
            if(_ad.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                m_cachedRewardedVideo = new CachedAd(_ad);
            }
            else if(_ad.AdFormat == AdFormat.INTERSTITIAL)
            {
                m_cachedInterstitial = new CachedAd(_ad);
            }
            else if(_ad.AdFormat == AdFormat.BANNER)
            {
                if(m_cachedBanner != null)
                {
                    (m_cachedBanner.AdObj as BannerAd).Destroy();
                }

                m_cachedBanner = new CachedAd(_ad);
            }
        }

        /// <summary>
        /// Clears the matching slot. For banners, the native banner is destroyed before the
        /// reference is dropped.
        /// </summary>
        private void OnAdNotAvailable(AdFormat _adFormat)
        {
            Logger.Info("FyberMgr:: ad is not available: " + _adFormat);

            if(_adFormat == AdFormat.REWARDED_VIDEO)
            {
                m_cachedRewardedVideo = null;
            }
            else if(_adFormat == AdFormat.INTERSTITIAL)
            {
                m_cachedInterstitial = null;
            }
            else if(_adFormat == AdFormat.BANNER)
            {
                if(m_cachedBanner != null)
                {
                    (m_cachedBanner.AdObj as BannerAd).Destroy();
                }

                m_cachedBanner = null;
            }
        }

        private void OnRequestFail(RequestError _error)
        {
            Logger.Error("FyberMgr:: OnRequestError: " + _error.Description);
        }

        /// <summary>
        /// The slot was already emptied at show time. Clearing it again also covers an ad that
        /// Fyber starts without a call from this class. The start is reported under the placement
        /// recorded when the ad was shown.
        /// </summary>
        private void OnAdStarted(Ad _ad)
        {
            if(_ad.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                //spend the RV
                m_cachedRewardedVideo = null;

                HandleVideoAdStarted(m_lastRVPlacement.PlacementID);
            }
            else if(_ad.AdFormat == AdFormat.INTERSTITIAL)
            {
                //consume the cached ad
                m_cachedInterstitial = null;

                HandleVideoAdStarted(m_lastInterstitialPlacement.PlacementID);
            }
        }

        /// <summary>
        /// For rewarded video, status OK with CLOSE_FINISHED reports completion and status OK with
        /// CLOSE_ABORTED reports a skip. Any other message or status reports not-shown. For
        /// interstitials, OK reports shown and anything else reports not-shown. Both formats then
        /// always report closed, so each finish produces two calls to the base class. Other formats
        /// are ignored.
        /// </summary>
        private void OnAdFinished(AdResult _result)
        {
            Logger.Info("FyberMgr:: OnAdFinished result: " + _result.Status + ", msg: " + _result.Message);

            if(_result.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                // The placement is read once, so every report for this finish uses the same ID.
                string plId = m_lastRVPlacement.PlacementID;

                Logger.Debug("FyberMgr:: Rewarded video closed with result: " + _result.Status + ", msg: " + _result.Message);

                if(_result.Status == AdStatus.OK)
                {
                    if(_result.Message == "CLOSE_FINISHED")
                    {
                        Logger.Debug(" >> User should be rewarded for the video!!");
                        HandleVideoAdCompletedSuccessfully(plId);
                    }
                    else if(_result.Message == "CLOSE_ABORTED")
                    {
                        HandleAdSkipped(plId);
                    }
                    else
                    {
                        HandleAdNotShown(plId);
                    }
                }
                else
                {
                    HandleAdNotShown(plId);
                }

                //inform that the ad is closed, to they can preload a new one
                HandleVideoAdClosed(plId);
            }
            else if(_result.AdFormat == AdFormat.INTERSTITIAL)
            {
                string plId = m_lastInterstitialPlacement.PlacementID;

                if(_result.Status == AdStatus.OK)
                {
                    HandleInterstitialAdShown(plId);
                }
                else
                {
                    HandleAdNotShown(plId);
                }

                //inform that the ad is closed, to they can preload a new one
                HandleVideoAdClosed(plId);
            }
        }

        /// <summary>
        /// The banner callbacks below only log and change no state.
        /// </summary>
        private void OnBannerAdClicked(BannerAd _ad)
        {
            Logger.Debug("FyberMgr:: OnBannerAdClick: " + _ad.AdFormat);
        }

        private void OnBannerAdError(BannerAd _ad, string _message)
        {
            Logger.Error("FyberMgr:: OnBannerAdError: " + _ad.AdFormat + ", error: " + _message);
        }

        private void OnBannerAdLeftApplication(BannerAd _ad)
        {
            Logger.Debug("FyberMgr:: OnBannerAdLeftApplication " + _ad.AdFormat);
        }
        #endregion

        #region util
        /// <summary>
        /// Reads the banner_placement parameter. Only the exact values top and bottom move the
        /// banner; any other value or a missing one leaves its position unchanged.
        /// </summary>
        private void PositionBanner(BannerAd _banner, NetworkConfigForPlacement _config)
        {
            var placement = _config.GetParam("banner_placement");

            if(placement == "top")
            {
                _banner.DisplayAtTop();
            }
            else if(placement == "bottom")
            {
                _banner.DisplayAtBottom();
            }
        }
        #endregion

        public override string ToString()
        {
            return string.Format("[FyberMgr]");
        }
    }

    #region data classes
    /// <summary>
    /// Pairs a Fyber ad with the time it was cached, and CachedAdIsValid compares that time against
    /// the expiry limit. The one-argument constructor stamps the time when the object is created,
    /// which is when OnAdAvailable runs.
    /// </summary>
    public class CachedAd
    {
        public readonly Ad AdObj;
        public readonly DateTime CacheDate;

        public CachedAd(Ad _ad) : this(_ad, DateTime.Now) { }

        public CachedAd(Ad _ad, DateTime _date)
        {
            AdObj = _ad;
            CacheDate = _date;
        }
    }
    #endregion
}
