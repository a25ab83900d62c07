using System;

namespace ValleRia.Analytics
{
    /// <summary>
    /// An analytics service: it takes the app version and user ID once they are known, and logs
    /// events (without parameters, with a parameter dictionary, or with one key and value) and errors.
    /// </summary>
    public interface IAnalyticsMgr
    {
        /// <summary>
        /// The manager's ID, e.g. "flurry".
        /// </summary>
        string ID { get; }

        string AppVersion { set; }

        string UserID { set; }

        void LogEvent(string _id);

        /// <summary>
        /// Logs an event with its parameters, usually a Dictionary&lt;string, object&gt;.
        /// </summary>
        void LogEvent(string _id, object _params);

        void LogEvent(string _id, string _key, string _value);

        void LogError(string _msg, Exception _exception);
    }
}
