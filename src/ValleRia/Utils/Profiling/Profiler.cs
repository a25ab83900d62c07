using System;
using System.Collections.Generic;
using ValleRia.Logging;

namespace ValleRia.Utils.Profiling {

    public static class Profiler {

        /// <summary>
        /// A dictionary of all open profiling sections, which represents the cumulative time.
        /// Key is the section name and value is the cumulative DateTime of the beginning of the section.
        /// </summary>
        private static Dictionary<string, DateTime> s_cumulativeTimes;

        /// <summary>
        /// A dictionary of all open profiling sections, which holds the DateTime of the last step recorded.
        /// Key is the section name and value is the last step DateTime of the beginning or the last step of the section.
        /// </summary>
        private static Dictionary<string, DateTime> s_stepTimes;

        /// <summary>
        /// A list of all open sections. Used for sub profiling and not to close the wrong sections.
        /// </summary>
        private static List<string> s_openSections;

        private static IProfilerEventHandler s_handler;

        /// <summary>
        /// Static constructor.
        /// </summary>
        static Profiler() {
            s_cumulativeTimes   = new Dictionary<string, DateTime>();
            s_stepTimes         = new Dictionary<string, DateTime>();
            s_openSections      = new List<string>();
            s_handler           = new NOOPProfilerEventHandler();
        }

        public static void SetHandler(IProfilerEventHandler _handler) {
            s_handler = _handler;
        }

        /// <summary>
        /// Opens a new section in a cascading manner. Remember that it must be closed afterwards using CloseSection() with the exact same name.
        /// </summary>
        /// <param name="_sectionName">The name of the section.</param>
        public static void OpenSection(string _sectionName) {
            if (s_cumulativeTimes.ContainsKey(_sectionName)) {
                Logger.Warning("Profiling section '" + _sectionName + "' already exist. Won't open new. Make sure you have closed it if it is complete.");
                return;
            }

            s_cumulativeTimes[_sectionName] = DateTime.Now;
            s_stepTimes[_sectionName]       = DateTime.Now;
            s_openSections.Add(_sectionName);

            s_handler.OnSectionOpened(_sectionName, TotalOpenSections);
        }

        /// <summary>
        /// Gets the cumulative duration since the OpenSection() was called.
        /// </summary>
        /// <param name="_sectionName">The section name.</param>
        /// <returns>The duration, or -1 millisecond if failed to find the section.</returns>
        public static TimeSpan GetDuration(string _sectionName) {
            DateTime startTime;
            if (!s_cumulativeTimes.TryGetValue(_sectionName, out startTime)) {
                Logger.Warning("Profiling section '" + _sectionName + "' does not exist.Duration will return as -1ms.");
                return TimeSpan.FromMilliseconds(-1f);
            }

            var dur = DateTime.Now - startTime;

            s_handler.OnDurationQueried(_sectionName, TotalOpenSections, dur);

            return dur;
        }

        /// <summary>
        /// Gets the duration since the last call of this method.
        /// </summary>
        /// <param name="_sectionName">The section name.</param>
        /// <returns></returns>
        public static TimeSpan GetLastStepDuration(string _sectionName, string _stepID = null) {
            DateTime lastStepTime;
            if (!s_stepTimes.TryGetValue(_sectionName, out lastStepTime)) {
                Logger.Warning("Profiling section '" + _sectionName + "' does not exist.Duration will return as -1ms.");
                var unknownDuration = TimeSpan.FromMilliseconds(-1f);
                s_handler.OnStepDurationQueried(_sectionName, _stepID, TotalOpenSections, unknownDuration);
                return unknownDuration;
            }

            var currTime    = DateTime.Now;
            var diff        = currTime - lastStepTime;

            s_stepTimes[_sectionName] = currTime;

            s_handler.OnStepDurationQueried(_sectionName, _stepID, TotalOpenSections, diff);

            return diff;
        }

        /// <summary>
        /// A duration-and-ms-in-one helper.
        /// </summary>
        /// <param name="_sectionName">The section name.</param>
        /// <returns></returns>
        public static double GetLastStepDurationMS(string _sectionName) {
            return GetLastStepDuration(_sectionName).TotalMilliseconds;
        }

        public static double GetLastDurationMS(string _sectionName, string _stepID = null) {
            return GetLastStepDuration(_sectionName, _stepID).TotalMilliseconds;
        }

        /// <summary>
        /// Closes the profiling section. Remember that nested(cascading) sections must be closed in right order. First ones last etc.
        /// </summary>
        /// <param name="_sectionName">The section name.</param>
        public static void CloseSection(string _sectionName) {
            if (s_openSections.Count == 0) {
                Logger.Error("No open profiling sections exist right now. Cannot close '" + _sectionName + "'.");
                return;
            }

            // If the open sections don't end with this section name, we cannot allow the close because then the hierarchy breaks
            if (!IsSectionLastOpen(_sectionName)) {
                Logger.Error("Cannot close section' " + _sectionName + "', because it was not last in the hierarchy. You have to close '" + s_openSections[s_openSections.Count - 1] + "' first.");
                return;
            }

            if (!s_cumulativeTimes.ContainsKey(_sectionName)) {
                Logger.Error("Profiling section '" + _sectionName + "' does not exist, so there is nothing to close.");
                return;
            }

            s_handler.OnSectionClosed(_sectionName, TotalOpenSections, GetDuration(_sectionName));

            s_cumulativeTimes.Remove(_sectionName);
            s_stepTimes.Remove(_sectionName);
            s_openSections.Remove(_sectionName);
        }

        /// <summary>
        /// Checks whether the section has been opened and not closed.
        /// </summary>
        /// <param name="_sectionName">The section name.</param>
        /// <returns></returns>
        public static bool SectionExists(string _sectionName) {
            return s_cumulativeTimes.ContainsKey(_sectionName);
        }

        /// <summary>
        /// The total number of sections still open.
        /// </summary>
        public static int TotalOpenSections {
            get {
                return s_openSections.Count;
            }
        }

        /// <summary>
        /// Checks whether the section has last been opened. If true, we can close this section. Else we must not close it.
        /// </summary>
        /// <param name="_sectionName">The section name.</param>
        /// <returns></returns>
        public static bool IsSectionLastOpen(string _sectionName) {
            if (s_openSections.Count == 0)
                return false;

            return s_openSections[s_openSections.Count - 1] == _sectionName;
        }
    }

    public class NOOPProfilerEventHandler : IProfilerEventHandler {
        public NOOPProfilerEventHandler() {
        }

        public void OnSectionOpened(string _section, int _totalOpen) {
            
        }

        public void OnStepDurationQueried(string _section, string _stepID, int _totalOpen, TimeSpan _dur) {
            
        }

        public void OnDurationQueried(string _section, int _totalOpen, TimeSpan _dur) {
            
        }

        public void OnSectionClosed(string _section, int _totalOpen, TimeSpan _totalDur) {
            
        }
    }

    public class LoggingProfilerEventHandler : IProfilerEventHandler {
        private LogLevel m_logLevel;

        public LoggingProfilerEventHandler(LogLevel _logLevel) {
            m_logLevel = _logLevel;
        }

        public void OnSectionOpened(string _section, int _totalOpen) {
            Log(
                "<section id='" + _section + "'>",
                _totalOpen
            );
        }

        public void OnStepDurationQueried(string _section, string _stepID, int _totalOpen, TimeSpan _dur) {
            Log(
                " - Step duration for '" + _section + ": " + _stepID + "' --> " + _dur.TotalMilliseconds + " ms",
                _totalOpen
            );
        }

        public void OnDurationQueried(string _section, int _totalOpen, TimeSpan _dur) {

        }

        public void OnSectionClosed(string _section, int _totalOpen, TimeSpan _totalDur) {
            Log(
                "</section> ('" + _section + "') total dur --> " + _totalDur.TotalMilliseconds + " ms",
                _totalOpen
            );
        }

        private void Log(string _msg, int _totalOpen) {
            Logger.Log(m_logLevel, new string(' ', Math.Max(0, _totalOpen - 1) * 4) + _msg);
        }
    }
}
