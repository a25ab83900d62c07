/*
 * Carries one snapshot of start-up progress from AppInitHelper to AppSetup's listeners: finished
 * and total step counts, plus the label of the step just reported. Progress is their float ratio,
 * so 3 of 5 gives 0.6; with a total of 0 it is a float division and yields NaN or infinity instead
 * of throwing.
 */
using System;
using ValleRia.Events;

/// <summary>
/// Event emitted by the application coordinator when there is a-new data available to report
/// about the application setup progress.
/// </summary>
public class AppSetupProgress : Event {
    public const string EVENT_ID = "AppSetupProgress";

    public readonly int TotalSteps;
    public readonly int FinishedSteps;
    public readonly string Context;

    /// <summary>
    /// Stays null unless SetSyncInfo is called.
    /// </summary>
    public Brimenex.Events.Sync SyncInfo;


    public AppSetupProgress( int _finishedSteps, int _totalSteps, string _context ) : base(EVENT_ID) {
        FinishedSteps = _finishedSteps;
        TotalSteps = _totalSteps;
        Context = _context;
    }

    public void SetSyncInfo( Brimenex.Events.Sync _info ) {
        SyncInfo = _info;
    }

    public float Progress {
        get {
            return ((float)FinishedSteps) / TotalSteps;
        }
    }

    public bool IsComplete() {
        return FinishedSteps == TotalSteps;
    }

    public override string ToString() {
        return string.Format ("[AppSetupProgress: Progress={0}], Steps={1}/{2}, Context={3}", Progress, FinishedSteps, TotalSteps, Context);
    }
}
