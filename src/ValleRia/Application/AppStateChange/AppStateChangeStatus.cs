namespace ValleRia.Application.AppStateChange
{
    /// <summary>
    /// The application state changes an app state change helper reports.
    /// </summary>
    public enum AppStateChangeStatus
    {
        DidEnterForeground,
        WillEnterBackground,
        WillTerminate
    }
}
