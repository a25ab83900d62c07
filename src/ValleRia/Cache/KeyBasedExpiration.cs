namespace ValleRia.Cache
{
	/// <summary>
	/// Applies one expiration to the entries of one key and another to all other entries.
	/// </summary>
	public class KeyBasedExpiration : IExpiration
	{
		private IExpiration m_default;
		private string m_key;
		private IExpiration m_keyExpiration;

		public KeyBasedExpiration(IExpiration _default, string _key, IExpiration _keyExpiration)
		{
			m_default = _default;
			m_key = _key;
			m_keyExpiration = _keyExpiration;
		}

		public bool IsValid(CacheEntry _entry)
		{
			return _entry.Key == m_key ? m_keyExpiration.IsValid(_entry) : m_default.IsValid(_entry);
		}
	}
}
