using System.Collections.Generic;

namespace ValleRia.Analytics.Content
{
    /// <summary>
    /// The Flurry plug-in as FlurryAnalyticsMgr uses it; one adapter a platform plug-in.
    /// </summary>
    public interface IFlurry
    {
        void StartSession(string _apiKey, bool _logging, bool _crashReporting);

        string UserId { set; }

        string Version { set; }

        void LogEvent(string _event);

        void LogEvent(string _event, IDictionary<string, string> _params);
    }
}
