using System;

namespace ValleRia.Cache
{
	/// <summary>
	/// One cached text under its key, with the time it was stored. A store answers a key it does
	/// not hold with an entry marked deleted and invalid; neither kind of entry is to be used.
	/// </summary>
	public class CacheEntry
	{
		private string m_key;
		private string m_value;

		public CacheEntry(string _key, string _value) : this(_key, _value, DateTime.UtcNow)
		{
		}

		public CacheEntry(string _key, string _value, DateTime _timestampUTC)
		{
			m_key = _key;
			m_value = _value;
			TimestampUTC = _timestampUTC;
		}

		public string Key
		{
			get { return m_key; }
		}

		public string Value
		{
			get { return m_value; }
		}

		public DateTime TimestampUTC { get; set; }

		public bool IsDeleted { get; set; }

		public bool IsInvalid { get; set; }

		/// <summary>
		/// Neither deleted nor invalid.
		/// </summary>
		public bool IsUsable
		{
			get { return !IsDeleted && !IsInvalid; }
		}

		/// <summary>
		/// The entry a store gives for a key it does not hold.
		/// </summary>
		public static CacheEntry CreateMissing(string _key)
		{
			CacheEntry entry = new CacheEntry(_key, string.Empty);
			entry.IsDeleted = true;
			entry.IsInvalid = true;
			return entry;
		}

		public override string ToString()
		{
			return string.Format("[CacheEntry: Key={0}, Stored={1}, IsDeleted={2}, IsInvalid={3}]", m_key, TimestampUTC, IsDeleted, IsInvalid);
		}
	}
}
