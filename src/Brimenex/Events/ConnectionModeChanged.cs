/*
 * Dispatched by the connection mode when it switches between online and offline, and by the
 * offline login to tell the auth flow that it runs offline.
 */
using ValleRia.Events;
using Brimenex.ConnectionMode;

namespace Brimenex.Events
{
	public class ConnectionModeChanged : Event
	{
		public const string EVENT_ID = "ConnectionModeChanged";

		private AbstractConnectionMode.Mode m_mode;

		public ConnectionModeChanged(AbstractConnectionMode.Mode _mode) : base(EVENT_ID)
		{
			m_mode = _mode;
		}

		public AbstractConnectionMode.Mode ConnectionMode { get { return m_mode; } }

		public bool IsOffline { get { return m_mode == AbstractConnectionMode.Mode.Offline; } }

		public override string ToString()
		{
			return string.Format("[ConnectionModeChanged: {0}]", m_mode);
		}
	}
}
