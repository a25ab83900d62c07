using ValleRia.Events;

namespace Brimenex.Migration {

	/// <summary>
	/// All migrations of a login policy have ended. CanSynchronize is false when any of them
	/// asked that stored commands not be synchronized.
	/// </summary>
	public class MigrationQueueComplete : Event {

		public const string EVENT_ID = "MigrationQueueComplete";

		MigrationLoginPolicy m_loginPolicy;
		int m_totalMigrations;
		int m_successfulMigrations;
		bool m_canSynchronize;

		public MigrationQueueComplete(MigrationLoginPolicy _loginPolicy, int _totalMigrations, int _successfulMigrations, bool _canSynchronize) : base(EVENT_ID) {
			m_loginPolicy = _loginPolicy;
			m_totalMigrations = _totalMigrations;
			m_successfulMigrations = _successfulMigrations;
			m_canSynchronize = _canSynchronize;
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

		public bool CanSynchronize {
			get { return m_canSynchronize; }
		}

		public override string ToString() {
			return string.Format("[MigrationQueueComplete: LoginPolicy={0}, Successful={1}/{2}, CanSynchronize={3}]", m_loginPolicy, m_successfulMigrations, m_totalMigrations, m_canSynchronize);
		}
	}
}
