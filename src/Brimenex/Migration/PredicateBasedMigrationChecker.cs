/*
 * Turns any bool-returning delegate into a checker; the delegate runs on every read of
 * ShouldActivateMigration.
 */
using System;
namespace Brimenex.Migration {

	public class PredicateBasedMigrationChecker : IMigrationActiveChecker {
		
		Func<bool> m_predicate;
		string m_name;

		/// <summary>
		/// The optional name is used only by ToString for log output.
		/// </summary>
		public PredicateBasedMigrationChecker(Func<bool> _predicate, string _name = null) {
			m_predicate = _predicate;
			m_name = _name;
		}

		public string Name {
			get { return m_name; }
		}
	
		public bool ShouldActivateMigration {
			get {
				return m_predicate();
			}
		}

		public override string ToString() {
			return string.Format("[PredicateBasedMigrationChecker: Name={0}]", Name);
		}
	}
}
