/*
 * Describes the ad setup: which networks are turned on, which placements exist, and which networks
 * serve each placement. The enabled network IDs come from DEFAULT_NETWORKS filtered through
 * CanEnableNetwork, and they are cached on first use. AllManagers builds a manager for each
 * enabled ID. AllPlacements defines four placements and attaches network configs only for enabled
 * networks, so a network that is not enabled is skipped without error. Each property access builds
 * new objects.
 */
#region STANDARD USINGS
using System;
using System.Linq;
using System.Collections.Generic;
#endregion

#region PROJECT USINGS
using ValleRia.Core;
using Brimenex.Core;
using ValleRia.Ads;
using ValleRia.Unity.Ads.Networks;
using ValleRia.Unity.Ads;
using ValleRia.Logging;
#endregion

/// <summary>
/// Standard ad setup - the setup that's most commonly in use. Might need to be inherited from if we want to make it better.
/// </summary>
public class StandardAdSetup : IAdSetup
{
	/// <summary>
	/// Comma-separated list that is split into the network IDs to enable.
	/// </summary>
	private const string DEFAULT_NETWORKS = "fyber,pollfish";

	// try to cache some stuff
	private IList<string> m_cachedEnabledManagerIds;
	
	private IList<string> EnabledManagerIDs
	{
		get
		{
			// The list is built only once; later reads return the cached list, even if
			// CanEnableNetwork would now answer differently.
			if ( m_cachedEnabledManagerIds == null ) {
				m_cachedEnabledManagerIds = new List<string>();
				string networks = DEFAULT_NETWORKS;
				Logger.Info("Activated Ad Networks: " + networks);

				List<string> nt = new List<string>(networks.Split(','));
				
				foreach ( string networkID in nt ) {
					if ( CanEnableNetwork(networkID) )
						m_cachedEnabledManagerIds.Add(networkID);
				}
			}
			return m_cachedEnabledManagerIds;
		}
	}

	/// <summary>
	/// Only the exact, case-sensitive IDs "fyber" and "pollfish" can be enabled.
	/// </summary>
	private bool CanEnableNetwork(string _networkID)
	{
		if(_networkID.Equals("fyber"))
			return true;

		if(_networkID.Equals("pollfish")) 
			return true;
		
		return false;

	}
	
	/// <summary>
	/// What are the ad networks create and manage the ads to this app.
	/// </summary>
	/// <returns></returns>
	public virtual IEnumerable<AbstractAdNetworkMgr> AllManagers
	{
		get
		{
			IList<string> allEnabledManagers = EnabledManagerIDs;
			Logger.Debug("EnabledManagerIDs=" + string.Join(",", allEnabledManagers.ToArray()));
			List<AbstractAdNetworkMgr> networkManagers = new List<AbstractAdNetworkMgr>();

			// Each manager is added only when its ID is enabled and its registration returns a
			// manager.
			if ( allEnabledManagers.Contains("fyber") ) {
				AbstractAdNetworkMgr fyberMgr = RegisterFyber();
				if ( fyberMgr != null )
					networkManagers.Add(fyberMgr);
			}
			
			if ( allEnabledManagers.Contains("pollfish") ) {
				AbstractAdNetworkMgr pollFishMgr = RegisterPollfish();
				if ( pollFishMgr != null )
					networkManagers.Add(pollFishMgr);
			}
			
			return networkManagers;
		
		}
	}
	
	/// <summary>
	/// What are the placements in this app.
	/// </summary>
	/// <returns></returns>
	public virtual IEnumerable<AdPlacement> AllPlacements
	{
		get
		{
			List<AdPlacement> placements = new List<AdPlacement>();
			// The provider is given the serialized config from GetSerializedConfig, which returns
			// an empty string.
			StandardAdConfigProvider prov = new StandardAdConfigProvider(GetSerializedConfig());
		
			StandardAdPlacement extraLife = new StandardAdPlacement("ExtraLifeReward", AdType.AdTypeRewardedVideo);
			// The network IDs passed in are the candidates; only networks that the provider
			// returns and that are enabled get a config.
			AddNetworkConfigs(extraLife, prov.GetSupportedNetworks(extraLife, new string[] { "fyber", "pollfish" }));

            extraLife.MinSession = 0;
			extraLife.MaxRetries = 0;
			extraLife.DisplayOdds = 1f;
			placements.Add(extraLife);

            StandardAdPlacement blockSwap = new StandardAdPlacement("BlockSwapReward", AdType.AdTypeRewardedVideo);
            AddNetworkConfigs(blockSwap, prov.GetSupportedNetworks(blockSwap, new string[] { "fyber" }));

            blockSwap.MinSession = 0;
            blockSwap.MaxRetries = 0;
            blockSwap.DisplayOdds = 1f;
            placements.Add(blockSwap);


			StandardAdPlacement resultsInterstitial = new StandardAdPlacement("ResultsInterstitial", AdType.AdTypeInterstitial);
			AddNetworkConfigs(resultsInterstitial, prov.GetSupportedNetworks(resultsInterstitial, new string[] { "fyber" }));

			resultsInterstitial.MinSession = 0;
			resultsInterstitial.MaxRetries = 0;
			resultsInterstitial.DisplayOdds = 1f;
			placements.Add(resultsInterstitial);
			
			
			StandardAdPlacement inGameBanner = new StandardAdPlacement("InGameBanner", AdType.AdTypeBanner);
			var supportedNets = prov.GetSupportedNetworks(inGameBanner, new string[] { "fyber" });
			// The added configs are kept so that the banner position parameter can be set on each
			// of them afterwards.
			IList<NetworkConfigForPlacement> addedConfigs = AddNetworkConfigs(inGameBanner, supportedNets);
			inGameBanner.MinSession = 0;
			inGameBanner.MaxRetries = 0;
			inGameBanner.DisplayOdds = 1f;
			placements.Add(inGameBanner);
			foreach ( var item in addedConfigs ) {
				// The position is added only to configs that were actually attached; if no network
				// was enabled, the banner has none.
				item.AddParam("banner_placement", "top");
			}

			
			
			return placements;
		}
	}
	
	/// <summary>
	/// Returns only the configs that were attached, leaving out networks that are not enabled.
	/// </summary>
	private IList<NetworkConfigForPlacement> AddNetworkConfigs(AdPlacement _placement, IList<NetworkOdds> _networks)
	{
		List<NetworkConfigForPlacement> addedConfigs = new List<NetworkConfigForPlacement>();
		foreach ( NetworkOdds item in _networks ) {
			NetworkConfigForPlacement config = AddNetworkConfig(_placement, item.NetworkID, item.Odds);
			if ( config != null )
				addedConfigs.Add(config);
		}
		return addedConfigs;
	}

	private NetworkConfigForPlacement AddNetworkConfig(AdPlacement _placement, string _networkID, float _odds = 1f)
	{
		// A network that is not enabled gets no config, and null is returned for it.
		if ( EnabledManagerIDs.Contains(_networkID) ) {
			NetworkConfigForPlacement toReturn = new NetworkConfigForPlacement(_placement, _networkID, _odds);
            // adding configs to placements
			_placement.AddNetworkConfig(toReturn);
			return toReturn;
		}
		return null;
	}
	
	private string GetSerializedConfig()
	{
		return string.Empty;
	}

	#region Helpers
	/// <summary>
	/// Returns a fixed chance of 0.5.
	/// </summary>
	public static double GetOddsForNonRewardedInterstitials()
	{
		double odds = 0.5;
		return odds;
	}
	#endregion
	
	
	
	#region Network registration
	private AbstractAdNetworkMgr RegisterFyber()
	{
		FyberMgr fyber = new FyberMgr(AppConfig.FYBER_APP_ID,
			AppConfig.FYBER_SEC_TOKEN,
			Luminus.Instance.UserTokenOrLastUsed);
		
		return fyber;
	}


	private AbstractAdNetworkMgr RegisterPollfish()
	{
		// The test marker is turned off here and passed in as the second config argument.
		bool attachTestMarker = false;
		PollfishMgr pollfish = new PollfishMgr(
			new PollfishMgr.Config(AppConfig.POLLFISH_KEY,
			attachTestMarker, 
			true, 
			Position.MIDDLE_LEFT, 
			PollfishMgr.NonEligibleUserPolicy.ConsiderFirstSurveyComplete,
			10),
			SW.Storage);

		return pollfish;
	}


	
	#endregion
}
