using ValleRia.Application.AppStateChange.Events;
using ValleRia.Events;

namespace ValleRia.Application.AppStateChange
{
    /// <summary>
    /// Base of the platform helpers that learn of application state changes (foreground,
    /// background, termination) and dispatch each one to their listeners as an AppStateUpdate.
    /// </summary>
    public abstract class AbstractAppStateChangeHelper : EventDispatcher
    {
        public void BroadcastAppDidEnterForeground()
        {
            DispatchEvent(new AppStateUpdate(AppStateChangeStatus.DidEnterForeground));
        }

        public void BroadcastAppWillEnterBackground()
        {
            DispatchEvent(new AppStateUpdate(AppStateChangeStatus.WillEnterBackground));
        }

        public void BroadcastAppWillTerminate()
        {
            DispatchEvent(new AppStateUpdate(AppStateChangeStatus.WillTerminate));
        }
    }
}
