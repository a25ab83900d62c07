using System;
using ValleRia.Application;

namespace ValleRia.Cache
{
	/// <summary>
	/// Expires what was cached by an earlier version of the app: in the first session after an
	/// update (the running version differs from the previous session's; a first install is no
	/// update), entries stored before
	/// this expiration was created, i.e. before the session started, are no longer valid.
	/// </summary>
	public class NewAppVersionExpiration : IExpiration
	{
		private IHistoricalVersionProvider m_versionProvider;
		private DateTime m_sessionStartUTC;

		public NewAppVersionExpiration(IHistoricalVersionProvider _versionProvider)
		{
			m_versionProvider = _versionProvider;
			m_sessionStartUTC = DateTime.UtcNow;
		}

		public bool IsValid(CacheEntry _entry)
		{
			string lastVersion = m_versionProvider.LastVersion;
			bool updated = lastVersion != null && lastVersion != m_versionProvider.Version;
			return !updated || _entry.TimestampUTC >= m_sessionStartUTC;
		}
	}
}
