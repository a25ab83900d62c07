/*
 * Base for per-network ad managers, which also dispatches their ad events. ShowAd and
 * ShowRewardedVideo record the config, and for rewarded videos the reward ID, under the placement
 * ID before calling the subclass's DoShowAd or DoShowRewardedVideo. A subclass reports network
 * callbacks by placement ID through the protected Handle methods, which look those records up and
 * dispatch AdShowResult, AdSkip, AdHide and video events. A Show call must therefore come before
 * callbacks for its placement. Otherwise GetConfig returns null and the events carry a null
 * config.
 */
using System.Collections.Generic;
using ValleRia.Core;
using ValleRia.Collections;
using ValleRia.Events;
using ValleRia.Ads.Events;

namespace ValleRia.Ads
{
	/// <summary>
	/// Base class for all ad networks.
	/// </summary>
	public abstract class AbstractAdNetworkMgr : EventDispatcher, IMgr
	{
		string m_networkID;
        /// <summary>
        /// Holds the last config shown for each placement ID. Later Show calls overwrite entries,
        /// and entries are never removed.
        /// </summary>
        Dictionary<string, NetworkConfigForPlacement> m_adConfigsByPlacement;
        /// <summary>
        /// Holds the reward ID for each placement. Only ShowRewardedVideo sets it and ShowAd
        /// removes it, so a later ShowAd on the same placement reports no reward.
        /// </summary>
        Dictionary<string, string> m_rewardsByPlacement;

		bool m_enabled;
		bool m_trackingEnabled;

		/// <summary>
		/// Initializes a new instance of the <see cref="AbstractAdNetworkMgr"/> class.
		/// </summary>
		/// <param name="_networkID">Network I.</param>
		public AbstractAdNetworkMgr(string _networkID)
			: this(_networkID, true, true, false)
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="AbstractAdNetworkMgr"/> class.
		/// </summary>
		/// <param name="_networkID">Network ID.</param>
		/// <param name="_enabled">If set to <c>true</c> _enabled.</param>
		/// <param name="_trackingEnabled">If set to <c>true</c> _tracking enabled.</param>
		/// <param name="_refresh">If set to <c>true</c> _refresh.</param>
		/// 
		public AbstractAdNetworkMgr(string _networkID, bool _enabled, bool _trackingEnabled, bool _refresh)
		{
			m_networkID = _networkID;
			m_enabled = _enabled;

			m_trackingEnabled = _trackingEnabled;

            // Both maps start empty, so GetConfig and GetReward return null until a Show call
            // stores an entry.
            m_adConfigsByPlacement = new Dictionary<string, NetworkConfigForPlacement>();
			m_rewardsByPlacement = new Dictionary<string, string>();
		}

		/// <summary>
		/// Gets the manager ID.
		/// </summary>
		/// <value>The I.</value>
		public string NetworkID { get { return m_networkID; } }

		/// <summary>
		/// Sets a value indicating whether this <see cref="AbstractAdNetworkMgr"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled { get { return m_enabled; } set { m_enabled = value; } }

		/// <summary>
		/// Sets a value indicating whether tracking enabled.
		/// </summary>
		/// <value><c>true</c> if tracking enabled; otherwise, <c>false</c>.</value>
		public bool TrackingEnabled { get { return m_trackingEnabled; }  set { m_trackingEnabled = value; } }

		/// <summary>
		/// Gets the supported ad types.
		/// </summary>
		/// <value>The supported ad types.</value>
		public abstract IList<AdType> SupportedAdTypes { get; }

		// From IMgr
		/// <summary>
		/// Gets the network I.
		/// </summary>
		/// <returns>The network I.</returns>
		public string GetManagerID ()
		{
			return NetworkID;
		}

		/// <summary>
		/// Caches an ad with this configuration for future impressions.
		/// </summary>
		/// <param name="_config">Config.</param>
		public abstract void CacheAd (NetworkConfigForPlacement _config);

		/// <summary>
		/// Abstract, so each network decides whether an ad for this config is ready to show.
		/// </summary>
		public abstract bool HasAvailableAd (NetworkConfigForPlacement _config);

		/// <summary>
		/// Gets the configuration of an ad (previously set).
		/// </summary>
		/// <returns>The config.</returns>
		/// <param name="_placementID">Placement ID.</param>
		public NetworkConfigForPlacement GetConfig (string _placementID) {
            NetworkConfigForPlacement _adConfig;
            // A null placement ID makes TryGetValue throw ArgumentNullException. A miss returns
            // null instead of throwing, and the Handle methods pass that null on into their
            // events.
            if (!m_adConfigsByPlacement.TryGetValue(_placementID, out _adConfig))
			{
				SW.Logger.Warning("AbstractAdNetworkMgr:: GetConfig() no stored config found for placement: " + _placementID, null);
				return null;
			}
			SW.Logger.Warning("AbstractAdNetworkMgr:: GetConfig() stored config found for placement: " + _placementID + " --> " + _adConfig, null);
			return _adConfig;
		}

		public string GetReward(string _placementID) {
            string _reward;
            // Null when the last show for the placement was not a rewarded video, which is the
            // normal case for interstitials and banners.
            if (!m_rewardsByPlacement.TryGetValue(_placementID, out _reward))
            {
                SW.Logger.Warning("AbstractAdNetworkMgr:: GetReward() no stored reward found for placement: " + _placementID, null);
                return null;
            }
            SW.Logger.Warning("AbstractAdNetworkMgr:: GetConfig() stored reward found for placement: " + _placementID + " --> " + _reward, null);
            return _reward;
		}

		/// <summary>
		/// Shows an ad of the given type with the given config (requirements and parameters to display),
		/// On this implementation it only relies on the type of the slot on the
		/// config to be supported, but it should be overwritten if additional logic is needed.
		/// </summary>
		/// <param name="_config">Config.</param>
		public void ShowAd(NetworkConfigForPlacement _config) {
			// Stored before DoShowAd, so callbacks that the network fires during DoShowAd already
			// find the config.
			m_adConfigsByPlacement [_config.Placement.PlacementID] = _config;
			m_rewardsByPlacement.Remove(_config.Placement.PlacementID);
			SW.Logger.Debug("AbstractAdNetworkMgr:: ShowAd() stored config for placement: "  + _config.Placement.PlacementID + " --> " + _config, null);
			DoShowAd(_config);
		}

		/// Hides interstitials, banners, videos
		public virtual void StopShowingAd(NetworkConfigForPlacement _config) {
			
		}

		/// <summary>
		/// Shows a rewarded video with the given config (requirements and parameters to display).
		/// </summary>
		/// <param name="_config">Config.</param>
		/// <param name="_rewardID">The user's reward for viewing this video.</param>
		public void ShowRewardedVideo(NetworkConfigForPlacement _config, string _rewardID) {
            string _placementID = _config.Placement.PlacementID;
            // Config and reward are both stored before DoShowRewardedVideo, for the same reason as
            // in ShowAd. The same placement ID overwrites any earlier config.
            m_adConfigsByPlacement[_placementID] = _config;
            SW.Logger.Debug("AbstractAdNetworkMgr:: ShowRewardedVideo() stored config for placement: " + _placementID + " --> " + _config, null);
			m_rewardsByPlacement[_placementID] = _rewardID;
			DoShowRewardedVideo(_config, _rewardID);
		}

		/// <summary>
		/// Indicates whether this manager supports rewarded videos.
		/// </summary>
		/// <returns><c>true</c> if this instance supports rewarded videos; otherwise, <c>false</c>.</returns>
		public bool SupportsRewardedVideos()
		{
			// Depends only on the subclass's SupportedAdTypes list.
			return SupportedAdTypes.Contains(AdType.AdTypeRewardedVideo);
		}

		/// <summary>
		/// Shows the ad on a particular network with the given config (requirements and parameters to display).
		/// This method has to be implemented specifically for each ad networks.
		/// </summary>
		/// <param name="_config">Config.</param>
		protected abstract void DoShowAd(NetworkConfigForPlacement _config);

		/// <summary>
		/// Shows the rewarded video on a particular network with the given config (requirements and parameters to display).
		/// This method has to be implemented specifically for each ad networks.
		/// </summary>
		/// <param name="_config">Config.</param>
		/// <param name="_rewardID">Reward to display as a rewarded video.</param>
		protected abstract void DoShowRewardedVideo(NetworkConfigForPlacement _config, string _rewardID);

		protected void HandleInterstitialAdShown(string _placement) {
			// Reports success with the stored reward, which is null unless the last show on this
			// placement was a rewarded video.
			AdShowResult _result = new AdShowResult(GetConfig(_placement), true, GetReward(_placement));
			SW.Logger.Debug("AbstractAdNetworkMgr:: HandleInterstitialAdShown() placement=" + _placement + " --> dispatching " + _result, null);
			DispatchEvent(_result);
		}

        protected void HandleAdSkipped(string _placement) {
            // Carries only the config, so listeners get no reward or success flag for a skip.
            DispatchEvent(new AdSkip(GetConfig(_placement)));
        }

		protected void HandleAdNotShown (string _placement)
		{
			// Same shape as the shown case, but with success set to false.
			AdShowResult _result = new AdShowResult(GetConfig(_placement), false, GetReward(_placement));
            SW.Logger.Debug("AbstractAdNetworkMgr:: HandleAdNotShown() placement=" + _placement + " --> dispatching " + _result, null);
			DispatchEvent(_result);
		}

		protected void HandleAdHidden(string _placement) {
			// AdPlacement.notify passes every AdHide to HandleAdHide without checking the
			// placement.
			DispatchEvent(new AdHide(GetConfig(_placement)));
		}

        protected void HandleVideoAdStarted(string _placement) {
            DispatchEvent(new VideoAdStarted(GetConfig(_placement)));
        }

		/// <summary>
		/// Two rewards can reach listeners. The _reward from the network goes into
		/// VideoAdCompleteSuccess, while AdShowResult carries the reward stored by
		/// ShowRewardedVideo. The completion event is dispatched before the show result.
		/// </summary>
		protected void HandleVideoAdCompletedSuccessfully(string _placement, string _reward = null) {
            NetworkConfigForPlacement _config = GetConfig(_placement);
            VideoAdCompleteSuccess _result = new VideoAdCompleteSuccess(_config, _reward);
            AdShowResult _showResult = new AdShowResult(_config, true, GetReward(_placement));
            SW.Logger.Debug("AbstractAdNetworkMgr:: HandleAdNotShown() placement=" + _placement + " --> dispatching " + _result + ", " + _showResult, null);
			DispatchEvent(_result);
            DispatchEvent(_showResult);
		}

        protected void HandleVideoAdClosed(string _placement) {
            // Like AdSkip, this event carries only the config.
            DispatchEvent(new VideoAdClosed(GetConfig(_placement)));
        }
	}
}
