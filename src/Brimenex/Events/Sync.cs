/*
 * Progress of a synchronization run of the stored offline commands. The Synchronizer dispatches
 * Start, Progress after each command, Failure when not all commands went through, and End (also
 * for a directed sync that could not run). Completed and Total count commands.
 */
using ValleRia.Events;

namespace Brimenex.Events
{
	public class Sync : Event
	{
		public const string EVENT_ID = "Sync";

		public enum Type
		{
			Start,
			Progress,
			Failure,
			End
		}

		private Type m_type;
		private int m_completed;
		private int m_total;

		public Sync(Type _type, int _completed, int _total) : base(EVENT_ID)
		{
			m_type = _type;
			m_completed = _completed;
			m_total = _total;
		}

		public Type SyncType { get { return m_type; } }

		public int Completed { get { return m_completed; } }

		public int Total { get { return m_total; } }

		/// <summary>
		/// The share of the commands synced so far, from 0 to 1.
		/// </summary>
		public float Progress { get { return m_total > 0 ? (float)m_completed / m_total : 1f; } }

		public override string ToString()
		{
			return string.Format("[Sync: Type={0}, Completed={1}, Total={2}]", m_type, m_completed, m_total);
		}
	}
}
