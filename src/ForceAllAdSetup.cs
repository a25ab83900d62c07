/*
 * Keeps the base network managers but replaces the placements with three fixed ones: a rewarded
 * video, an interstitial and a banner. Each is tied to the same single network ID at odds 1.0.
 * Every read of AllPlacements builds a new list and new placement objects.
 */
using System.Collections.Generic;
using ValleRia.Ads;

public class ForceAllAdSetup : StandardAdSetup {

	public sealed override IEnumerable<AbstractAdNetworkMgr> AllManagers {
		get {
			return base.AllManagers;
		}
	}

	public sealed override IEnumerable<AdPlacement> AllPlacements {
		get {
			var lst = new List<AdPlacement>();

			var rewarded = new StandardAdPlacement("CoinReward", AdType.AdTypeRewardedVideo);
			AddNetworkConfig(rewarded, "fyber");
			lst.Add(rewarded);

			var interstitial = new StandardAdPlacement("ResultsInterstitial", AdType.AdTypeInterstitial);
			AddNetworkConfig(interstitial, "fyber");
			lst.Add(interstitial);

			var banner = new StandardAdPlacement("InGameBanner", AdType.AdTypeBanner);
			AddNetworkConfig(banner, "fyber");
			lst.Add(banner);
		
			return lst;
		}
	}

	private void AddNetworkConfigs(AdPlacement _placement, IList<NetworkOdds> _networks) {
		foreach (var pair in _networks) {
			AddNetworkConfig(_placement, pair.NetworkID, pair.Odds);
		}
	}

	/// <summary>
	/// Odds default to 1.0, so each placement built in AllPlacements gets one network entry at full
	/// odds.
	/// </summary>
	private void AddNetworkConfig(AdPlacement _placement, string _networkID, float _odds = 1.0f) {
		_placement.AddNetworkConfig(new NetworkConfigForPlacement(_placement, _networkID, _odds));
	}
}
