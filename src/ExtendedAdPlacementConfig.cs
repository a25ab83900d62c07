/*
 * Holds one placement's parsed config: the AdPlacementConfig values, the list of keys that were
 * actually set, and an optional network list. ToString joins the keys and networks for logging,
 * and prints an empty string when Networks is null.
 */
using System.Collections.Generic;
using ValleRia.Ads;
using ValleRia.Utils.String;

public class ExtendedAdPlacementConfig {
	public readonly IList<string> ModifiedParams;
	public readonly IList<NetworkOdds> Networks;
	public readonly AdPlacementConfig Config;

	public ExtendedAdPlacementConfig (IList<string> _modifiedParams, AdPlacementConfig _config, IList<NetworkOdds> _networks) {
		ModifiedParams = _modifiedParams;
		Networks = _networks;
		Config = _config;
	}

	public override string ToString () {
		return string.Format ("[ExtendedAdPlacementConfig ModifiedParams: {0}, Config: {1}, Networks: {2}]", StringUtils.Join(ModifiedParams, ", "), Config, Networks == null ? string.Empty : StringUtils.Join((System.Collections.IEnumerable)Networks, ", "));
	}
}
