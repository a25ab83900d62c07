using UnityEngine;

using Brimenex.Core.Config;
using Brimenex.Core;

using Brimenex.State;

using Brimenex.Metadata;
using Brimenex.Resources;

using Brimenex.Transactions;
using Brimenex.Offline.Transactions;

using Brimenex.Content.Core.Rules;

using Brimenex.ConnectionMode;

using Brimenex.UserCreationFlow;

using Brimenex.GameMetrics;

using Brimenex.Notifications;

using Brimenex.Migration;
using Brimenex.Offline.Migration;

using Brimenex.Events;
using Brimenex.Offline.Events;

using Brimenex.DeviceInfo;
using Brimenex.Authentication;

using Brimenex.DotNetUtilities;

using Brimenex.Login;

using Brimenex.Backups;

using Brimenex.Servercomm;
using Brimenex.Servercomm.Json;

using Brimenex.Servercomm.Core.Actions;
using Brimenex.Servercomm.Core.Commands;

using Brimenex.PermanentId;

using Brimenex.Servercomm.Api;

using Brimenex.Offers;

using Brimenex.Monetization.Metrics;

using ValleRia.PersistentStorage;
using ValleRia.Application;
using ValleRia.Core;
using ValleRia.DeviceInfo;
using ValleRia.Upgrading;
using ValleRia.Migration;

using System.Collections.Generic;
using System;

using LJson = FyberLitJson.JsonMapper;
using JsonArray = FyberLitJson.JsonData;

using Brimenex.Leaderboards;


public class U13BrimenexConfig : DefaultConfig
{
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

        SetupOfflineRules();
        SetupContextParsers();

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

    public static U13BrimenexConfig GetStandardConfig(string _writablePath)
    {
        return new U13BrimenexConfig(SW.CurrentPlatformName, "YOUR_GAME_ID", _writablePath, "https://game-backend.example/", SW.Storage, SW.AppHelper, U13AuthHelper.GetAuthMethodsByPriority(), U13BrimenexHelper.Instance.DeviceInfoProvider, GetLeaderboardsConfig());
    }

    
    private static LeaderboardsConfig GetLeaderboardsConfig()
    {
        return new LeaderboardsConfig(new MetricsBasedBestScoreProvider(Luminus.Instance.GameMetricsMgr, new SimpleMetricNameTransformer(_leaderboardID => _leaderboardID.Replace("_score", "_best_score"))), new ThresholdBasedRankingRequestOptimizer(1000f, 15000f, 1.2f));
    }

    private void SetupOfflineRules()
    {
        IResourceMgr resourceMgr = Luminus.Instance.ResourceMgr;
        IRuntimeEnvMgr runtimeEnvMgr = Luminus.Instance.RuntimeEnvMgr;

        MetricModifyHelper metricModHelper = new MetricModifyHelper();
        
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
            checkers.Add(U13Connection.Instance);   // add our custom conn checker
            Add(new ConnectionModeRecipe(_initialMode, checkers));
        }

        SW.Logger.Info("--- Luminus is using '" + _initialMode.ToString() + "' connection mode");
    }
}
