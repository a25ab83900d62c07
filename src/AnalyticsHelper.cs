/*
 * Builds the string-keyed parameter dictionaries and event-name strings that accompany analytics
 * events. Most builders start from a fresh dictionary or from GetStandardRetentionParams and then
 * add keys. The item builders chain: GetUnlockItemError extends GetUnlockItem, and both purchase
 * builders extend GetItemUnlocked. Values come live from game singletons through the calculated
 * properties at the bottom, so each call reflects the current coins, scene, panel and play totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValleRia.Application;
using ValleRia.Core;
using ValleRia.RateApp;
using ValleRia.Unity.Utils.System;

public static class AnalyticsHelper
{
	/// <summary>
	/// Same result as GetParamPair, but the value is typed as a string.
	/// </summary>
	public static Dictionary<string, object> GetSimpleDic(string _paramName, string _paramValue)
	{
		return new Dictionary<string, object>
		{
			{ _paramName, _paramValue }
		};
	}
	
	/// <summary>
	/// The rated-versions entry is a count, not the list itself. duration_minutes is truncated by
	/// the int cast, so 89.9 minutes becomes 89.
	/// </summary>
	public static Dictionary<string, object> GetRateAppParams(ICommonValueProvider _provider)
	{
		return new Dictionary<string, object>
		{
			{ "total_prompts", _provider.GetTotalPrompts() },
			{ "significance_points", _provider.GetTotalSignificanceOfCustomEvents() },
			{ "total_versions_rated", _provider.GetRatedVersions().Count },
			{ "total_sessions", SW.AppHelper.SessionID },
			{ "duration_minutes", (int)SW.AppHelper.GetAppDurationCumulative().TotalMinutes },
			{ "total_games", TotalGamesPlayed },
		};
	}
	
	public static Dictionary<string, object> GetAdParams(string _placement, string _network, string _reward)
	{
		Dictionary<string, object> result = new Dictionary<string, object>
		{
			{ "placement", _placement },
			{ "network", _network },
			{ "current_scene", CurrentSceneName },
			{ "current_location", CurrentLocationName },
		};
		
		// Only null leaves out the reward key; an empty string is still added. The two-argument
		// overload below always leaves it out.
		if (_reward != null)
		{
			result["reward"] = _reward;
		}
		
		return result;
	}
	
	public static Dictionary<string, object> GetAdParams(string _placement, string _network)
	{
		return GetAdParams(_placement, _network, null);
	}
	
	/// <summary>
	/// Keys in _other overwrite these four on a clash. For example, passing total_games replaces
	/// the computed game count.
	/// </summary>
	public static Dictionary<string, object> GetStandardRetentionParams(IDictionary<string, object> _other = null)
	{
		Dictionary<string, object> common = new Dictionary<string, object>
		{
			{ "duration_sec", U13Metrics.Instance.GetTotalDuration() },
			{ "session", SW.AppHelper.SessionID },
			{ "day_span", DaysSinceLaunch }, //render as int
			{ "total_games", TotalGamesPlayed },
		};
		
		MergeDictionaries(common, _other);
		
		return common;
	}
	
	public static IDictionary<string, object> MergeDictionaries(IDictionary<string, object> _dic1, IDictionary<string, object> _dic2)
	{
		// A null _dic2 leaves _dic1 untouched. _dic1 is changed in place and also returned, which
		// is why GetStandardRetentionParams can ignore the return value.
		if (_dic2 != null)
		{
			foreach (KeyValuePair<string, object> pair in _dic2)
			{
				_dic1[pair.Key] = pair.Value;
			}
		}
		
		return _dic1;
	}
	
	public static Dictionary<string, object> GetParamPair(string _paramID, object _paramValue)
	{
		return new Dictionary<string, object>
		{
			{ _paramID, _paramValue }
		};
	}
	
	public static Dictionary<string, object> GetLanguageParams()
	{
		return new Dictionary<string, object>
		{
			{ "device_language", LangUtils.GetLanguageCode() },
			{ "language", ValleRia.Localization.Localizer.CurrentLang }
		};
	}
	
	/// <summary>
	/// section is added only when _sectionID is non-null, so callers without a section get just the
	/// four stat counters.
	/// </summary>
	public static IDictionary<string, object> GetTutorialParams(IReadOnlyGameStats _stats, string _sectionID = null)
	{
		Dictionary<string, object> result = new Dictionary<string, object>
		{
			{ "lines_removed", _stats.LinesRemoved },
			{ "blocks_placed", _stats.BlocksPlaced },
			{ "tiles_removed", _stats.TilesRemoved },
			{ "max_line_removed_at_once", _stats.MaxLinesRemovedAtOnce },
		};
		
		if (_sectionID != null)
		{
			result["section"] = _sectionID;
		}
		
		return result;
	}

	public static Dictionary<string, object> GetUnlockItem(string _itemID)
	{
		// Add throws ArgumentException if the key already exists. This only works because the
		// argument-less retention set contains none of these keys.
		Dictionary<string, object> result = GetStandardRetentionParams();
		result.Add("item", _itemID);
		result.Add("current_scene", CurrentSceneName);
		result.Add("current_location", CurrentLocationName);
		result.Add("coins", CurrentCoins);
		return result;
	}
	
	public static Dictionary<string, object> GetItemUnlocked(string _itemID)
	{
		Dictionary<string, object> result = GetStandardRetentionParams();
		result.Add("item", _itemID);
		result.Add("current_scene", CurrentSceneName);
		result.Add("current_location", CurrentLocationName);
		// Same key set as GetUnlockItem, except the coin count is stored under coins_after instead
		// of coins.
		result.Add("coins_after", CurrentCoins);
		return result;
	}
	
	public static Dictionary<string, object> GetUnlockItemError(string _itemID, string _status, string _reason)
	{
		Dictionary<string, object> result = GetUnlockItem(_itemID);
		// The indexer is used here, so these two keys overwrite any existing value instead of
		// throwing.
		result["response_status"] = _status;
		result["failure_reason"] = _reason;
		return result;
	}
	
	public static Dictionary<string, object> GetPurchaseItem(string _itemID)
	{
		// Removing coins_after leaves no coin entry at all. GetPurchaseItem and GetItemPurchased
		// therefore produce identical key sets.
		Dictionary<string, object> dic = GetItemUnlocked(_itemID);
		dic.Remove("coins_after");
		return dic;
	}
	
	public static Dictionary<string, object> GetItemPurchased(string _itemID)
	{
		Dictionary<string, object> dic = GetItemUnlocked(_itemID);
		dic.Remove("coins_after");
		return dic;
	}
	
	public static Dictionary<string, object> GetTokenRewardParams(string _rewardID, int _shownAds = -1, int _totalAds = -1)
	{
		Dictionary<string, object> result = new Dictionary<string, object>
		{
			{ "reward", _rewardID },
			{ "coins", CurrentCoins },
			{ "current_scene", CurrentSceneName },
			{ "current_location", CurrentLocationName }
		};
		
		// -1 is the "not given" marker for both counters. A value of 0 is still reported.
		if (_shownAds > -1)
		{
			result.Add("ads_shown", _shownAds);
		}
		if (_totalAds > -1)
		{
			result.Add("ads_total", _totalAds);
		}
		
		// The reward dictionary is merged over a freshly built retention set, so its keys win on
		// any clash.
		return GetStandardRetentionParams(result);
	}
	
	/// <summary>
	/// Rounds the score up to a bucket boundary. For example, 350 / 200 = 1.75, ceil gives 2,
	/// result "400". For 12345 the step is 1000, so 12.345 becomes 13, giving "13000". Exactly
	/// 10000 still uses 200, because the comparisons are strict.
	/// </summary>
	public static string GetScoreRangeString(int score)
	{
		float splitAt = 200;
		
		if (score > 100000)
		{
			splitAt = 10000;
		}
		else if (score > 10000)
		{
			splitAt = 1000;
		}
		
		// Float division. Ints above 16,777,216 cannot be represented exactly as float, so very
		// large scores may land slightly off a boundary.
		float splitScore = score / splitAt;
		
		return (Mathf.Ceil(splitScore) * splitAt).ToString("F0");
	}

	#region calculated
	
	public static string CurrentLocationName
	{
		get
		{
			// Only a null panel name falls back to the scene name; an empty string is returned as
			// is.
			return PanelMgr.Instance.LatestPanelName ?? CurrentSceneName;
		}
	}
	public static string CurrentSceneName
	{
		get
		{
			return Scenes.Instance.CurrentScene.Name;
		}
	}
	
	public static int AppDurationInSession
	{
		get
		{
			// Reports milliseconds, whereas AppDurationCumulative reports seconds.
			return (int)SW.AppHelper.GetAppDurationInSession().TotalMilliseconds;
		}
	}
	public static int AppDurationCumulative
	{
		get
		{
			return (int)SW.AppHelper.GetAppDurationCumulative().TotalSeconds;
		}
	}

	public static bool IsFacebookConnected
	{
		get
		{
			// Constant false: no connection state is read.
			return false;
		}
	}
	
	public static bool IsBrimenexOnline
	{
		get
		{
			return Brimenex.Core.Luminus.Instance.ConnectionMode == Brimenex.ConnectionMode.AbstractConnectionMode.Mode.Online;
		}
	}
	
	public static int CurrentCoins
	{
		get
		{
			return U13BrimenexHelper.Instance.GetPlayerCoins();
		}
	}
	
	public static int TotalGamesPlayed
	{
		get
		{
			return U13Metrics.Instance.GetGamesPlayed();
		}
	}
	
	public static int DaysSinceLaunch
	{
		get
		{
			DateTime firstLaunch = SW.AppHelper.FirstLaunchDate;
			// Uses local time and truncates, so 1.9 days since first launch yields 1.
			return (int)(DateTime.Now - firstLaunch).TotalDays;
		}
	}
	
	public static string GetBoolParamValue(bool _val)
	{
		return _val ? "yes" : "no";
	}
	
	public static string GetEventIDForNthUnlockedItem(int _totalUnlocks)
	{
		return string.Format("ItemUnlocked_{0}", _totalUnlocks);
	}
	
	public static string GetEventIDForNthPurchasedItem(int _totalPurchases)
	{
		return string.Format("ItemPurchased_{0}", _totalPurchases);
	}
	
	public static string GetShowPanelEvent(string _panelID)
	{
		// Uses the shortened panel name, whereas GetPanelLocationInScene embeds the full _panelID,
		// e.g. scene "Menu" and panel "Shop" give "Menu:Shop".
		return string.Format("ShowPanel_{0}", PanelName.GetShortName(_panelID));
	}
	
	public static string GetClosePanelEvent(string _panelID)
	{
		return string.Format("HidePanel_{0}", PanelName.GetShortName(_panelID));
	}
	
	public static string GetPanelLocationInScene(string _panelID)
	{
		return String.Format("{0}:{1}", CurrentSceneName, _panelID);
	}
	
	public static string GetClosePanelFullReferrer(string _referrer)
	{
		return String.Format("ClosePanel_{0}", _referrer);
	}
	
	#endregion
}
