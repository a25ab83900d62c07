/*
 * Builds the backend library configuration for this game on top of DefaultConfig. The constructor
 * hands platform, paths, storage, auth order, device info and leaderboard settings to the base
 * class. It then registers the offline game_results and rewarded_ad executors, adds offer context
 * parsers, sets up the connection mode and adds a defaults cache store container.
 * GetStandardConfig gathers these inputs from app-wide services, and ServerUrl picks the backend
 * address. Rule registration and leaderboard setup use Luminus.Instance, so that singleton must be
 * usable before a config is built.
 */
using UnityEngine;

using Brimenex.Core.Config;
using Brimenex.Core;

using Brimenex.State;

using Brimenex.Resources;

using Brimenex.Transactions;
using Brimenex.Offline.Transactions;

using Brimenex.Content.Core.Rules;
using Brimenex.Content.Core.Parser;

using Brimenex.ConnectionMode;


using Brimenex.GameMetrics;


using Brimenex.Migration;

using Brimenex.Events;

using Brimenex.DeviceInfo;
using Brimenex.Authentication;




using Brimenex.Servercomm;
using Brimenex.Servercomm.Json;




using Brimenex.Offers;


using ValleRia.PersistentStorage;
using ValleRia.Application;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.DeviceInfo;

using System.Collections.Generic;
using System;


using Brimenex.Leaderboards;


public class U13BrimenexConfig : DefaultConfig
{
    /// <summary>
    /// Stored so DeviceInfoProvider can expose the provider given to the constructor, held as the
    /// wider IDeviceInfoProvider type.
    /// </summary>
    private IDeviceInfoProvider m_deviceInfoProvider;

    public U13BrimenexConfig(
            string _platform,
            string _game,
            string _writablePath,
            string _serverPath,
            IPersistentStorage _persistentStorage,
            IHistoricalVersionProvider _versionProvider,
            IList<string> _authsByPriority,
            ILuminusDeviceInfoProvider _deviceInfoProvider,
            LeaderboardsConfig _leaderboardsConfig)

        : base (_serverPath, _game, _platform, _writablePath, _persistentStorage, _versionProvider, _authsByPriority, _deviceInfoProvider, U13BrimenexHelper.Instance.InitialConnectionMode, _leaderboardsConfig)
    {
        m_deviceInfoProvider = _deviceInfoProvider;

        // Runs after the base constructor, because SetupContextParsers fetches the context_parser
        // container from this config.
        SetupOfflineRules();
        SetupContextParsers();

        // InitialConnectionMode is read again here after also being passed to the base
        // constructor.
        SetConnectionMode(U13BrimenexHelper.Instance.InitialConnectionMode);

        Add(new ComposableConfigContainer("default_cache_store", new U13DefaultsCacheStore()));
    }

	public IDeviceInfoProvider DeviceInfoProvider
	{
		get
		{
			return m_deviceInfoProvider;
		}
	}

    /// <summary>
    /// The backend address: AppConfig.LUMINUS_SERVER_URL, or the environment variable
    /// LUMINUS_SERVER_URL where it is set.
    /// </summary>
    public static string ServerUrl
    {
        get
        {
            string url = System.Environment.GetEnvironmentVariable("LUMINUS_SERVER_URL");
            // With IsNullOrEmpty, a variable set to an empty string also falls back to AppConfig.
            return string.IsNullOrEmpty(url) ? AppConfig.LUMINUS_SERVER_URL : url;
        }
    }

    public static U13BrimenexConfig GetStandardConfig(string _writablePath)
    {
        // SW.Storage and SW.AppHelper fill the storage and version provider parameters, and device
        // info comes from U13BrimenexHelper.
        return new U13BrimenexConfig(SW.CurrentPlatformName, "YOUR_GAME_ID", _writablePath, ServerUrl, SW.Storage, SW.AppHelper, U13AuthHelper.GetAuthMethodsByPriority(), U13BrimenexHelper.Instance.DeviceInfoProvider, GetLeaderboardsConfig());
    }

    
    private static LeaderboardsConfig GetLeaderboardsConfig()
    {
        // Best scores are read from game metrics, with a leaderboard id turned into a metric name
        // by replacing "_score" with "_best_score". For example, "weekly_score" becomes
        // "weekly_best_score". Replace changes every occurrence, not only a suffix.
        return new LeaderboardsConfig(new MetricsBasedBestScoreProvider(Luminus.Instance.GameMetricsMgr, new SimpleMetricNameTransformer(_leaderboardID => _leaderboardID.Replace("_score", "_best_score"))), new ThresholdBasedRankingRequestOptimizer(1000f, 15000f, 1.2f));
    }

    private void SetupOfflineRules()
    {
        IResourceMgr resourceMgr = Luminus.Instance.ResourceMgr;
        IRuntimeEnvMgr runtimeEnvMgr = Luminus.Instance.RuntimeEnvMgr;

        // One helper instance is shared by both rule executors.
        MetricModifyHelper metricModHelper = new MetricModifyHelper();
        
        // An ArgumentException is logged rather than thrown. If the first registration throws, the
        // second is never attempted.
        try
        {
            Luminus.Instance.RuleManager.RegisterExecutor("game_results", new U13GameResultsRule(resourceMgr,runtimeEnvMgr,metricModHelper));
            Luminus.Instance.RuleManager.RegisterExecutor("rewarded_ad", new U13WatchRewawrdedVideoRule(resourceMgr, runtimeEnvMgr, metricModHelper));
        }
        catch (System.ArgumentException _e)
        {
            SW.Logger.Error("Error during offline rule initialization (maybe rule already defined)", new Dictionary<string, object> { { "exception", _e } });
        }
    }

    private void SetupContextParsers()
    {
        ContextParserMgr parserMgr = GetFromContainer<ContextParserMgr>("context_parser");

        parserMgr.RegisterParser(new ContextParserOffer());
        parserMgr.RegisterParser(new ContextParserLimitedOffer());
    }

    protected void SetConnectionMode(AbstractConnectionMode.Mode _initialMode)
    {
        // Offline mode builds a BaseConnectionMode from the dispatcher in the config parameters.
        // It also adds a NullRecipe for the synchronization_start and
        // synchronization_error_handler names.
        if (_initialMode == AbstractConnectionMode.Mode.Offline)
        {
            Add(new ComposableConfigContainer("connection_mode", (IComposableConfigContainer container, ConfigParameters parameters) =>
            {
                IEventDispatcher dispatcher = parameters.EventDispatcher;

                IConnectionMode mode = new BaseConnectionMode(dispatcher, _initialMode);

                return mode;
            }));

            Add(new NullRecipe(new List<string>{"synchronization_start", "synchronization_error_handler"}));
        }
        else
        {
            IList<IConnectionAvailability> checkers = DefaultConnectionModeCheckers;
            // The list from DefaultConnectionModeCheckers is added to directly, so it must be
            // modifiable.
            checkers.Add(U13Connection.Instance);   // add our custom conn checker
            Add(new ConnectionModeRecipe(_initialMode, checkers));
        }

        SW.Logger.Info("--- Luminus is using '" + _initialMode.ToString() + "' connection mode");
    }
}
