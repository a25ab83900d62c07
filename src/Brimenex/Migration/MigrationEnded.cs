/*
 * An event that carries only whether a migration succeeded; listeners match it by EVENT_ID.
 */
using ValleRia.Events;

namespace Brimenex.Migration {

	/// <summary>
	/// A migration has finished, successfully or not.
	/// </summary>
	public class MigrationEnded : Event {

		public const string EVENT_ID = "MigrationEnded";

		bool m_success;

		public MigrationEnded(bool _success) : base(EVENT_ID) {
			m_success = _success;
		}

		public bool Success {
			get { return m_success; }
		}

		public override string ToString() {
			return string.Format("[MigrationEnded: Success={0}]", m_success);
		}
	}
}
