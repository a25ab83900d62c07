/*
 * An event that opens a login policy's migration run. It carries the number of migrations queued,
 * which later progress events count against.
 */
using ValleRia.Events;

namespace Brimenex.Migration {

	/// <summary>
	/// The migrations of a login policy start running.
	/// </summary>
	public class MigrationQueueStarted : Event {

		public const string EVENT_ID = "MigrationQueueStarted";

		MigrationLoginPolicy m_loginPolicy;
		int m_totalMigrations;

		public MigrationQueueStarted(MigrationLoginPolicy _loginPolicy, int _totalMigrations) : base(EVENT_ID) {
			m_loginPolicy = _loginPolicy;
			m_totalMigrations = _totalMigrations;
		}

		public MigrationLoginPolicy LoginPolicy {
			get { return m_loginPolicy; }
		}

		public int TotalMigrations {
			get { return m_totalMigrations; }
		}

		public override string ToString() {
			return string.Format("[MigrationQueueStarted: LoginPolicy={0}, TotalMigrations={1}]", m_loginPolicy, m_totalMigrations);
		}
	}
}
