/*
 * The usual placement: an ad may show once the app has reached MinSession sessions and InitialDelay
 * has passed since the placement was set up, after InitialSkips opportunities, SkipsBetweenDisplay
 * opportunities and MinDelay after the last show, below MaxPerSession shows this session, and then
 * with DisplayOdds. Every CanShowAd call is one opportunity. The network is picked among those that
 * support the ad type, preferring those with an ad ready, by their odds.
 */
using System;
using System.Collections.Generic;
using ValleRia.Ads.Events;
using ValleRia.Core;

namespace ValleRia.Ads
{
	/// <summary>
	/// Its show rules and network choice rest on counters kept per instance and on one random
	/// source shared by all instances.
	/// </summary>
	public class StandardAdPlacement : AdPlacement
	{
		private static readonly Random s_random = new Random();

		private readonly DateTime m_createdDate;
		private int m_opportunities;
		private int m_opportunitiesSinceShow;
		private int m_shownThisSession;
		private DateTime m_lastShownDate;

		public StandardAdPlacement(string _placementID, AdType _adType)
			: base(_placementID, _adType)
		{
			// Every setting starts from an AdPlacementConfig built with true and can be set again
			// later through the public properties.
			AdPlacementConfig defaults = new AdPlacementConfig(true);
			DisplayOdds = defaults.displayOdds;
			InitialSkips = defaults.initialSkips;
			MaxPerSession = defaults.maxPerSession;
			MaxRetries = defaults.maxRetries;
			InitialDelay = defaults.initialDelay;
			MinDelay = defaults.minDelay;
			MinSession = defaults.minSession;
			SkipsBetweenDisplay = defaults.skipsBetweenDisplay;

			m_createdDate = DateTime.Now;
			// MinValue makes the MinDelay check pass until the first successful show.
			m_lastShownDate = DateTime.MinValue;
		}

		public float DisplayOdds { get; set; }
		public int InitialSkips { get; set; }
		public int MaxPerSession { get; set; }
		public int MaxRetries { get; set; }
		public TimeSpan InitialDelay { get; set; }
		public TimeSpan MinDelay { get; set; }
		public int MinSession { get; set; }
		public int SkipsBetweenDisplay { get; set; }

		public override AdAvailability CanShowAd()
		{
			// Both counters grow before any check, so a call refused for an earlier reason still
			// uses up an initial skip or a skip between shows.
			m_opportunities ++;
			m_opportunitiesSinceShow ++;

			if (SW.AppHelper.SessionID < MinSession)
				return new AdAvailability(false, "session " + SW.AppHelper.SessionID + " is below the minimum " + MinSession);
			if (m_shownThisSession >= MaxPerSession)
				return new AdAvailability(false, "already shown " + m_shownThisSession + " times this session");
			if (DateTime.Now - m_createdDate < InitialDelay)
				return new AdAvailability(false, "initial delay " + InitialDelay + " not over");
			if (DateTime.Now - m_lastShownDate < MinDelay)
				return new AdAvailability(false, "less than " + MinDelay + " since the last show");
			// With InitialSkips 2, the first two opportunities are refused and the third may pass.
			if (m_opportunities <= InitialSkips)
				return new AdAvailability(false, "initial skip " + m_opportunities + " of " + InitialSkips);
			// This applies only after a show: with SkipsBetweenDisplay 2, the two calls after it
			// are refused and the third may pass.
			if (m_shownThisSession > 0 && m_opportunitiesSinceShow <= SkipsBetweenDisplay)
				return new AdAvailability(false, "skip " + m_opportunitiesSinceShow + " of " + SkipsBetweenDisplay + " between shows");
			// NextDouble is in [0, 1), so DisplayOdds 1 always passes and 0 never does.
			if (s_random.NextDouble() >= DisplayOdds)
				return new AdAvailability(false, "display odds " + DisplayOdds + " not met");

			return new AdAvailability(true);
		}

		public override NetworkConfigForPlacement GetNetworkConfig(IAdTypeSupportProvider _provider, string _networkID = null)
		{
			List<NetworkConfigForPlacement> candidates = GetSupportedConfigs(_provider, _networkID);
			// Networks with an ad ready are preferred; if none has one, all supported configs stay
			// candidates.
			List<NetworkConfigForPlacement> ready = candidates.FindAll(_provider.HasAvailableAd);
			if (ready.Count > 0)
				candidates = ready;
			if (candidates.Count == 0)
				return null;

			float total = 0f;
			candidates.ForEach(delegate(NetworkConfigForPlacement _config) { total += _config.Odds; });
			// This is a weighted pick: with odds 1 and 3, the total is 4, and a draw of 2.5 leaves
			// 1.5 after subtracting 1 and -1.5 after subtracting 3, so the second config is
			// returned.
			double pick = s_random.NextDouble() * total;
			foreach (var config in candidates)
			{
				pick -= config.Odds;
				if (pick < 0)
					return config;
			}
			// This is reached when no subtraction goes below zero, as when all odds are 0.
			return candidates[0];
		}

		public override void HandleAdShow(AdShowResult _adShow)
		{
			// Failed shows leave the counters and the last show time unchanged.
			if (!_adShow.Success)
				return;
			m_shownThisSession ++;
			m_opportunitiesSinceShow = 0;
			m_lastShownDate = DateTime.Now;
		}

		public override string ToString()
		{
			return string.Format("[StandardAdPlacement ID={0}, AdType={1}, MinSession={2}, MaxPerSession={3}, DisplayOdds={4}, ShownThisSession={5}]",
				PlacementID, AdType, MinSession, MaxPerSession, DisplayOdds, m_shownThisSession);
		}
	}
}
