/*
 * Base of the connection modes. It listens on Luminus's internal dispatcher (the commands run
 * online or offline by it) and dispatches ConnectionModeChanged there whenever the mode switches.
 */
using ValleRia.Events;
using Brimenex.Events;

namespace Brimenex.ConnectionMode
{
	public abstract class AbstractConnectionMode : IConnectionMode, IEventReceiver
	{
		public enum Mode
		{
			Online,
			Offline
		}

		/// <summary>
		/// Listens before the error handlers, so a command they repeat sees the new mode.
		/// </summary>
		public const int ListenerPriority = 10;

		private IEventDispatcher m_dispatcher;
		private Mode m_mode;

		protected AbstractConnectionMode(IEventDispatcher _dispatcher, Mode _initialMode)
		{
			m_dispatcher = _dispatcher;
			m_mode = _initialMode;
			if(m_dispatcher != null)
			{
				m_dispatcher.AddListener(this, ListenerPriority);
			}
		}

		public Mode CurrentMode { get { return m_mode; } }

		Mode IConnectionMode.Mode { get { return m_mode; } }

		protected void SetMode(Mode _mode)
		{
			if(_mode == m_mode)
			{
				return;
			}
			m_mode = _mode;
			Brimenex.Core.Luminus.Logger.Info("Connection mode switched to " + _mode);
			if(m_dispatcher != null)
			{
				m_dispatcher.DispatchEvent(new ConnectionModeChanged(_mode));
			}
		}

		public abstract void notify(Event _event);

		public override string ToString()
		{
			return string.Format("[{0}: {1}]", GetType().Name, m_mode);
		}
	}
}
