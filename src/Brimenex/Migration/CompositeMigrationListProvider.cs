/*
 * Keeps an ordered list of checker and factory pairs. On request, it returns the migrations whose
 * checker passes and whose login policy matches the one asked for.
 */
using System.Linq;
using System.Collections.Generic;
using ValleRia.Logging;
using ValleRia.Utils;
using ValleRia.Core;
using ValleRia.Events;
using Brimenex.Core;
using Brimenex.Commands;
using Brimenex.Content.Core.Rules;
using Brimenex.Events;
using Brimenex.GameMetrics;

namespace Brimenex.Migration {
	public class CompositeMigrationListProvider : IMigrationListProvider {

		private List<Pair<IMigrationActiveChecker, IMigrationFactory>> m_migrations;

		public CompositeMigrationListProvider() {
			m_migrations = new List<Pair<IMigrationActiveChecker, IMigrationFactory>>();
		}

		public void Add(IMigrationActiveChecker _checker, IMigration _migration) {
			// A ready-made migration is wrapped in SimpleMigrationFactory, so both Add forms are
			// stored the same way.
			Add(_checker, new SimpleMigrationFactory(_migration));
		}

		public void Add(IMigrationActiveChecker _checker, IMigrationFactory _factory) {
			m_migrations.Add(Pair.Create(_checker, _factory));
		}

		public IList<IMigration> GetActiveMigrationsByPolicy(MigrationLoginPolicy _policy) {
			// The first ToList runs every checker before any factory is touched, so Migration is
			// read only for pairs whose checker passed. Each call evaluates every checker again
			// and keeps the order in which pairs were added.
			return m_migrations
				.Where(pair => pair.First.ShouldActivateMigration)
				.ToList()
				.ConvertAll(pair => pair.Second.Migration)
				.Where(item => item.LoginPolicy == _policy)
				.ToList();
		}
	}
}
