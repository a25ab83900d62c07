/*
 * Allows rewarded videos at any placement and blocks every other ad type once the RemoveAds
 * feature is unlocked through U13BrimenexHelper, logging each decision with the placement and
 * reason.
 */
using ValleRia.Ads;
using ValleRia.Core;

public class StandardGlobalAdFilter : IGlobalAdFilter {

	public StandardGlobalAdFilter () {
	}

	#region IGlobalAdFilter implementation

	public bool AllowAds (AdPlacement _placement) {
		// Rewarded video ALWAYS allowed.
		if(_placement.AdType == AdType.AdTypeRewardedVideo) {
			return LogResult(true, _placement);
		}

		// check RemoveAds feature purchase
		var lumhelper = U13BrimenexHelper.Instance;

		if(lumhelper.IsFeatureUnlocked("RemoveAds") ) {
			return LogResult(false, _placement, "user has purchased RemoveAds");
		}

		return LogResult(true, _placement);
	}

	private bool LogResult(bool _result, AdPlacement _placement, string _msg = null) {
		// Returns its input unchanged, so callers can log and return in one statement.
		SW.Logger.Info(string.Format("<color=green>AllowedToDisplayAd: ({0})</color>: {1}, {2}", _placement, _result ? "Yes" : "No", _msg));
		return _result;
	}

	#endregion
}
