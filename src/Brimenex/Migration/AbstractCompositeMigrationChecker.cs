/*
 * Base for checkers that combine others; each subclass decides how the answers of the held list
 * reduce to one.
 */
using System.Collections.Generic;
using ValleRia.Logging;

namespace Brimenex.Migration {

	public abstract class AbstractCompositeMigrationChecker : IMigrationActiveChecker {
		
		IList<IMigrationActiveChecker> m_checkers;

		public AbstractCompositeMigrationChecker() : this(new List<IMigrationActiveChecker>()) {			
		}

		/// <summary>
		/// The params form copies the array into a new list. The IList form keeps the caller's
		/// list, which AddChecker then modifies.
		/// </summary>
		public AbstractCompositeMigrationChecker(params IMigrationActiveChecker[] _checkers) : this(new List<IMigrationActiveChecker>(_checkers)) {			
		}

		public AbstractCompositeMigrationChecker(IList<IMigrationActiveChecker> _checkers) {
			this.m_checkers = _checkers;
		}
		
		public void AddChecker(IMigrationActiveChecker _checker) {
			m_checkers.Add( _checker );
		}
		
		/// <summary>
		/// Subclasses read the live list, so checkers added through AddChecker count from the next
		/// evaluation on.
		/// </summary>
		protected IList<IMigrationActiveChecker> AllCheckers {
			get {
				return m_checkers;
			}
		}

		public abstract bool ShouldActivateMigration {
			get;
		}
	}
}
