/*
 * The Luminus singleton is the game-facing front of the backend client. The constructor creates
 * the resource, user state, runtime environment, metrics and rule managers along with two
 * dispatchers. Setup must then receive a config before any command runs. It takes token storage,
 * the runner, the command processor and the relay decision maker from the config, and it registers
 * the managers, the synchronizer, the error handler, the cache updater and this object as
 * listeners on the internal dispatcher. notify handles every internal event: it turns command
 * events into runner calls, tracks the connection mode and whether online resources have arrived,
 * and forwards chosen events to the external dispatcher, where game code attaches through
 * AddListener.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using ValleRia.Core;
using ValleRia.Logging;
using Brimenex.Commands;
using Brimenex.Resources;
using Brimenex.Events;
using Brimenex.Offline;
using Brimenex.State;
using Brimenex.GameMetrics;
using Brimenex.Transactions;
using Brimenex.Leaderboards;
using Brimenex.Authentication;
using Brimenex.ConnectionMode;
using ValleRia.Events;

namespace Brimenex.Core
{
    public class Luminus : IEventDispatcher, IEventReceiver, IIdentificationInfoProvider, IConnectionModeProvider, IUserTokenProvider
    {
        public const string Version = "1.0.0";

        public const string DefaultLoggerID = "luminus_logger";

        /// <summary>
        /// Gives each instance a distinct label for logs and ToString, so a new singleton created
        /// after Reset can be told apart from the old one.
        /// </summary>
        private ValleRia.Utils.InstanceCounter m_instanceCnt;

        private IConfig m_config;

        /// <summary>
        /// Managers, the runner, the synchronizer and this object all listen on the internal
        /// dispatcher. Only game listeners use the external one, and they see internal events only
        /// when notify forwards them.
        /// </summary>
        private IEventDispatcher m_internalDispatcher;
        private IEventDispatcher m_externalDispatcher;

        private ResourceMgr m_resourceMgr;
        private UserStateMgr m_userStateMgr;
        private RuntimeEnvMgr m_runtimeEnvMgr;
        private GameMetricsMgr m_gameMetricsMgr;
        private LeaderboardsMgr m_leaderboardsMgr;
        private ICommandProcessorRunner m_runner;

        private RuleExecutionMgr m_ruleManager;

        private IRelayDecisionMaker m_relayDecisionMaker;
      	
        private Brimenex.Authentication.AuthFlowCoordinator m_authCoordinator;

        private LuminusCoreTokenStorage m_currentTokenStorage;

        private IUserTokenProvider m_mostRecentTokenProvider;

        private AbstractConnectionMode.Mode m_connectionMode;

        private IMemoizedEventBasedFilter m_standardContentEventFilter;
        /// <summary>
        /// This flag starts false and becomes true only after a ResourcesChange event whose Online
        /// flag is set. Nothing sets it back to false on the same instance.
        /// </summary>
        private bool m_onlineResourcesReceived;

        /// <summary>
        /// Created lazily by Instance and set to null by Reset.
        /// </summary>
        private static Luminus instance;
        private Luminus()
        {
            m_instanceCnt = new ValleRia.Utils.InstanceCounter(typeof(Luminus));
            Logger.Info("Created new Luminus instance: " + m_instanceCnt);

            m_resourceMgr = new ResourceMgr();
            m_userStateMgr = new UserStateMgr();
            m_runtimeEnvMgr = new RuntimeEnvMgr();
            m_gameMetricsMgr = new GameMetricsMgr();
            m_ruleManager = new RuleExecutionMgr();

            // The filter is built from predicates for ResourcesChange, UserStateChange and
            // GameMetricsUpdate events. notify asks it after every event whether the set of
            // standard content is complete, and RequestStandardUserContent resets it.
            m_standardContentEventFilter = new AutoResetEventFilterAllMemoized(new EventFilterAllMemoized(
                EventReceiverUtils.CreatePredicate<ResourcesChange>(),
                EventReceiverUtils.CreatePredicate<UserStateChange>(),
                EventReceiverUtils.CreatePredicate<GameMetricsUpdate>()
            ));
            m_onlineResourcesReceived = false;
            m_internalDispatcher = new MainThreadEventDispatcher();
            m_externalDispatcher = new EventDispatcher();
        }

        #region public Properties

        /// <summary>
        /// Creates the instance on first access, and again on the first access after Reset has
        /// cleared it. The new instance has no config until Setup is called.
        /// </summary>
        public static Luminus Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new Luminus();
                }
                return instance;
            }
        }

        #endregion

        #region static methods
        /// <summary>
        /// This method must run before ExecuteCommand, the login methods or any property that reads
        /// the config. Those members dereference m_config, m_runner or the token providers that are
        /// assigned here.
        /// </summary>
        public void Setup(IConfig _config)
        {
            m_config = _config;

            m_connectionMode = _config.InitialConnectionMode;
            // Both token sources receive the internal dispatcher, which lets them react to
            // internal events such as token updates.
            m_currentTokenStorage = m_config.GetCurrentUserTokenStorage(m_internalDispatcher);
            m_mostRecentTokenProvider = m_config.GetMostRecentUserTokenProvider(m_internalDispatcher);

            // The runner is created first, because it must exist before it can receive its
            // processor. The synchronizer, the auth coordinator and the leaderboards manager built
            // below are all handed this same runner.
            m_runner = m_config.GetProcessorRunner(m_internalDispatcher);
            m_runner.SetCommandProcessor(m_config.GetProcessor(m_internalDispatcher));

            m_relayDecisionMaker = m_config.RelayDecisionMaker;

            m_internalDispatcher.AddListener(m_userStateMgr);
            m_internalDispatcher.AddListener(m_resourceMgr);
            m_internalDispatcher.AddListener(m_gameMetricsMgr);
            m_internalDispatcher.AddListener(m_runtimeEnvMgr);
            // This object registers with int.MinValue priority and the synchronizer with priority
            // 1. Every other listener uses the default priority.
            m_internalDispatcher.AddListener(this, int.MinValue);
            m_internalDispatcher.AddListener(m_config.GetSynchronizer(m_internalDispatcher, m_runner), 1);
            m_internalDispatcher.AddListener(m_config.GetErrorHandler(m_internalDispatcher));
            m_internalDispatcher.AddListener(m_config.GetCacheUpdater(m_internalDispatcher));         

            // The coordinator is built only after the runner exists, because it is handed the
            // runner along with this object and the internal dispatcher.
            m_authCoordinator = new AuthFlowCoordinator(this, m_internalDispatcher, m_config.AuthenticationStorage, m_config.SelectedAuthMethodProvider, m_runner);

            m_leaderboardsMgr = m_config.GetLeaderboardsMgr(m_internalDispatcher, m_runner);
        }

        // WARNING, destroy the runner because it will leak
        public static void Reset()
        {
            // Reset requires an existing instance on which Setup has run, because it destroys
            // instance.m_runner.
            Logger.Info("Resetting " + instance);

            // The external dispatcher is captured before the singleton is cleared, so the reset
            // event still reaches the listeners that were attached to the old instance.
            IEventDispatcher ed = instance.m_externalDispatcher;
            instance.m_runner.Destroy();
            instance = null;
            // The event is dispatched after the singleton is cleared. A listener that calls
            // Luminus.Instance while handling it therefore gets a fresh instance, which is how
            // LuminusDispatchProxy re-attaches.
            ed.DispatchEvent(new BrimenexInstanceWasReset());
        }
        #endregion static methods

        #region public Properties
        /// <summary>
        /// Reads straight from the config, so this property fails if Setup has not been called.
        /// </summary>
        public string GameId
        {
            get
            {
                return m_config.GameID;
            }
        }

        public string DeviceId
        {
            get
            {
                return m_config.DeviceId;
            }
        }

        /// <summary>
        /// The token held by the current storage, which may be empty before login.
        /// </summary>
        public string UserToken
        {
            get
            {
                return m_currentTokenStorage.UserToken;
            }
        }

        /// <summary>
        /// Read from the most-recent token provider that the config supplies, which can return a
        /// token even when UserToken is empty.
        /// </summary>
        public string UserTokenOrLastUsed
        {
            get
            {
                return m_mostRecentTokenProvider.UserToken;
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when the metric is absent or cannot be parsed. In that case
        /// the error is logged, and the property never throws.
        /// </summary>
        public DateTime LastAccess
        {
            get
            {
                string rawDate = null;
                try
                {
                    // The metric is read as a string, with null as the default value, so a metric
                    // that has never been written ends at the null check below.
                    rawDate = GameMetricsMgr.GetMetric<string>("brimenex_last_access", null);
                    if (rawDate == null)
                    {
                        return DateTime.MinValue;
                    }
                    try
                    {
                        // Accepts only this exact layout in invariant culture. Any other text
                        // throws and falls through to the culture-dependent fallback.
                        return DateTime.ParseExact(rawDate, "yyyy-MM-dd HH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                    }
                    catch (Exception)
                    {
                        // Fallback will not be UTC, hope the above gets triggered, at least always in debug build
                        return Convert.ToDateTime(rawDate).ToUniversalTime();
                    }
                }
                catch(Exception e)
                {
                    Logger.Error("Error while parsing last access date '" + rawDate + "'. Will return " + DateTime.MinValue + " instead. error=" + e);
                    return DateTime.MinValue;
                }
            }
        }
        /// <summary>
        /// The setter is private, and notify writes m_connectionMode directly when it receives
        /// ConnectionModeChanged.
        /// </summary>
        public AbstractConnectionMode.Mode ConnectionMode
        {
            get
            {
                return m_connectionMode;
            }
            private set
            {
                m_connectionMode = value;
            }
        }

        public ResourceMgr ResourceMgr
        {
            get
            {
                return m_resourceMgr;
            }
        }

        public UserStateMgr UserStateMgr
        {
            get
            {
                return m_userStateMgr;
            }
        }

        public GameMetricsMgr GameMetricsMgr
        {
            get
            {
                return m_gameMetricsMgr;
            }
        }

        public RuntimeEnvMgr RuntimeEnvMgr
        {
            get
            {
                return m_runtimeEnvMgr;
            }
        }

        public RuleExecutionMgr RuleManager
        {
            get
            {
                return m_ruleManager;
            }
        }

        /// <summary>
        /// Gets the leaderboards manager.
        /// </summary>
        /// <value>The leaderboards manager.</value>
        public LeaderboardsMgr LeaderboardsMgr
        {
            get
            {
                return m_leaderboardsMgr;
            }
        }
        #endregion

        #region public methods
        public void ExecuteCommand(BasicCommand _cmd)
        {
            // Uses priority 0.
            ExecuteCommand(_cmd, 0);
        }

        public void ExecuteCommand(BasicCommand _cmd, int _priority)
        {
            // Only the runner is checked here, and Setup is the only method that assigns it.
            if(m_runner == null)
                throw new Exception("Luminus.Instance.Setup() has not been called");

            m_runner.RunCommand(_cmd, _priority);
        }

        /// <summary>
        /// Called after Login, LoginWithAuthMethod and Logout, so every change of identity reloads
        /// all three kinds of standard content.
        /// </summary>
        public void RequestStandardUserContent()
        {
            // The filter is reset before the requests are made, so StandardContentLoaded is raised
            // again once the new resource, state and metric events arrive.
            m_standardContentEventFilter.Reset();

            RequestResources();
            RequestMetrics();
            RequestUserState();
        }

        /**
         * @deprecated use LoginWithAuthMethod() instead
         */
        public void Login()
        {
            // notify also calls this method, both for a Login directive and when the mode becomes
            // CONCRETE without a token.
            m_authCoordinator.Login();

            RequestStandardUserContent();
        }

        public void LoginWithAuthMethod(AuthMethodInfo _authInfo)
        {
            m_authCoordinator.LoginWithAuthMethod(_authInfo);

            RequestStandardUserContent();
        }

        public void Logout(string _authMethod)
        {
            m_authCoordinator.Logout(_authMethod);

            RequestStandardUserContent();
        }

        #region request user data
        public void RequestResources()
        {
            ExecuteCommand(new BasicCommand("get_resource_list"));
        }

        public void RequestMetrics()
        {
            ExecuteCommand(new BasicCommand("get_user_metrics"));
        }

        public void RequestUserState()
        {
            ExecuteCommand(new BasicCommand("get_game_state"));
        }

        /// <summary>
        /// Called when a sync ends. It skips the request once any online resource list has been
        /// received by this instance.
        /// </summary>
        public void CheckRequestResources()
        {
            if(!m_onlineResourcesReceived)
            {
                RequestResources();
            }
        }
        #endregion

        #region resource
        public GameResource GetResource(string _resourceID)
        {
            return m_resourceMgr.GetResource(_resourceID);
        }

        /// <summary>
        /// Returns whether the resource exists in the game file.
        /// Note that the Luminus server might return resource IDs that were not declared in the
        /// game file, which might cause <see cref="bool"/>ResourceExists() to return false even
        /// though Luminus' resource state for that resource ID should be treated as valid.
        /// For this reason, users should not rely on this method, but rather call
        /// <see cref="UserHasResource"/> instead.
        /// </summary>
        /// <param name="_resourceID">Resource identifier.</param>
        /// <returns></returns>
        public bool ResourceExists(string _resourceID)
        {
            return m_resourceMgr.HasResource(_resourceID);
        }

        /// <summary>
        /// Returns the user's holding of a resource from UserStateMgr, while GetResource returns
        /// the resource definition from ResourceMgr.
        /// </summary>
        public UserResourceSnip GetResourceState(string _resourceID)
        {
            return m_userStateMgr.GetResource(_resourceID);
        }

        public int GetResourceCount(string _resourceID)
        {
            return m_userStateMgr.GetResourceCount(_resourceID);
        }

        public bool UserHasResource(string _resourceID)
        {
            return m_userStateMgr.HasResource(_resourceID);
        }
        #endregion

        public string GetWritablePath()
        {
            return m_config.WritablePath;
        }

        #region env
        public string GetRuntimeEnvironmentVar(string _varID)
        {
            return m_runtimeEnvMgr.GetVar(_varID);
        }

        public string GetRuntimeEnvironmentVar(string _varID, string _fallback)
        {
            return m_runtimeEnvMgr.GetVar(_varID, _fallback);
        }

        public bool HasRuntimeEnvironmentVar(string _varID)
        {
            return m_runtimeEnvMgr.HasVar(_varID);
        }
        #endregion

        #region logging
        /// <summary>
        /// The logger is stored in the shared logger manager under DefaultLoggerID, which is the
        /// same key the Logger property reads.
        /// </summary>
        public static void SetLogger(ILogger _logger)
        {
            if (_logger == null)
                throw new ArgumentNullException("_logger", "Setting a null logger instance is not allowed.");
            SW.LoggerManager[DefaultLoggerID] = _logger;
        }

        /// <summary>
        /// Static, so it works without an instance, including inside the constructor.
        /// </summary>
        public static ILogger Logger
        {
            get
            {
                return SW.LoggerManager[DefaultLoggerID];
            }
        }
        #endregion

        #region directives
        /// <summary>
        /// Both directives go to the internal dispatcher, where Setup registered the synchronizer
        /// as a listener.
        /// </summary>
        public void StartSynchronization()
        {
            m_internalDispatcher.DispatchEvent(new SyncDirective(SyncDirective.Type.Start));
        }

        public void StopSynchronization()
        {
            m_internalDispatcher.DispatchEvent(new SyncDirective(SyncDirective.Type.Abort));
        }
        #endregion

        #region Auth methods access
        public IList<Brimenex.Authentication.IReadonlyAuthMethodInfo> GetActiveAuthMethods()
        {
            return m_authCoordinator.GetActiveAuthMethods();
        }

        /// <summary>
        /// Gets the auth method info for the passed in authentication method.
        /// </summary>
        /// <returns><c>null</c>, if there is no authentication method as requested, the requested authentication method otherwise.</returns>
        /// <param name="_method">Method.</param>
        public IReadonlyAuthMethodInfo GetActiveAuthMethodInfo(string _method)
        {
            // A linear search that returns the first active method whose name is equal to the
            // argument.
            foreach(IReadonlyAuthMethodInfo authInfo in GetActiveAuthMethods())
            {
                if(authInfo.Method == _method)
                {
                    return authInfo;
                }
            }
            return null;
        }

        public IList<IReadonlyAuthMethodInfo> GetPastAuthMethods()
        {
            return m_authCoordinator.GetPastAuthMethods();
        }

        /// <summary>
        /// Checks whether the passed in authentication method is currently active.
        /// </summary>
        /// <returns><c>true</c>, if the passed in authentication method is currently active, <c>false</c> otherwise.</returns>
        /// <param name="_method">Method.</param>
        public bool IsAuthMethodActive(string _method)
        {
            return GetActiveAuthMethods().Any(item => item.Method == _method);
        }
        #endregion

        #endregion

        #region IEventDispatcher Members
        /// <summary>
        /// Game code subscribes here, and these calls reach only the external dispatcher.
        /// </summary>
        public void AddListener(IEventReceiver _listener, int _priority)
        {
            m_externalDispatcher.AddListener(_listener, _priority);
        }

        public void AddListener(IEventReceiver _listener)
        {
            m_externalDispatcher.AddListener(_listener);
        }

        public void RemoveListener(IEventReceiver _listener)
        {
            m_externalDispatcher.RemoveListener(_listener);
        }

        public bool HasListener(IEventReceiver _listener)
        {
            return m_externalDispatcher.HasListener(_listener);
        }
        #endregion

        #region IEventDispatcher implementation
        /// <summary>
        /// This method always throws. Luminus implements IEventDispatcher only so listeners can be
        /// managed, and events reach game listeners through notify instead.
        /// </summary>
        public void DispatchEvent(Event _ev)
        {
            throw new Exception("Luminus is only supposed to relay internal events to the external dispatcher.");
        }
        #endregion

        #region IEventReceiver implementation
        /// <summary>
        /// Every event on the internal dispatcher passes through here. A type-specific branch runs
        /// first, then the relay decision, then the standard content check.
        /// </summary>
        public void notify(Event _ev)
        {
            if(_ev.type == Command.EVENT_ID)
            {
                // Command events are executed and the method returns at once, so they are never
                // relayed and never reach the content filter.
                Command cmdEv = _ev as Command;
                ExecuteCommand(cmdEv.BasicCommand, cmdEv.Priority);
                return;
            }
            else if(_ev.type == CommandDirective.EVENT_ID)
            {
                CommandDirective cmdEv = _ev as CommandDirective;
                switch(cmdEv.CommandType)
                {
                    // Types not listed in the switch fall through to the default case and are
                    // ignored. The event itself still goes on to the relay and filter steps.
                    case CommandDirective.Type.Login:
                        Login();
                        break;
                    case CommandDirective.Type.GetResources:
                        RequestResources();
                        break;
                    case CommandDirective.Type.GetState:
                        RequestUserState();
                        break;
                    case CommandDirective.Type.GetMetrics:
                        RequestMetrics();
                        break;
                    default:
                        break;
                }
            }
            else if(_ev.type == "ResourcesChange")
            {
                // Game listeners get a plain ResourcesUpdated event every time, whatever the
                // outcome of the relay decision for the original event.
                m_externalDispatcher.DispatchEvent(new Brimenex.Events.Public.ResourcesUpdated());

                ResourcesChange rc = _ev as ResourcesChange;
                // Only resources that come from the server mark online resources as received.
                // Changes from any other source leave the flag as it was.
                if (rc.Online)
                {
                    m_onlineResourcesReceived = true;
                }
            }
            else if(_ev.type == "GameMetricsUpdate" || _ev.type == "BatchGameMetricsModify")
            {
                // Both metric event types lead to the same MetricsUpdated event.
                m_externalDispatcher.DispatchEvent(new Brimenex.Events.Public.MetricsUpdated());
            }
            else if(_ev.type == "ConnectionModeChanged")
            {
                // The field is assigned directly, so ToString and the ConnectionMode property see
                // the new mode at once.
                var connModeEv = _ev as ConnectionModeChanged;
                m_connectionMode = connModeEv.ConnectionMode;

                // A switch to Online mode with an empty or null token starts a login. That login
                // also requests the standard content.
                if (m_connectionMode == AbstractConnectionMode.Mode.Online && string.IsNullOrEmpty(UserToken))
                {
                    Login();
                }
            }
            else if(_ev.type == "Sync") 
            {
                // Only the end of a sync matters here, and then resources are fetched if none have
                // come from the server yet.
                var syncEv = _ev as Sync;
                if(syncEv.SyncType == Sync.Type.End) 
                {
                    CheckRequestResources();
                }
            }

            // The decision maker may return the same event, a different event, or null. Only a
            // non-null result is sent to game listeners.
            Event ev = m_relayDecisionMaker.ShouldRelay(_ev);
            if(ev != null)
            {
                ValleRia.Logging.Logger.Debug("Luminus will now redispatch event to the world: <b><color=green>" + ev + "</color></b> <color=white>" + this + "</color> ");
                m_externalDispatcher.DispatchEvent(ev);
            }
            else
            {
                ValleRia.Logging.Logger.Debug("Luminus will NOT relay the following event as it is meant for internal consumtion only: <b><color=orange>" + _ev + "</color></b> <color=white>" + this + "</color> ");

            }

            // This check runs for every event that was not a Command, including events that were
            // not relayed.
            if (m_standardContentEventFilter.CheckForNewEvent(_ev))
            {
                // The same event object goes to both dispatchers. This object listens on the
                // internal dispatcher, so the event also comes back through notify.
                var e = new StandardContentLoaded();
                m_internalDispatcher.DispatchEvent(e);
                m_externalDispatcher.DispatchEvent(e);
            }
        }

        #endregion

        public override string ToString()
        {
            return string.Format("[Luminus: {0}, ConnectionMode={1}]", m_instanceCnt, ConnectionMode);
        }
    }
}
