/*
 * The analytics managers of the app (SW.Analytics): every event, error, user ID and app version
 * goes to each manager added. A manager that throws is logged and skipped, so the others still get
 * the event.
 */
using System;
using System.Collections.Generic;
using ValleRia.Logging;

namespace ValleRia.Analytics
{
    /// <summary>
    /// Broadcasts to all added <see cref="IAnalyticsMgr"/>s.
    /// </summary>
    public class AnalyticsMgrCollection : IAnalyticsMgr
    {
        public const string MANAGER_ID = "all";

        private readonly List<IAnalyticsMgr> m_managers = new List<IAnalyticsMgr>();
        private string m_userID;
        private string m_appVersion;

        public AnalyticsMgrCollection()
        {
        }

        /// <summary>
        /// Adds a manager; the user ID and app version set on the collection before are passed on
        /// to it.
        /// </summary>
        public void Add(IAnalyticsMgr _manager)
        {
            m_managers.Add(_manager);
            if (m_appVersion != null)
            {
                _manager.AppVersion = m_appVersion;
            }
            if (m_userID != null)
            {
                _manager.UserID = m_userID;
            }
        }

        public string ID
        {
            get { return MANAGER_ID; }
        }

        public string AppVersion
        {
            set
            {
                m_appVersion = value;
                ForEach(_mgr => _mgr.AppVersion = value);
            }
        }

        public string UserID
        {
            get { return m_userID; }
            set
            {
                m_userID = value;
                ForEach(_mgr => _mgr.UserID = value);
            }
        }

        public void LogEvent(string _id)
        {
            ForEach(_mgr => _mgr.LogEvent(_id));
        }

        public void LogEvent(string _id, object _params)
        {
            ForEach(_mgr => _mgr.LogEvent(_id, _params));
        }

        public void LogEvent(string _id, string _key, string _value)
        {
            ForEach(_mgr => _mgr.LogEvent(_id, _key, _value));
        }

        public void LogError(string _msg, Exception _exception)
        {
            ForEach(_mgr => _mgr.LogError(_msg, _exception));
        }

        private void ForEach(Action<IAnalyticsMgr> _call)
        {
            foreach (IAnalyticsMgr manager in m_managers.ToArray())
            {
                try
                {
                    _call(manager);
                }
                catch (Exception e)
                {
                    Logger.Warning("Analytics manager " + manager.ID + " failed: " + e);
                }
            }
        }
    }
}
