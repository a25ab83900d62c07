/*
 * A last access time that is set by hand (Reset) and then runs on with the local clock, e.g. the
 * server's last access time counted forward until the next one arrives.
 */
using System;
using ValleRia.Utils.Time;

namespace Brimenex.Utils
{
	public class ManualCountingLastAccessProvider : ILastAccessProvider
	{
		private DateTime m_lastAccessUTC;
		private DateTime m_resetAtUTC;

		public ManualCountingLastAccessProvider(DateTime _lastAccessUTC)
		{
			Reset(_lastAccessUTC);
		}

		public void Reset(DateTime _lastAccessUTC)
		{
			m_lastAccessUTC = _lastAccessUTC;
			m_resetAtUTC = DateTime.UtcNow;
		}

		public DateTime LastAccessUTC
		{
			get { return m_lastAccessUTC + (DateTime.UtcNow - m_resetAtUTC); }
		}
	}
}
