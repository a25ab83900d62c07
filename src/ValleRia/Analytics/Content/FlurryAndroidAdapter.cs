/*
 * Implements IFlurry by forwarding to the Prime31 Flurry plugin's static calls.
 */
using System.Collections.Generic;
namespace ValleRia.Analytics.Content
{
    public class FlurryAndroidAdapter : IFlurry
    {
        public void StartSession(string _apiKey, bool _logging, bool _crashReporting)
        {
            Prime31.FlurryAnalytics.startSession(_apiKey, _logging);
        }

        public string UserId
        {
            set
            {
                Prime31.FlurryAnalytics.setUserID(value);
            }
        }

        public string Version
        {
            set
            {
            }
        }

        public void LogEvent(string _event)
        {
            Prime31.FlurryAnalytics.logEvent(_event);
        }

        public void LogEvent(string _event, IDictionary<string, string> _params)
        {
            // Parameters are copied into a concrete Dictionary before the call; a null argument
            // throws here.
            var convertedParams = new Dictionary<string, string>(_params);
            Prime31.FlurryAnalytics.logEvent(_event, convertedParams);
        }
    }
}
