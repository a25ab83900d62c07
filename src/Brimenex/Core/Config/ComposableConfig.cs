/*
 * Typed access to a container composed from recipes. Add must be called at least once before any
 * getter, because the getters index the container directly and a null container throws. Each
 * getter passes a key, plus sometimes an event dispatcher or command runner, to GetFromContainer.
 * GetFromContainer casts the result, returns a default for null and throws on a wrong type. The
 * container caches each Creator's result on its first lookup, so parameters passed on later calls
 * for the same key have no effect.
 */
using System;
using System.Collections.Generic;
using Brimenex.Authentication;
using Brimenex.Commands;
using Brimenex.ConnectionMode;
using Brimenex.Content.Core.Rules;
using Brimenex.DeviceInfo;
using Brimenex.Errors.Handlers;
using Brimenex.Events;
using Brimenex.GameMetrics;
using Brimenex.Offline.CacheUpdaters;
using Brimenex.Offline.Transactions;
using Brimenex.Servercomm;
using Brimenex.Servercomm.Json;
using Brimenex.Leaderboards;
using Brimenex.State;
using Brimenex.Synchronization;
using ValleRia.Application;
using ValleRia.Cache;
using ValleRia.Events;
using ValleRia.IO;
using ValleRia.Logging;
using ValleRia.PersistentStorage;
using Brimenex.Core.Config;
using Brimenex.Resources;
using ValleRia.Localization;
using ValleRia.Serialization;

namespace Brimenex.Core.Config
{
    public class ComposableConfig : IConfig
    {
        public const string PlatformIdKey = "platform_id";
        public const string GameIdKey = "game_id";
        public const string DeviceIdKey = "device_id";
        public const string WritablePathKey = "writable_path";

        public const string PersistentStorageKey = "persistent_storage";

        public const string RelayDecisionMakerKey = "relay_decision_maker";
        public const string AuthenticationProvidersKey = "authentication_providers";

        public const string ProcessorRunnerKey = "processor_runner";
        public const string ProcessorKey = "processor";

        public const string InitialConnectionModeKey = "initial_connection_mode";

        public const string ErrorHandlerKey = "error_handler";

        public const string CacheUpdaterKey = "cache_updater";

        public const string SynchronizerKey = "synchronizer";
        public const string LeaderboardsKey = "leaderboards";

        public const string AuthStorageKey = "auth_storage";

        public const string SelectedAuthProviderKey = "selected_auth_provider";

        /// <summary>
        /// Two token keys: the "dependable_user_token" value is also read by CacheRecipe's file
        /// stores to resolve their paths.
        /// </summary>
        public const string CurrentUserTokenKey = "core_user_token";
        public const string MostRecentUserTokenKey = "dependable_user_token";

        private IComposableConfigContainer m_container;

        public ComposableConfig()
        {
            m_container = null;
        }

        /// <summary>
        /// Returns this so calls can be chained. Later recipes win on key conflicts, following the
        /// rules in ComposableConfigContainer.Compose.
        /// </summary>
        public ComposableConfig Add(IConfigRecipe _recipe)
        {
            return Add(_recipe.ConfigContainer);
        }

        public ComposableConfig Add(IComposableConfigContainer _container)
        {
            if (m_container == null)
            {
                m_container = _container;
            }
            else
            {
                // Compose builds a new container, so resolved objects from the earlier container
                // are carried over by reference and are not created again.
                m_container = m_container.Compose(_container);
            }

            return this;
        }

        protected T GetFromContainer<T>(string _key)
        {
            return GetFromContainer<T>(_key, ConfigParameters.Empty);
        }

        /// <summary>
        /// A null result gives default(T); for a value type such as the connection mode enum, that
        /// is the zero value. A key not in the container throws KeyNotFoundException from the
        /// indexer.
        /// </summary>
        protected T GetFromContainer<T>(string _key, ConfigParameters _parameters)
        {
            object obj = m_container[_key, _parameters];

            if (obj == null)
            {
                return default(T);
            }

            if (obj is T)
            {
                return (T) obj;
            }

            {
                throw new Exception("Config should return type " + typeof(T) + "for key " + _key);
            }
        }

        #region Common

        public string PlatformID
        {
            get { return GetFromContainer<string>(PlatformIdKey); }
        }

        public string GameID
        {
            get { return GetFromContainer<string>(GameIdKey); }
        }

        public string DeviceId
        {
            get { return GetFromContainer<string>(DeviceIdKey); }
        }

        public string WritablePath
        {
            get { return GetFromContainer<string>(WritablePathKey); }
        }

        public AbstractConnectionMode.Mode InitialConnectionMode
        {
            // ConnectionModeRecipe stores this as a plain boxed enum value, so the is-T check
            // passes and it is unboxed here.
            get { return GetFromContainer<AbstractConnectionMode.Mode>(InitialConnectionModeKey); }
        }

        public IPersistentStorage PersistentStorage
        {
            get { return GetFromContainer<IPersistentStorage>(PersistentStorageKey); }
        }

        #endregion

        #region Authentication

        public IAuthStorage AuthenticationStorage
        {
            get { return GetFromContainer<IAuthStorage>(AuthStorageKey); }
        }

        public ISelectedAuthMethodProvider SelectedAuthMethodProvider
        {
            get { return GetFromContainer<ISelectedAuthMethodProvider>(SelectedAuthProviderKey); }
        }

        /// <summary>
        /// The dispatcher only matters if this is the first resolution of the key; after that the
        /// cached instance is returned whatever dispatcher is passed.
        /// </summary>
        public LuminusCoreTokenStorage GetCurrentUserTokenStorage(IEventDispatcher _ed)
        {
            return GetFromContainer<LuminusCoreTokenStorage>(CurrentUserTokenKey, new ConfigParameters(_ed));
        }

        public IUserTokenProvider GetMostRecentUserTokenProvider(IEventDispatcher _ed)
        {
            return GetFromContainer<IUserTokenProvider>(MostRecentUserTokenKey, new ConfigParameters(_ed));
        }
        

        #endregion

        public IRelayDecisionMaker RelayDecisionMaker
        {
            get { return GetFromContainer<IRelayDecisionMaker>(RelayDecisionMakerKey); }
        }

        #region Commands

        public ICommandProcessorRunner GetProcessorRunner(IEventDispatcher _ed)
        {
            return GetFromContainer<ICommandProcessorRunner>(ProcessorRunnerKey, new ConfigParameters(_ed));
        }

        public ICommandProcessor GetProcessor(IEventDispatcher _ed)
        {
            return GetFromContainer<ICommandProcessor>(ProcessorKey, new ConfigParameters(_ed));
        }

        #endregion

        public BaseHandler GetErrorHandler(IEventDispatcher _ed)
        {
            return GetFromContainer<BaseHandler>(ErrorHandlerKey, new ConfigParameters(_ed));
        }

        public CacheUpdater GetCacheUpdater(IEventDispatcher _ed)
        {
            return GetFromContainer<CacheUpdater>(CacheUpdaterKey, new ConfigParameters(_ed));
        }

        #region Synchronization

        public Synchronizer GetSynchronizer(IEventDispatcher _ed, ICommandProcessorRunner _luminusRunner)
        {
            // The runner is forwarded through ConfigParameters so the creator can build the
            // synchronizer against it, with the same first-call caching as the other parameterised
            // getters.
            return GetFromContainer<Synchronizer>(SynchronizerKey, new ConfigParameters(_ed, _luminusRunner));
        }

        #endregion

        public LeaderboardsMgr GetLeaderboardsMgr(IEventDispatcher _ed, ICommandProcessorRunner _luminusRunner)
        {
            return GetFromContainer<LeaderboardsMgr>(LeaderboardsKey, new ConfigParameters(_ed, _luminusRunner));
        }

        #region Rules

        /// <summary>
        /// Builds new rule objects on every call from the ResourceMgr and RuntimeEnvMgr on
        /// Luminus.Instance. The buy and collect rules share a single MetricModifyHelper.
        /// </summary>
        protected IDictionary<string, AbstractRuleExecutor> GetCoreRules()
        {

            ResourceMgr resMgr = Luminus.Instance.ResourceMgr;
            RuntimeEnvMgr rteMgr = Luminus.Instance.RuntimeEnvMgr;
            MetricModifyHelper metricModHelper = new MetricModifyHelper();

            return new Dictionary<string, AbstractRuleExecutor>()
            {
                {"buy", new BuyRule(resMgr, rteMgr, metricModHelper)}, 
                {"collect", new CollectRule(resMgr, rteMgr, metricModHelper)}
            };
        }

        #endregion
    }
}
