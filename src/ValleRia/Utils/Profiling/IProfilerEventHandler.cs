using System;

namespace ValleRia.Utils.Profiling {

    /// <summary>
    /// Told by the Profiler about each section event, e.g. to log it.
    /// </summary>
    public interface IProfilerEventHandler {
        void OnSectionOpened(string _section, int _totalOpen);
        void OnStepDurationQueried(string _section, string _stepID, int _totalOpen, TimeSpan _dur);
        void OnDurationQueried(string _section, int _totalOpen, TimeSpan _dur);
        void OnSectionClosed(string _section, int _totalOpen, TimeSpan _totalDur);
    }
}
