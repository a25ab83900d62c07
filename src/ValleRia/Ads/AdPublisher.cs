/*
 * Publishes ads through the registered network managers. A display asks the placement whether it may
 * show and which network config serves it, checks that the network has an ad ready, and starts the
 * network's show. The managers' events are passed on to this publisher's listeners (the placements
 * are listeners too). A failed show is retried while RetryPolicy allows; otherwise, and when a display
 * cannot start at all, AdShowAttemptStopped follows for the placement. For a display that cannot
 * start it comes on a later tick, after the caller has had the WillDisplay=false answer.
 */
using System;
using System.Collections.Generic;
using ValleRia.Ads.Events;
using ValleRia.Events;
using ValleRia.Tick;
using Logger = ValleRia.Logging.Logger;

namespace ValleRia.Ads
{
	public class AdPublisher : EventDispatcher, IAdPublisher, IAdTypeSupportProvider, IEventReceiver
	{
		/// <summary>
		/// Keyed by each manager's GetManagerID; a later manager with the same ID replaces the
		/// earlier entry.
		/// </summary>
		private Dictionary<string, AbstractAdNetworkMgr> m_managers;
		private Dictionary<string, AdPlacement> m_placements;
		/// <summary>The running display attempt of each placement, and its failed shows so far.</summary>
		private Dictionary<string, AdDisplayDetails> m_attempts;
		private Dictionary<string, int> m_failures;

		public AdPublisher()
		{
			m_managers = new Dictionary<string, AbstractAdNetworkMgr>();
			m_placements = new Dictionary<string, AdPlacement>();
			m_attempts = new Dictionary<string, AdDisplayDetails>();
			m_failures = new Dictionary<string, int>();
			// With NoRetryPolicy as the default, assign RetryPolicy to let HandleFailedShow
			// display again after a failed show.
			RetryPolicy = new NoRetryPolicy();
		}

		public IAdRetryPolicy RetryPolicy { get; set; }

		public void AddManager(AbstractAdNetworkMgr _manager)
		{
			m_managers[_manager.GetManagerID()] = _manager;
			// Subscribing routes the manager's events into notify.
			_manager.AddListener(this);
		}

		public void AddPlacement(AdPlacement _placement)
		{
			m_placements[_placement.PlacementID] = _placement;
			// The placement hears every event notify passes on, as well as AdShowAttemptStopped.
			AddListener(_placement);
		}

		#region IAdPublisher

		public AdPlacement GetAdPlacement(string _placementID)
		{
			AdPlacement placement;
			return m_placements.TryGetValue(_placementID, out placement) ? placement : null;
		}

		public AdDisplayDetails DisplayAdAtPlacement(string _placementID, string _networkID = null)
		{
			// A first display starts at zero failures; retries pass their running count.
			return Display(_placementID, null, _networkID, 0);
		}

		public AdDisplayDetails DisplayRewardedVideoAtPlacement(string _placementID, string _rewardID, string _networkID = null)
		{
			return Display(_placementID, _rewardID, _networkID, 0);
		}

		public bool CacheAdAtPlacement(string _placementID, string _networkID = null)
		{
			bool requested = false;
			// An unknown placement yields no configs, so the result is false.
			foreach (var config in GetServingConfigs(_placementID, _networkID))
			{
				m_managers[config.NetworkID].CacheAd(config);
				requested = true;
			}
			Logger.Debug("AdPublisher:: CacheAdAtPlacement " + _placementID + ", network: " + _networkID + " --> " + requested);
			return requested;
		}

		public int GetAvailableAdsAtPlacement(string _placementID, string _networkID = null)
		{
			return GetServingConfigs(_placementID, _networkID).FindAll(HasAvailableAd).Count;
		}

		public void StopDisplayingAdForPlacement(string _placementID)
		{
			AdPlacement placement = GetAdPlacement(_placementID);
			if (placement == null)
				return;
			// Every config of the placement is stopped, not only the one in use, and unregistered
			// networks are skipped; no AdShowAttemptStopped is sent.
			foreach (var config in placement.AllNetConfigs)
			{
				AbstractAdNetworkMgr manager = GetManager(config.NetworkID);
				if (manager != null)
					manager.StopShowingAd(config);
			}
			EndAttempt(_placementID);
		}

		public void CacheAllAds()
		{
			// The keys are copied so that placements added while caching do not break the
			// enumeration.
			foreach (var placementID in new List<string>(m_placements.Keys))
			{
				CacheAdAtPlacement(placementID);
			}
		}

		#endregion

		#region IAdTypeSupportProvider

		public bool SupportsAdType(string _networkID, AdType _adType)
		{
			AbstractAdNetworkMgr manager = GetManager(_networkID);
			return manager != null && manager.Enabled && manager.SupportedAdTypes.Contains(_adType);
		}

		public bool HasAvailableAd(NetworkConfigForPlacement _config)
		{
			AbstractAdNetworkMgr manager = GetManager(_config.NetworkID);
			return manager != null && manager.Enabled && manager.HasAvailableAd(_config);
		}

		#endregion

		/// <summary>
		/// Receives the managers' events and passes them on; ends or retries the placement's attempt.
		/// </summary>
		public void notify(Event _event)
		{
			// Listeners get the manager's event before the attempt is ended or retried.
			DispatchEvent(_event);

			if (_event.type == AdShowResult.EVENT_ID)
			{
				AdShowResult result = (AdShowResult)_event;
				if (result.Success)
					EndAttempt(result.Placement);
				else
					HandleFailedShow(result.Placement);
			}
			else if (_event.type == AdSkip.EVENT_ID)
			{
				// A skip ends the attempt without a retry.
				EndAttempt(((AdSkip)_event).Placement);
			}
		}

		#region Private Methods

		private AbstractAdNetworkMgr GetManager(string _networkID)
		{
			AbstractAdNetworkMgr manager;
			// A null ID returns null without a lookup, since Dictionary.TryGetValue throws on a
			// null key.
			return _networkID != null && m_managers.TryGetValue(_networkID, out manager) ? manager : null;
		}

		private List<NetworkConfigForPlacement> GetServingConfigs(string _placementID, string _networkID)
		{
			AdPlacement placement = GetAdPlacement(_placementID);
			if (placement == null)
			{
				Logger.Warning("AdPublisher:: unknown placement: " + _placementID);
				return new List<NetworkConfigForPlacement>();
			}
			return placement.GetSupportedConfigs(this, _networkID);
		}

		private AdDisplayDetails Display(string _placementID, string _rewardID, string _networkID, int _failures)
		{
			AdDisplayDetails details = PrepareDisplay(_placementID, _rewardID, _networkID);
			Logger.Debug("AdPublisher:: Display " + details);
			// Example: CanShowAd refuses, so the previous attempt record is dropped, and
			// AdShowAttemptStopped is dispatched about 10 ms later, after this method has returned
			// the details.
			if (!details.WillDisplay)
			{
				EndAttempt(_placementID);
				TickHelper.SetTimeout(TimeSpan.FromMilliseconds(10), delegate(float dt) {
					DispatchEvent(new AdShowAttemptStopped(_placementID));
				});
				return details;
			}

			// The attempt is recorded before the show starts, so a result the manager reports
			// during ShowAd already finds it.
			m_attempts[_placementID] = details;
			m_failures[_placementID] = _failures;
			// The indexer cannot miss here: WillDisplay is true only after HasAvailableAd found
			// this network's manager.
			AbstractAdNetworkMgr manager = m_managers[details.NetworkID];
			if (_rewardID != null)
				manager.ShowRewardedVideo(details.Config, _rewardID);
			else
				manager.ShowAd(details.Config);
			return details;
		}

		private AdDisplayDetails PrepareDisplay(string _placementID, string _rewardID, string _networkID)
		{
			AdPlacement placement = GetAdPlacement(_placementID);
			if (placement == null)
				return new AdDisplayDetails(null, _placementID, _rewardID, false, "unknown placement");

			// Checks run in order (placement known, placement allows a show, a config serves it,
			// an ad is ready), and the first one that fails sets the reason.
			AdAvailability availability = placement.CanShowAd();
			if (!availability.Available)
				return new AdDisplayDetails(null, _placementID, _rewardID, false, "placement refused: " + availability.Reason);

			NetworkConfigForPlacement config = placement.GetNetworkConfig(this, _networkID);
			if (config == null)
				return new AdDisplayDetails(null, _placementID, _rewardID, false, "no network serves it" + (_networkID != null ? " on " + _networkID : string.Empty));

			if (!HasAvailableAd(config))
				return new AdDisplayDetails(config, _placementID, _rewardID, false, "no ad ready on " + config.NetworkID);

			return new AdDisplayDetails(config, _placementID, _rewardID, true, "showing on " + config.NetworkID);
		}

		private void HandleFailedShow(string _placementID)
		{
			AdDisplayDetails attempt;
			// A result for a placement with no running attempt is ignored, for example after
			// StopDisplayingAdForPlacement.
			if (_placementID == null || !m_attempts.TryGetValue(_placementID, out attempt))
				return;

			// Example: after the first failed show the stored count is 0, so the policy is asked
			// with 1.
			int failures = m_failures[_placementID] + 1;
			if (RetryPolicy.ShouldRetry(GetAdPlacement(_placementID), failures))
			{
				// The reward ID is kept, but the network is left null so the placement chooses it
				// afresh.
				Display(_placementID, attempt.RewardID, null, failures);
				return;
			}

			// Without a retry, AdShowAttemptStopped follows at once, unlike the delayed one in
			// Display.
			EndAttempt(_placementID);
			DispatchEvent(new AdShowAttemptStopped(_placementID));
		}

		private void EndAttempt(string _placementID)
		{
			// Events without a placement are ignored, since Dictionary.Remove throws on a null
			// key.
			if (_placementID == null)
				return;
			m_attempts.Remove(_placementID);
			m_failures.Remove(_placementID);
		}

		#endregion

		public override string ToString()
		{
			return string.Format("[AdPublisher Managers={0}, Placements={1}]", m_managers.Count, m_placements.Count);
		}
	}
}
