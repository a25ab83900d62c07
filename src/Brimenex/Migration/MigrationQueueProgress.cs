/*
 * An event that reports the progress of a login policy's migration queue. It gives the queue size
 * and how many migrations have succeeded so far, not how many have ended.
 */
using ValleRia.Events;

namespace Brimenex.Migration {

	/// <summary>
	/// One more migration of the queue has ended.
	/// </summary>
	public class MigrationQueueProgress : Event {

		public const string EVENT_ID = "MigrationQueueProgress";

		MigrationLoginPolicy m_loginPolicy;
		int m_totalMigrations;
		int m_successfulMigrations;

		public MigrationQueueProgress(MigrationLoginPolicy _loginPolicy, int _totalMigrations, int _successfulMigrations) : base(EVENT_ID) {
			m_loginPolicy = _loginPolicy;
			m_totalMigrations = _totalMigrations;
			m_successfulMigrations = _successfulMigrations;
		}

		public MigrationLoginPolicy LoginPolicy {
			get { return m_loginPolicy; }
		}

		public int TotalMigrations {
			get { return m_totalMigrations; }
		}

		public int SuccessfulMigrations {
			get { return m_successfulMigrations; }
		}

		public override string ToString() {
			// For example, "Successful=2/5" means two successes out of five migrations.
			return string.Format("[MigrationQueueProgress: LoginPolicy={0}, Successful={1}/{2}]", m_loginPolicy, m_successfulMigrations, m_totalMigrations);
		}
	}
}
