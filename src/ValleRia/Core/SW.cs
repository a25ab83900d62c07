/*
 * The framework's static facade: one place where the application's shared services live. Init
 * names the app and creates the AppHelper; the setters install the tick agent, platform detector,
 * app state helper, storage, logger, sharer factory and app store that the start-up code builds.
 * The analytics and game service containers are created here and filled by their setup code.
 * Platform questions are answered by the installed platform detector.
 */
using System;
using ValleRia.Analytics;
using ValleRia.Application;
using ValleRia.Application.AppStateChange;
using ValleRia.AppStores;
using ValleRia.Games.Gamification;
using ValleRia.Logging;
using ValleRia.PersistentStorage;
using ValleRia.Sharing;
using ValleRia.Tick;
using ValleRia.Utils.Time;

namespace ValleRia.Core
{
    /// <summary>
    /// Fields are plain statics with no locking; each setter simply replaces what an earlier call
    /// installed, and getters with a fallback build it once and keep it.
    /// </summary>
    public static class SW
    {
        /// <summary>
        /// Null until Init runs; the AppHelper getter throws while it is.
        /// </summary>
        private static AppHelper s_appHelper;
        /// <summary>
        /// Set by SetPlatformDetector, or filled with a MacroPlatformDetector by the first platform
        /// query.
        /// </summary>
        private static IPlatformDetector s_platformDetector;
        private static AbstractAppStateChangeHelper s_appStateHelper;
        private static IPersistentStorage s_storage;
        /// <summary>
        /// Null until SetDefaultLogger runs or the Logger getter builds its console fallback.
        /// </summary>
        private static ILogger s_logger;
        private static LoggerManager s_loggerManager;
        private static AnalyticsMgrCollection s_analytics;
        private static GameServicesContainer s_gameServices;
        private static ISharerFactory s_sharerFactory;
        private static IAppStore s_appStore;
        /// <summary>
        /// Has no setter: the LastAccessProvider getter fills it with a ClockLastAccessProvider on
        /// first read.
        /// </summary>
        private static ILastAccessProvider s_lastAccessProvider;

        /// <summary>
        /// Names the application and creates its AppHelper; the debug flag becomes the AppHelper's
        /// developer mode.
        /// </summary>
        public static void Init(string _appID, string _appName, bool _debug)
        {
            // Calling Init again builds a new AppHelper; code that already read the earlier one
            // keeps using that instance.
            s_appHelper = new AppHelper(_appID, _appName, _debug);
        }

        #region Tick
        public static void SetTickAgent(ITickAgent _agent)
        {
            // The agent is kept in GlobalTick, not in a field here, so TickAgent returns whatever
            // GlobalTick.Agent holds.
            GlobalTick.Agent = _agent;
        }

        public static ITickAgent TickAgent
        {
            get { return GlobalTick.Agent; }
        }
        #endregion

        #region Application
        /// <summary>
        /// Throws until Init has run, since the app's identity comes from there.
        /// </summary>
        public static AppHelper AppHelper
        {
            get
            {
                // No default is built for the app's identity, so this check turns a null result
                // into an exception naming the missing call.
                if (s_appHelper == null)
                {
                    throw new InvalidOperationException("SW.Init must be called before SW.AppHelper is used.");
                }
                return s_appHelper;
            }
        }

        public static void SetAppStateChangeHelper(AbstractAppStateChangeHelper _helper)
        {
            s_appStateHelper = _helper;
        }

        public static AbstractAppStateChangeHelper AppStateHelper
        {
            // No fallback: this reads null until SetAppStateChangeHelper has run.
            get { return s_appStateHelper; }
        }

        public static ILastAccessProvider LastAccessProvider
        {
            get
            {
                // Built once and kept, so every later read returns the same clock provider, which
                // reports the time of each call.
                if (s_lastAccessProvider == null)
                {
                    s_lastAccessProvider = new ClockLastAccessProvider();
                }
                return s_lastAccessProvider;
            }
        }
        #endregion

        #region Platform
        public static void SetPlatformDetector(IPlatformDetector _detector)
        {
            s_platformDetector = _detector;
        }

        private static IPlatformDetector PlatformDetector
        {
            get
            {
                // Also reached after SetPlatformDetector(null), which this turns back into a
                // MacroPlatformDetector.
                if (s_platformDetector == null)
                {
                    s_platformDetector = new MacroPlatformDetector();
                }
                return s_platformDetector;
            }
        }

        public static PlatformConsts.Platform CurrentPlatform
        {
            // The detector is asked on every read and its answer is not cached, so installing
            // another detector changes the result at once.
            get { return PlatformDetector.GetCurrentPlatform(); }
        }

        public static string CurrentPlatformName
        {
            // Calls the detector once more through CurrentPlatform, then lower-cases the enum
            // name.
            get { return PlatformConsts.GetPlatformName(CurrentPlatform); }
        }

        public static PlatformConsts.PlatformMarket CurrentPlatformMarket
        {
            get { return PlatformDetector.GetCurrentMarket(); }
        }

        public static string CurrentPlatformMarketName
        {
            // Example: under MacroPlatformDetector, an Android build with AMAZON_STORE gives
            // AMAZON here, named "amazon".
            get { return PlatformConsts.GetMarketName(CurrentPlatformMarket); }
        }

        /// <summary>
        /// Each of these flags queries the detector again through CurrentPlatform; no flag here
        /// covers MAC or LINUX.
        /// </summary>
        public static bool PlatformIsIOS
        {
            get { return CurrentPlatform == PlatformConsts.Platform.IOS; }
        }

        public static bool PlatformIsAndroid
        {
            get { return CurrentPlatform == PlatformConsts.Platform.ANDROID; }
        }

        public static bool PlatformIsWindowsPhone
        {
            get { return CurrentPlatform == PlatformConsts.Platform.WINDOWS_PHONE; }
        }

        public static bool PlatformIsWindows
        {
            get { return CurrentPlatform == PlatformConsts.Platform.WINDOWS; }
        }
        #endregion

        #region Storage
        public static void CreatePersistentStorage(IStorageFactory _factory)
        {
            // Asks the factory once; calling again replaces the stored storage with the new
            // GetStorage result.
            s_storage = _factory.GetStorage();
        }

        /// <summary>
        /// Throws until CreatePersistentStorage has run.
        /// </summary>
        public static IPersistentStorage Storage
        {
            get
            {
                if (s_storage == null)
                {
                    throw new InvalidOperationException("SW.CreatePersistentStorage must be called before SW.Storage is used.");
                }
                return s_storage;
            }
        }
        #endregion

        #region Logging
        public static void SetDefaultLogger(ILogger _logger)
        {
            s_logger = _logger;
        }

        /// <summary>
        /// A plain console logger stands in until SetDefaultLogger installs the app's own.
        /// </summary>
        public static ILogger Logger
        {
            get
            {
                // The fallback is built once and kept until SetDefaultLogger replaces it; passing
                // null there makes the next read build a new console logger.
                if (s_logger == null)
                {
                    s_logger = new SimpleLogger(new ConsoleAppenderFactory().Appender, new LineFormatter(new ExceptionContextFormatter()));
                }
                return s_logger;
            }
        }

        /// <summary>
        /// Loggers registered by id; an id without its own logger gets the default Logger.
        /// </summary>
        public static LoggerManager LoggerManager
        {
            get
            {
                // LoggerManager looks up SW.Logger on each read of an unknown id, so those ids
                // follow a default logger installed later.
                if (s_loggerManager == null)
                {
                    s_loggerManager = new LoggerManager();
                }
                return s_loggerManager;
            }
        }
        #endregion

        #region Services
        public static AnalyticsMgrCollection Analytics
        {
            get
            {
                // Built with its parameterless constructor on first read and kept for the rest of
                // the process.
                if (s_analytics == null)
                {
                    s_analytics = new AnalyticsMgrCollection();
                }
                return s_analytics;
            }
        }

        public static GameServicesContainer GameServices
        {
            get
            {
                // Same lazy pattern as Analytics: one container per process, built on first read.
                if (s_gameServices == null)
                {
                    s_gameServices = new GameServicesContainer();
                }
                return s_gameServices;
            }
        }

        public static void SetSharerFactory(ISharerFactory _factory)
        {
            s_sharerFactory = _factory;
        }

        public static ISharerFactory SharerFactory
        {
            // No fallback: reads null until SetSharerFactory has run.
            get { return s_sharerFactory; }
        }

        public static void SetAppStore(IAppStore _store)
        {
            s_appStore = _store;
        }

        public static IAppStore AppStore
        {
            // No fallback: reads null until SetAppStore has run.
            get { return s_appStore; }
        }
        #endregion
    }
}
