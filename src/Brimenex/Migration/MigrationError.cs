/*
 * An event that carries the kind of migration failure and a free-text context, which may be null.
 */
using ValleRia.Events;

namespace Brimenex.Migration {

	/// <summary>
	/// A migration has failed; it is followed by MigrationEnded.
	/// </summary>
	public class MigrationError : Event {

		public const string EVENT_ID = "MigrationError";

		/// <summary>
		/// ActionFailed is the only kind so far.
		/// </summary>
		public enum Type {
			ActionFailed
		}

		Type m_error;
		string m_context;

		public MigrationError(Type _error, string _context) : base(EVENT_ID) {
			m_error = _error;
			m_context = _context;
		}

		public Type Error {
			get { return m_error; }
		}

		public string Context {
			get { return m_context; }
		}

		public override string ToString() {
			return string.Format("[MigrationError: Error={0}, Context={1}]", m_error, m_context);
		}
	}
}
