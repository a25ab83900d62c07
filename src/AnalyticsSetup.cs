/*
 * Registers the analytics backends with SW.Analytics. A console logger is added first on every
 * run. Flurry and Unity Analytics follow only if their names appear in the comma-separated list
 * from GetEnabledServices. Both take their user ID from U13BrimenexHelper, so that helper must be
 * usable before SetupServices is called.
 */
using ValleRia.Analytics.Content;
using ValleRia.Core;
using ValleRia.Logging;
using System;
using System.Collections.Generic;

/// <summary>
/// Initializes all analytics providers.
/// </summary>
public static class AnalyticsSetup
{
	public static void SetupServices()
	{
		IList<string> enabledServices = GetEnabledServices();

		// log to console and Android log
		SW.Analytics.Add(new AnalyticsConsoleLogger(SW.Logger, LogLevel.Debug));
		
		if (enabledServices.Contains("flurry"))
		{
			InitFlurry();
		}
		if (enabledServices.Contains("unity_analytics"))
		{
			InitUnityAnalytics();
		}
	}

	private static void InitFlurry()
	{
		// Flurry is registered only on iOS and Android; other platforms skip it silently.
		if (SW.PlatformIsIOS || SW.PlatformIsAndroid)
		{
			// FLURRY
			FlurryAnalyticsMgr mgr = new FlurryAnalyticsMgr(AppConfig.FLURRY_KEY, UnityEngine.Debug.isDebugBuild, false);
			mgr.AppVersion = SW.AppHelper.Version;
			mgr.UserID = U13BrimenexHelper.Instance.UserTokenOrLastUsed;
			
			SW.Analytics.Add(mgr);
		}
	}
	
	/// <summary>
	/// Unlike Flurry, this is added on every platform.
	/// </summary>
	private static void InitUnityAnalytics()
	{
		// UNITY ANALYTICS
		UnityAnalytics mgr = new UnityAnalytics();
		mgr.AppVersion = SW.AppHelper.Version;
		mgr.UserID = U13BrimenexHelper.Instance.UserTokenOrLastUsed;
		
		SW.Analytics.Add(mgr);
	}

	private static IList<string> GetEnabledServices()
	{
		string s = "flurry,unity_analytics";
		// Splitting the fixed string yields exactly two names, so both services are currently
		// enabled.
		return new List<string>(s.Split(','));
	}
}
