/*
 * Parses a serialized config once at construction and applies it by placement ID to
 * StandardAdPlacement objects on request. UpdatePlacement copies onto the placement only the
 * fields whose keys were set in the config. GetSupportedNetworks returns the configured network
 * list, or the caller's fallback when the placement has no config or no networks entry.
 */
using System.Collections.Generic;
using ValleRia.Ads;
using ValleRia.Logging;
using UnityEngine;
using System.Linq;

public class StandardAdConfigProvider {

	private IDictionary<string, ExtendedAdPlacementConfig> m_configsByPlacement;

	public StandardAdConfigProvider (string _serializedConfig) {
		m_configsByPlacement = StandardAdConfigParser.ParseFullConfig(_serializedConfig);
	}

	/// <summary>
	/// The fallback is used when there is no config or no network list; otherwise the list is
	/// returned only if networks is among the modified keys.
	/// </summary>
	public IList<NetworkOdds> GetSupportedNetworks (StandardAdPlacement _placement, params NetworkOdds[] _fallback) {
		var config = GetConfig(_placement.PlacementID);
		if(config == null) {
			return _fallback.ToList();
		}

		if(config.Networks == null) {
			return _fallback;
		}

		foreach(var param in config.ModifiedParams) {
			if(param == "networks") {
				return config.Networks;
			}
		}

		return _fallback.ToList();
	}

	/// <summary>
	/// String fallbacks become NetworkOdds with odds 1.0 before the same lookup.
	/// </summary>
	public IList<NetworkOdds> GetSupportedNetworks (StandardAdPlacement _placement, params string[] _fallback) {
		return GetSupportedNetworks (_placement, _fallback.ToList().ConvertAll(delegate(string item) {
			return new NetworkOdds(item, 1.0f);
		}).ToArray());
	}

	public void UpdatePlacement(StandardAdPlacement _placement) {
		var config = GetConfig(_placement.PlacementID);
		if(config == null) {
			return;
		}

		ValleRia.Logging.Logger.Debug("Updating ad placement info for " + _placement.PlacementID + " with: " + config);

		// A config that set only display_odds changes DisplayOdds and leaves every other placement
		// field as it was.
		foreach(var modified in config.ModifiedParams) {
			ApplyParam(modified, config.Config, _placement);
		}
	}

	private void ApplyParam(string _paramID, AdPlacementConfig _config, StandardAdPlacement _placement) {
		// Keys with no case here, such as networks or unknown keys, are passed over without
		// effect.
		switch(_paramID) {
		case "display_odds": {
			_placement.DisplayOdds = _config.displayOdds;
			break;
		}
		case "initial_skips": {
			_placement.InitialSkips = _config.initialSkips;
			break;
		}
		case "max_per_session": {
			_placement.MaxPerSession = _config.maxPerSession;
			break;
		}
		case "max_retries": {
			_placement.MaxRetries = _config.maxRetries;
			break;
		}
		// Both unit variants map to one field because the parser stores either one in the same
		// TimeSpan.
		case "min_delay_min":
		case "min_delay_sec": {
			_placement.MinDelay = _config.minDelay;
			break;
		}
		case "initial_delay_min":
		case "initial_delay_sec": {
			_placement.InitialDelay = _config.initialDelay;
			break;
		}
		case "min_session": {
			_placement.MinSession = _config.minSession;
			break;
		}
		case "skips_between_display": {
			_placement.SkipsBetweenDisplay = _config.skipsBetweenDisplay;
			break;
		}
		}
	}

	private ExtendedAdPlacementConfig GetConfig(string _placementID) {
		ExtendedAdPlacementConfig config;
		if(! m_configsByPlacement.TryGetValue(_placementID, out config)) {
			return null;
		}

		return config;
	}
}
