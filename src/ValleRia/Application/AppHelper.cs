/*
 * Keeps the application's identity and usage history: app name, developer mode, the
 * running version (from the installed version provider) with the first and previous versions,
 * the first launch date, session counters and the time spent in the foreground. LoadState reads
 * the history from SW.Storage and records the new session. With an app state change helper set,
 * a return to the foreground after a stay in the background starts a new session, and foreground
 * time is saved whenever the app leaves the foreground.
 */
using System;
using ValleRia.Application.AppStateChange;
using ValleRia.Application.AppStateChange.Events;
using ValleRia.Core;
using ValleRia.Events;

namespace ValleRia.Application
{
    public class AppHelper : IHistoricalVersionProvider, IEventReceiver
    {
        private const string kFirstVersion = "sw_app_first_version";
        private const string kLastVersion = "sw_app_last_version";
        private const string kFirstLaunch = "sw_app_first_launch";
        private const string kSessionCount = "sw_app_session_count";
        private const string kOSSessionCount = "sw_app_os_session_count";
        private const string kDurationMs = "sw_app_duration_ms";

        private string m_appName;
        private bool m_developerMode;

        private IVersionProvider m_versionProvider;
        private AbstractAppStateChangeHelper m_stateHelper;

        private string m_firstVersion;
        private string m_lastVersion;
        private DateTime m_firstLaunchDate;
        private int m_sessionID;
        private int m_osSessionID;
        private string m_sessionUniqueID;

        private TimeSpan m_storedDuration;
        private TimeSpan m_sessionDuration;
        private DateTime m_foregroundSince;
        private bool m_inBackground;

        public AppHelper(string _appID, string _appName, bool _developerMode)
        {
            m_appName = _appName;
            m_developerMode = _developerMode;
            m_sessionUniqueID = Guid.NewGuid().ToString();
            m_foregroundSince = DateTime.UtcNow;
        }

        #region Identity
        public string AppName
        {
            get { return m_appName; }
        }

        /// <summary>
        /// True in debug builds (the flag given to SW.Init).
        /// </summary>
        public bool DeveloperMode
        {
            get { return m_developerMode; }
        }
        #endregion

        #region Versions
        public void SetVersionProvider(IVersionProvider _provider)
        {
            m_versionProvider = _provider;
        }

        public string Version
        {
            get { return m_versionProvider != null ? m_versionProvider.Version : null; }
        }

        /// <summary>
        /// The version of the first session on this device.
        /// </summary>
        public string FirstVersion
        {
            get { return m_firstVersion; }
        }

        /// <summary>
        /// The version of the previous session; null on the first.
        /// </summary>
        public string LastVersion
        {
            get { return m_lastVersion; }
        }
        #endregion

        #region Sessions
        public DateTime FirstLaunchDate
        {
            get { return m_firstLaunchDate; }
        }

        /// <summary>
        /// Number of the current session, counting from 1 on the first launch.
        /// </summary>
        public int SessionID
        {
            get { return m_sessionID; }
        }

        /// <summary>
        /// Number of process launches, counting from 1.
        /// </summary>
        public int OSSessionID
        {
            get { return m_osSessionID; }
        }

        /// <summary>
        /// A new unique id for every session.
        /// </summary>
        public string SessionUniqueID
        {
            get { return m_sessionUniqueID; }
        }

        /// <summary>
        /// Foreground time of the current session.
        /// </summary>
        public TimeSpan GetAppDurationInSession()
        {
            return m_sessionDuration + CurrentForegroundSpan;
        }

        /// <summary>
        /// Foreground time of all sessions so far, this one included.
        /// </summary>
        public TimeSpan GetAppDurationCumulative()
        {
            return m_storedDuration + CurrentForegroundSpan;
        }

        private TimeSpan CurrentForegroundSpan
        {
            get { return m_inBackground ? TimeSpan.Zero : DateTime.UtcNow - m_foregroundSince; }
        }
        #endregion

        #region State
        /// <summary>
        /// Reads the stored history and records this launch as a new session. Needs SW.Storage
        /// and, for the version history, the version provider.
        /// </summary>
        public void LoadState()
        {
            var storage = SW.Storage;

            m_lastVersion = storage.Get<string>(kLastVersion, null);
            if (!storage.Exists(kFirstVersion) && Version != null)
            {
                storage.Set(kFirstVersion, Version);
            }
            m_firstVersion = storage.Get<string>(kFirstVersion, Version);
            if (Version != null)
            {
                storage.Set(kLastVersion, Version);
            }

            if (!storage.Exists(kFirstLaunch))
            {
                storage.Set(kFirstLaunch, DateTime.UtcNow);
            }
            m_firstLaunchDate = storage.Get<DateTime>(kFirstLaunch);

            m_osSessionID = storage.Get<int>(kOSSessionCount, 0) + 1;
            storage.Set(kOSSessionCount, m_osSessionID);
            m_sessionID = storage.Get<int>(kSessionCount, 0);
            m_storedDuration = TimeSpan.FromMilliseconds(storage.Get<long>(kDurationMs, 0L));
            StartSession();
        }

        /// <summary>
        /// Listens to the helper's state changes for session and foreground time tracking.
        /// </summary>
        public void SetAppStateChangeHelper(AbstractAppStateChangeHelper _helper)
        {
            if (m_stateHelper != null)
            {
                m_stateHelper.RemoveListener(this);
            }
            m_stateHelper = _helper;
            if (m_stateHelper != null)
            {
                m_stateHelper.AddListener(this);
            }
        }

        public void notify(Event _event)
        {
            AppStateUpdate update = _event as AppStateUpdate;
            if (update == null)
            {
                return;
            }

            switch (update.Status)
            {
            case AppStateChangeStatus.DidEnterForeground:
                if (m_inBackground)
                {
                    m_inBackground = false;
                    m_foregroundSince = DateTime.UtcNow;
                    m_sessionDuration = TimeSpan.Zero;
                    m_sessionUniqueID = Guid.NewGuid().ToString();
                    StartSession();
                }
                break;
            case AppStateChangeStatus.WillEnterBackground:
            case AppStateChangeStatus.WillTerminate:
                if (!m_inBackground)
                {
                    TimeSpan span = CurrentForegroundSpan;
                    m_sessionDuration += span;
                    m_storedDuration += span;
                    m_inBackground = true;
                    SW.Storage.Set(kDurationMs, (long)m_storedDuration.TotalMilliseconds);
                }
                break;
            }
        }

        private void StartSession()
        {
            m_sessionID++;
            SW.Storage.Set(kSessionCount, m_sessionID);
        }
        #endregion
    }
}
