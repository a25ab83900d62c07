/*
 * Parses the serialized ad config string into one ExtendedAdPlacementConfig per placement ID. The
 * top level alternates placement IDs and config strings separated by '#'. Each config string holds
 * '|'-separated key:value pairs, and the value for the networks key is a comma list of ID or
 * ID$odds entries. Errors are logged rather than thrown: a bad pair drops only that key, and a
 * failing placement drops only that placement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ValleRia.Ads;
using ValleRia.Logging;
using ValleRia.Utils.String;

public static class StandardAdConfigParser {

	/// <summary>
	/// Example: "Banner#display_odds:0.5|networks:a$2,b" yields Banner with displayOdds 0.5,
	/// modified keys display_odds and networks, and networks a at 2.0 and b at 1.0.
	/// </summary>
	public static IDictionary<string, ExtendedAdPlacementConfig> ParseFullConfig (string _serialized) {
		var configs = new Dictionary<string, ExtendedAdPlacementConfig> ();
		var placementConfigPairs = StringUtils.Split(_serialized, "#", StringSplitOptions.RemoveEmptyEntries).ToList();
		// An odd count is only logged; the loop condition i + 1 < Count then skips the trailing
		// unpaired ID.
		if(placementConfigPairs.Count % 2 == 1) {
			Logger.Error("Invalid format for ad config serialized string. Non-complete pairs of adPlacement/config. Str: " + _serialized);
		}
		
		for(var i = 0; i + 1 < placementConfigPairs.Count; i+=2) {
			var placementID = placementConfigPairs[i];
			var configStr = placementConfigPairs[i + 1];

			try {
				var config = ParsePlacementConfig(placementID, configStr);
				// A repeated placement ID overwrites the earlier entry.
				configs[placementID] = config;
			} catch (Exception ex) {
				Logger.Error("Error while trying to parse config params: " + configStr + " for ad placement: "
				                + placementID + "Error: " + ex.Message);
			}

		}

		return configs;
	}

	public static ExtendedAdPlacementConfig ParsePlacementConfig (string _placementID, string _serialized) {
		// Only keys that get through parsing are recorded in modifiedParams, which
		// StandardAdConfigProvider uses to decide which fields to copy.
		AdPlacementConfig config = new AdPlacementConfig(true);
		var keyValuesPairs = StringUtils.Split(_serialized, "|", ":", StringSplitOptions.RemoveEmptyEntries).ToList().ConvertAll(subArray => subArray.ToList());
		var modifiedParams = new List<string>();
		IList<NetworkOdds> networks = null;
		foreach(var tokens in keyValuesPairs) {
			var key = tokens[0];
			string value = null;
			try {
				// A pair with no value throws on tokens[1] and is logged and skipped; tokens past
				// the second are ignored.
				value = tokens[1];
				if(key == "networks") {
					networks = ParseNetworkList(value);
				} else {
					ApplyValue(config, key, value);
				}
				// Unknown keys also land here, because ApplyValue only logs them instead of
				// throwing, so they appear in ModifiedParams.
				modifiedParams.Add(key);
			} catch(Exception ex) {
				Logger.Error("Handled Error while trying to apply config param'" + key + "' --> " + value 
				                + " for ad placement: " + _placementID + ". Param value will not be applied. Error: " + ex.Message);
			}
		}
		return new ExtendedAdPlacementConfig(modifiedParams, config, networks);
	}

	private static List<NetworkOdds> ParseNetworkList(string _serialized) {
		var lst = new List<NetworkOdds>();
		var networkTokens = StringUtils.Split(_serialized, ",", StringSplitOptions.RemoveEmptyEntries).ToList();
		foreach(var tokenStr in networkTokens) {
			var odds = 1.0f;
			string id;
			var networkInfoTokns = StringUtils.Split(tokenStr, "$", StringSplitOptions.RemoveEmptyEntries).ToList();
			id = networkInfoTokns[0];
			// An entry with more than one '$' keeps the default odds of 1.0, because odds are read
			// only when there are exactly two tokens.
			if(networkInfoTokns.Count == 2) {
				// Has odds defined.
				odds = Convert.ToSingle(networkInfoTokns[1], CultureInfo.InvariantCulture);
			}
			lst.Add(new NetworkOdds(id, odds));
		}
		return lst;
	}

	private static void ApplyValue(AdPlacementConfig _config, string _param, string _valueStr) {
		switch(_param) {
		case "networks": {
			break;
		}
		case "display_odds": {
			_config.displayOdds = Convert.ToSingle(_valueStr, CultureInfo.InvariantCulture);
			break;
		}
		case "initial_skips": {
			// Integer keys parse with the current culture, while the float and double keys use the
			// invariant culture, so "0.5" reads the same everywhere.
			_config.initialSkips = Convert.ToInt32(_valueStr);
			break;
		}
		case "max_per_session": {
			// Convert.ToInt16 throws for values outside -32768..32767, and the caller then skips
			// this key.
			_config.maxPerSession = Convert.ToInt16(_valueStr);
			break;
		}
		case "max_retries": {
			_config.maxRetries = Convert.ToInt32(_valueStr);
			break;
		}
		case "initial_delay_min": {
			// initial_delay_min and initial_delay_sec both set initialDelay; if both appear, the
			// later one in the string wins.
			_config.initialDelay = TimeSpan.FromMinutes(Convert.ToDouble(_valueStr, CultureInfo.InvariantCulture));
			break;
		}
		case "initial_delay_sec": {
			_config.initialDelay = TimeSpan.FromSeconds(Convert.ToDouble(_valueStr, CultureInfo.InvariantCulture));
			break;
		}
		case "min_delay_min": {
			_config.minDelay = TimeSpan.FromMinutes(Convert.ToDouble(_valueStr, CultureInfo.InvariantCulture));
			break;
		}
		case "min_delay_sec": {
			_config.minDelay = TimeSpan.FromSeconds(Convert.ToDouble(_valueStr, CultureInfo.InvariantCulture));
			break;
		}
		case "min_session": {
			_config.minSession = Convert.ToInt32(_valueStr);
			break;
		}
		case "skips_between_display": {
			_config.skipsBetweenDisplay = Convert.ToInt32(_valueStr);
			break;
		}
		default: {
			Logger.Error("Cannot apply value, unknown key: " + _param);
			break;
		}
		}
	}
}
