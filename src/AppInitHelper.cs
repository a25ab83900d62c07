/*
 * Runs the application start-up in stages, which AppSetup calls in a fixed order: Setup, core
 * framework, core services, backend, analytics, all services, peripherals, then content loading.
 * Each counted stage adds to m_totalProgressSteps when it is registered and to
 * m_completedProgressSteps when it finishes. Every change goes out as an AppSetupProgress event
 * through the shared dispatcher. The backend finishes asynchronously through BrimenexInitHelper, whose
 * ready callback counts its step and then starts game-service sign-in. When the completed count
 * reaches the total, retention reminders are scheduled and a launch from a notification is
 * reported to analytics.
 */
using Brimenex.Core;
using Brimenex.Events;
using ValleRia.Actions;
using ValleRia.Events;
using ValleRia.Sharing;
using ValleRia.Unity.Utils.System;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IEventDispatcher by delegating to a dispatcher created in Setup. It implements
/// IAppInitStateStorage so that BrimenexInitHelper can advance the shared loading state through
/// SetState.
/// </summary>
public class AppInitHelper : IEventDispatcher, IAppInitStateStorage
{
    /// <summary>
    /// Created in Setup, so listeners can only be added after Setup has run; before that every
    /// IEventDispatcher member here meets a null reference.
    /// </summary>
    private MainThreadEventDispatcher m_dispatcher;
    private AppLoadingStateProvider m_stateProvider;
    private BrimenexInitHelper m_brimenexInitHelper;

    /// <summary>
    /// With a game service present the total ends at 5: one for the backend, one for sign-in, and
    /// three for content loading. Each of those steps raises the completed count exactly once.
    /// </summary>
    private int m_completedProgressSteps;
    private int m_totalProgressSteps;

    // -------------------------------------------------------
    // SETUP
    // -------------------------------------------------------
    public AppInitHelper() {
    }

    /// <summary>
    /// Must be the first call, because it creates the dispatcher and the BrimenexInitHelper. A second
    /// call throws NotSupportedException, detected by m_stateProvider already being set.
    /// </summary>
    public void Setup( AppLoadingStateProvider _stateProvider ) {
        if(m_stateProvider != null) {
            throw new NotSupportedException("AppInitHelper.Setup() can only be called once.");
        }

        // Reuses an existing tick agent if one is installed and otherwise installs the Unity one;
        // either way the agent is started here, before any other stage runs.
        if(ValleRia.Tick.GlobalTick.Agent == null) {
            ValleRia.Core.SW.SetTickAgent(new ValleRia.Tick.UnityTickAgent());
        }
        ValleRia.Core.SW.TickAgent.Start();

        m_dispatcher = new MainThreadEventDispatcher();
        m_stateProvider = _stateProvider;

        // Passes this object as the state storage and hands over the sync-forwarding and ready
        // callbacks; the backend chain does not start until InitLuminus.
        m_brimenexInitHelper = new BrimenexInitHelper(this, OnBrimenexSyncEvent, OnLuminusReady);
    }

    /// <summary>
    /// Order matters here: persistent storage is created before app state is loaded, and the log
    /// level reads AppHelper.DeveloperMode only after LoadState has run.
    /// </summary>
    public void InitSWCore() {

        SetState(AppLoadingState.InitializingCore);

        // -------------------------------------------------------
        // SW CORE SETUP
        // -------------------------------------------------------
        ValleRia.Core.SW.Init(AppConfig.APP_ID, AppConfig.APP_NAME, Debug.isDebugBuild);

        // Platform detector setup
        ValleRia.Core.SW.SetPlatformDetector(new ValleRia.Application.MacroPlatformDetector());
        ValleRia.Core.SW.AppHelper.SetVersionProvider(new ValleRia.Application.ConstVersionProvider(Application.version));

        // Set app state change events
        ValleRia.Core.SW.SetAppStateChangeHelper(ValleRia.Application.AppStateChange.UnityAppStateChangeHelper.Instance);
        ValleRia.Core.SW.AppHelper.SetAppStateChangeHelper(ValleRia.Core.SW.AppStateHelper);

        // Storage init
        ValleRia.Core.SW.CreatePersistentStorage(new ValleRia.PersistentStorage.StorageFactory());

        // Load app state data
        ValleRia.Core.SW.AppHelper.LoadState();

        // -------------------------------------------------------
        // LOCALIZATION
        // -------------------------------------------------------
        ValleRia.Localization.LocalizerConfig.ContentPreprocessor = new LangContentPreprocessor();
        ValleRia.Localization.Localizer.SetFallbackFunc(ValleRia.Localization.FallbackFunctions.MissingEntryBrief);

        // -------------------------------------------------------
        // LOGGING
        // -------------------------------------------------------
        ValleRia.Logging.LogLevel sw_logLevel = ValleRia.Core.SW.AppHelper.DeveloperMode ? ValleRia.Logging.LogLevel.Debug : ValleRia.Logging.LogLevel.Warn;
        ValleRia.Logging.AbstractLogger logger = new ValleRia.Logging.SimpleLogger(
            new ValleRia.Logging.ConsoleAppenderFactory().Appender,
            new ValleRia.Logging.UnityColorLineFormatDecorator(
                new ValleRia.Logging.LineFormatter(new ValleRia.Logging.ExceptionContextFormatter())
            )
        ) {};
        logger.SetLevel(sw_logLevel);
        ValleRia.Core.SW.SetDefaultLogger(logger);
        // The same logger becomes both the default and the static Logger used elsewhere, for
        // example by ShowResultsAction.
        ValleRia.Logging.Logger.SetLogger(logger);

        // Log our session id
        ValleRia.Core.SW.Logger.Info("SessionID: " + ValleRia.Core.SW.AppHelper.SessionID);

        // override with a customized log level
        InitLuminusLogger();

        // -------------------------------------------------------
        // UNITY-SPECIFIC INITIATIONS
        // -------------------------------------------------------
        ValleRia.Unity.Actions.UnityActions.Init();
        ValleRia.Unity.Events.UnityEvents.Init();
        ValleRia.Unity.Network.Connectivity.UnityConnectivity.Init();
        
        // -------------------------------------------------------
        // AUDIO SETTINGS REINIT (can't load them earlier than now)
        // -------------------------------------------------------
        SoundMgr.UnmuteMusic();
    }
    
    /// <summary>
    /// Notifications are set up before the check runs, so the check can get
    /// NotificationsRegistrationHelper from the registered services.
    /// </summary>
    public void InitCoreServices() {
        ServicesSetup.SetupCoreUtils();
        ServicesSetup.SetupNotifications();
        ValleRia.Application.ServicesByType.GetService<NotificationsRegistrationHelper>().Check(NotificationsRegistrationHelper.RegistrationPoint.AppStart);
    }

    /// <summary>
    /// Counts the backend as one step before starting it; OnLuminusReady completes that step once
    /// BrimenexInitHelper has finished its whole chain.
    /// </summary>
    public void InitLuminus() {
        m_totalProgressSteps ++;
        m_brimenexInitHelper.InitLuminus();
    }

    public void InitAnalytics() {
        AnalyticsSetup.SetupServices();
        U13Analytics.Instance.AppStarted();
    }
    
    /// <summary>
    /// ServicesSetup.SetupAll must run first so that IPlayerSettings can be resolved below.
    /// </summary>
    public void InitAllServices() {
        // Init all services
        ServicesSetup.SetupAll();

        // -------------------------------------------------------
        // PLAYER SETTINGS SETUP (AFTER SETUP, THIS EXECUTES SETTINGS RELEVANT CHANGES)
        // -------------------------------------------------------
        if(!ValleRia.Application.ServicesByType.GetService<IPlayerSettings>().IsLangSet) {
            // Set device language the first time
            string deviceLang = LangUtils.LanguageCode;
            if(U13AppConsts.SupportedLanguages.Contains(deviceLang)) {
                ValleRia.Application.ServicesByType.GetService<IPlayerSettings>().Language = deviceLang;
            }
        }
        ValleRia.Application.ServicesByType.GetService<IPlayerSettings>().UpdateAll();
    }

    /// <summary>
    /// Must run before LoadResources: InitGameServices may add the sign-in step to the total, and
    /// the totals should be complete before the content steps start reporting.
    /// </summary>
    public void InitSWPeripherals() {
        // -------------------------------------------------------
        // SHARING SETUP
        // -------------------------------------------------------
        ServiceBasedSharerFactory sharerFactory = new ServiceBasedSharerFactory( new Dictionary<string, ISharer>{
            { "email", new MailtoEmailSharer() },
            { "facebook", new ValleRia.Sharing.FacebookSharer() }
        });
        ValleRia.Core.SW.SetSharerFactory(sharerFactory);

        InitGameServices();
        U13RateApp.Instance.Init();

        // -------------------------------------------------------
        // APP STORES
        // -------------------------------------------------------
        ValleRia.Core.SW.SetAppStore(CreateAppStore());
    }

    /// <summary>
    /// Builds a sequence that alternates progress dispatches and load steps.
    /// GetLazyProgressDispatch adds to the total when the sequence is built, so the Vars, Resources
    /// and final dispatches add 3 before Execute, while the informational Dictionary dispatch adds
    /// nothing. Run in list order, each counted dispatch follows the previous load, so it marks
    /// that load as done: Vars marks the dictionary, Resources marks vars, and the last one marks
    /// resources.
    /// </summary>
    public void LoadResources() {
        SetState(AppLoadingState.LoadingContent);

        ValleRia.Unity.Actions.AsyncSequentialAction actionSequence = new ValleRia.Unity.Actions.AsyncSequentialAction(
            GetLazyProgressDispatch("Dictionary", true), () => {
                ValleRia.Unity.Localization.ContentLoader.Loader.Load(
                    Resources.Load<TextAsset>("Content/dictionary").text
                );
            },

            GetLazyProgressDispatch("Vars"), () => {
                new ValleRia.Vars.StandardContentLoader(
                    new ValleRia.Vars.XMLVarsParser(new ValleRia.Vars.StandardFactory())
                ).Load(Resources.Load<TextAsset>("Content/vars").text);
            },

            GetLazyProgressDispatch("Resources"), () => {
                ResourcePreloader.LoadGlobalResources();
            },
            GetLazyProgressDispatch()
        );
        actionSequence.Execute();
    }

    /// <summary>
    /// Called from DispatchNewProgress each time the completed count reaches or passes the total.
    /// </summary>
    void HandlePreloadingCompleted() {
        ValleRia.Application.ServicesByType.GetService<LocalNotificationsManager>().ScheduleRetentionReminders();

        // Analytics on initial notification opened app
        ValleRia.Notifications.NotificationHelper notifHelper = ValleRia.Application.ServicesByType.GetService<ValleRia.Notifications.NotificationHelper>();
        ValleRia.Notifications.NotificationEvent firstEvent = notifHelper.FirstEvent;
        SWLogger.Info("FirstNotification=" + firstEvent);
        // Reports only when a first notification event exists and that event opened the app.
        if(firstEvent != null && firstEvent.DidOpenApp) {
            U13Analytics.Instance.AppLaunchedByNotification(new ValleRia.Notifications.NotificationOpenedAppEvent(firstEvent.ReceivedEvent));
        }
    }

    #region IEventDispatcher

    /// <summary>
    /// Every IEventDispatcher member forwards to m_dispatcher; AppSetup registers here to receive
    /// progress and sync events.
    /// </summary>
    public void AddListener( ValleRia.Events.IEventReceiver _listener, int _priority ) {
        m_dispatcher.AddListener(_listener, _priority);
    }

    public void AddListener( ValleRia.Events.IEventReceiver _listener ) {
        m_dispatcher.AddListener(_listener);
    }

    public void RemoveListener( ValleRia.Events.IEventReceiver _listener ) {
        m_dispatcher.RemoveListener(_listener);
    }

    public bool HasListener( ValleRia.Events.IEventReceiver _listener ) {
        return m_dispatcher.HasListener(_listener);
    }

    public void DispatchEvent( ValleRia.Events.Event _event ) {
        m_dispatcher.DispatchEvent(_event);
    }

    #endregion

    #region COMPONENTS INIT

    /// <summary>
    /// Builds a second console logger whose context formatter also adds online-command context.
    /// Backend library logs are then routed by level: errors go both to analytics under
    /// "LuminusError" and to this logger, and debug goes to the default logger.
    /// </summary>
    private void InitLuminusLogger() {
        ValleRia.Logging.LogLevel sw_logLevel = ValleRia.Core.SW.AppHelper.DeveloperMode ? ValleRia.Logging.LogLevel.Debug : ValleRia.Logging.LogLevel.Warn;
        
        ValleRia.Logging.AbstractLogger logger = new ValleRia.Logging.SimpleLogger(
            new ValleRia.Logging.ConsoleAppenderFactory().Appender,
            new ValleRia.Logging.UnityColorLineFormatDecorator(
                new ValleRia.Logging.LineFormatter(new ValleRia.Logging.CompositeContextFormatter(
                    new ValleRia.Logging.ExceptionContextFormatter(), new Brimenex.Logging.OnlineCommandContextFormatter()
                ))
            )
        ) {};
        logger.SetLevel(sw_logLevel);
        
        // redirect logs 
        Brimenex.Core.Luminus.SetLogger(
            new ValleRia.Logging.LevelDependentLogger(new Dictionary<ValleRia.Logging.LogLevel, ValleRia.Logging.ILogger>{
                { ValleRia.Logging.LogLevel.Error, new ValleRia.Logging.BroadcastLogger(new List <ValleRia.Logging.ILogger>{
                    new ValleRia.Logging.MainThreadLogger(new ValleRia.Logging.AnalyticsLogger("LuminusError", ValleRia.Core.SW.Analytics)),
                    logger
                }) },
                { ValleRia.Logging.LogLevel.Debug, ValleRia.Core.SW.Logger }
            }, ValleRia.Logging.LevelDependentLogger.LogPolicy.StopAtFirstAvailable)
        );
    }
    
    /// <summary>
    /// Registers the platform client together with its leaderboard and achievement managers. The
    /// sign-in step is counted only when a client was actually created, which pairs it with the
    /// counted dispatch in CheckLoginGameNetwork.
    /// </summary>
    private void InitGameServices() {
        // -------------------------------------------------------
        // GAMING NETWORK SETUP
        // -------------------------------------------------------
        Achievements.Instance.Init();

        ValleRia.Unity.Games.Gamification.DefaultPlatformFactory gameServices =
                    new ValleRia.Unity.Games.Gamification.DefaultPlatformFactory();
        ValleRia.Games.Gamification.IGameService gamingService = gameServices.CreateServiceClient();
        ValleRia.Core.SW.GameServices.AddManager(gamingService);
        
        ValleRia.Core.SW.GameServices.Leaderboards.AddManager(gameServices.CreateLeaderboardsMgr());
        ValleRia.Core.SW.GameServices.Achievements.AddManager(gameServices.CreateAchievementsMgr());

        if(gamingService != null) {
            m_totalProgressSteps ++;
        }
    }

    /// <summary>
    /// Called from OnLuminusReady, and every path with a client ends with one counted dispatch.
    /// With no client nothing is sent, since no sign-in step was counted. GameServiceWontAuthenticate
    /// is sent when the player is already signed in or auto-login is off; otherwise either
    /// GameServiceComplete from the auth result or GameServiceTimeout is sent.
    /// </summary>
    void CheckLoginGameNetwork() {
        SWLogger.Debug("CheckLoginGameNetwork, ShouldLoginToGameNetwork: " + ShouldLoginToGameNetwork);
        if(!ShouldLoginToGameNetwork) {
            return;
        }

        SetState(AppLoadingState.GamingNetworkSignIn);
        ValleRia.Games.Gamification.IGameService gamingService = ValleRia.Core.SW.GameServices.GetManagerByID(ValleRia.Unity.Games.Gamification.DefaultPlatformFactory.GetDefaultServiceID());
        SWLogger.Debug("network: " + gamingService + ", id=" + ValleRia.Unity.Games.Gamification.DefaultPlatformFactory.GetDefaultServiceID());
        if(gamingService == null || gamingService.IsAuthenticated() || !U13SocialUtils.ShouldAutoLoginOnGamingNetwork()) {
            SWLogger.Info("Won't authenticate player on " + ValleRia.Unity.Games.Gamification.DefaultPlatformFactory.GetDefaultServiceID());
            if(gamingService != null) {
                DispatchNewProgress("GameServiceWontAuthenticate");
            }
            return;
        }

        DispatchNewProgress("GameService", true);  // we're GOING to authenticate

        // Declared before the timeout so the timeout closure can remove it; the closure reads the
        // variable only when it fires, and by then ListenOnce has assigned it.
        EventReceiver<ValleRia.Games.Gamification.GameServiceAuthResult> authReceiver = null;
        // The timeout is 30 seconds in developer mode and 10 seconds otherwise.
        int timeoutSeconds = Developer.IsDevMode ? 30 : 10;
        // If the timeout fires first, it drops the auth listener, so a late result cannot add a
        // second step.
        ValleRia.Tick.TickReceiver timeout = ValleRia.Utils.Timeout.TimeoutUtils.SetTimeout(TimeSpan.FromSeconds(timeoutSeconds), (float _dt) => {
            SWLogger.Error("Game service did not give a reply within " + timeoutSeconds + " seconds. Timeout reached. Moving on.");
            gamingService.RemoveListener(authReceiver);
            DispatchNewProgress("GameServiceTimeout");
        });

        // one time event only
        authReceiver = ValleRia.Events.DispatchHelper<ValleRia.Games.Gamification.GameServiceAuthResult>.ListenOnce(
            gamingService,
            new ValleRia.Events.EventReceiverCallback<ValleRia.Games.Gamification.GameServiceAuthResult>(
                delegate(ValleRia.Games.Gamification.GameServiceAuthResult _event) {
                    // A result that arrives first cancels the timeout, so only one of the two
                    // counted dispatches ever happens.
                    ValleRia.Utils.Timeout.TimeoutUtils.RemoveTimeout(timeout);
                    U13SocialUtils.RecordGamingNetworkLoginResult(_event);
                    DispatchNewProgress("GameServiceComplete");
                }));

        SWLogger.Info("GameService - Authenticating player on " + gamingService);
        // Both the listener and the timeout are in place before authentication starts, so a result
        // delivered at once is still caught.
        gamingService.AuthenticatePlayer();
    }

    private bool ShouldLoginToGameNetwork {
        get {
            return true;
        }
    }
    #endregion

    /// <summary>
    /// Forwards backend sync events to this helper's listeners, which AppSetup then re-dispatches
    /// to its own listeners.
    /// </summary>
    void OnBrimenexSyncEvent(Sync _event) {
        DispatchEvent(_event); // forward event
    }

    /// <summary>
    /// BrimenexInitHelper calls this once the post-login migrations finish. It caches two ad placements
    /// after the Fyber request delay and requests IAP info. It then counts the backend step before
    /// game-service sign-in starts.
    /// </summary>
    void OnLuminusReady() {
        ServicesSetup.SetupAdPublisher();

        // Fyber pre-cache
        ValleRia.Actions.DelayedActions.Execute(() => {
            ValleRia.Application.ServicesByType.GetService<ValleRia.Ads.IAdPublisher>().CacheAdAtPlacement("InGameBanner");
            ValleRia.Application.ServicesByType.GetService<ValleRia.Ads.IAdPublisher>().CacheAdAtPlacement("ExtraLifeReward");
        }, ValleRia.Unity.Ads.Networks.FyberConsts.DelayBeforeRequests);

        // Prepare (possibly) IAPs
        U13IAPHelper.Instance.RequestIAPInfo();

        // ==== Launch gaming network ====
        DispatchNewProgress("LuminusReady");
        CheckLoginGameNetwork();
    }

    /// <summary>
    /// This is also the IAppInitStateStorage entry point through which BrimenexInitHelper reports its
    /// stages.
    /// </summary>
    public void SetState( AppLoadingState _state ) {
        m_stateProvider.State = _state;
    }

    // progress-tracking
    private Action GetLazyProgressDispatch( string _context=null, bool _informational=false ) {
        // Informational updates neither add to the total nor complete a step. Counted ones add to
        // the total here, when the step is registered, not when it runs.
        if(!_informational) {
            m_totalProgressSteps ++;
        }

        // The returned action only dispatches; the content sequence runs it later, in its place in
        // the list.
        return () => {
            DispatchNewProgress(_context, _informational);
        };
    }
    
    /// <summary>
    /// Every call sends an event, including informational ones, which carry unchanged counts and a
    /// new context. With a game service present, the three content steps plus LuminusReady and
    /// GameServiceComplete bring the count to 5/5, and HandlePreloadingCompleted then runs.
    /// </summary>
    private void DispatchNewProgress( string _context=null, bool _informational=false ) {
        if(!_informational) {
            m_completedProgressSteps ++;
        }
        DispatchEvent(new AppSetupProgress(m_completedProgressSteps, m_totalProgressSteps, _context));

        if(m_completedProgressSteps >= m_totalProgressSteps) {
            HandlePreloadingCompleted();
        }
    }

    /// <summary>
    /// Records of successful and delivered purchases go to separate folders under
    /// persistentDataPath. Each path is resolved through a token-based provider that uses the most
    /// recent backend token.
    /// </summary>
    private ValleRia.AppStores.IAppStore CreateAppStore() {
        return new ValleRia.AppStores.UnityIAPStore(
            new TinyJSONIAPReceiptManipulator(),
            ValleRia.AppStores.StandardPurchaseHistoryStorageFactory.CreateStorage(
                new TokenBasedPathProvider(
                    ValleRia.IO.PathUtils.Combine(new string[]{Application.persistentDataPath, "purchases", "successful"}),
                    new LuminusMostRecentTokenProvider()),
                new TokenBasedPathProvider(
                    ValleRia.IO.PathUtils.Combine(new string[]{Application.persistentDataPath, "purchases", "delivered"}),
                    new LuminusMostRecentTokenProvider())),
            new Brimenex.Content.Core.ResourceBasedProductOwnershipProvider()
        );
    }

}
