using ValleRia.Events;

namespace ValleRia.Application.AppStateChange.Events
{
    /// <summary>
    /// Dispatched by an app state change helper when the application changes state.
    /// </summary>
    public class AppStateUpdate : Event
    {
        public const string EVENT_ID = "AppStateUpdate";

        private AppStateChangeStatus m_status;

        public AppStateUpdate(AppStateChangeStatus _status) : base(EVENT_ID)
        {
            m_status = _status;
        }

        public AppStateChangeStatus Status
        {
            get { return m_status; }
        }

        public override string ToString()
        {
            return string.Format("[AppStateUpdate: Status={0}]", Status);
        }
    }
}
