using System;

namespace ValleRia.Cache
{
	/// <summary>
	/// Entries are valid for a fixed time after they were stored.
	/// </summary>
	public class DurationExpiration : IExpiration
	{
		private TimeSpan m_duration;

		public DurationExpiration(TimeSpan _duration)
		{
			m_duration = _duration;
		}

		public bool IsValid(CacheEntry _entry)
		{
			return DateTime.UtcNow - _entry.TimestampUTC < m_duration;
		}
	}
}
