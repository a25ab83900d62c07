using System.Collections.Generic;
using System.Threading;
using ValleRia.Tick;

namespace ValleRia.Logging {
	/// <summary>
	/// Passes messages to its logger on the main thread (the one the GlobalTick agent ticks on):
	/// at once there, from other threads on the next tick, without making them wait. Without a
	/// tick agent it passes them at once.
	/// </summary>
	public class MainThreadLogger : AbstractLogger, ITickListener {

		private class Entry {
			public LogLevel Level;
			public string Msg;
			public IDictionary<string, object> Context;
		}

		private ILogger m_logger;
		private Queue<Entry> m_pending = new Queue<Entry>();
		private int m_mainThreadId;
		private ITickAgent m_agent;

		public MainThreadLogger(ILogger _logger) {
			m_logger = _logger;
			m_mainThreadId = Thread.CurrentThread.ManagedThreadId;
			AttachToTick();
		}

		protected override void Write(LogLevel _level, string _msg, IDictionary<string, object> _context) {
			AttachToTick();
			if (m_agent == null || Thread.CurrentThread.ManagedThreadId == m_mainThreadId) {
				m_logger.Log(_level, _msg, _context);
				return;
			}
			lock (m_pending) {
				m_pending.Enqueue(new Entry() { Level = _level, Msg = _msg, Context = _context });
			}
		}

		public void Tick(float _dt) {
			m_mainThreadId = Thread.CurrentThread.ManagedThreadId;
			Entry[] entries;
			lock (m_pending) {
				entries = m_pending.ToArray();
				m_pending.Clear();
			}
			foreach (var entry in entries) {
				m_logger.Log(entry.Level, entry.Msg, entry.Context);
			}
		}

		private void AttachToTick() {
			if (m_agent == null && GlobalTick.Agent != null) {
				m_agent = GlobalTick.Agent;
				m_agent.AddListener(this);
			}
		}
	}
}
