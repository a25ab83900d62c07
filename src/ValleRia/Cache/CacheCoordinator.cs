/*
 * The cache as its users see it: cached texts by key over two stores. Get answers from the cache
 * store while its entry is usable and valid under the expiration chosen for the current state;
 * otherwise with the defaults store's entry (e.g. the data shipped with the app), marked invalid
 * when its own expiration rejects it; without a defaults store, with a missing entry. Callers
 * check IsDeleted/IsInvalid. Store and Remove change the cache store only.
 */
namespace ValleRia.Cache
{
	public class CacheCoordinator
	{
		private ICacheStore m_cacheStore;
		private ICacheStore m_defaultsStore;
		private IExpirationPolicyChooser m_expirationChooser;
		private IExpirationPolicyChooser m_defaultsExpirationChooser;
		private ICacheState m_state;

		public CacheCoordinator(ICacheStore _cacheStore, ICacheStore _defaultsStore, IExpirationPolicyChooser _expirationChooser, IExpirationPolicyChooser _defaultsExpirationChooser, ICacheState _state)
		{
			m_cacheStore = _cacheStore;
			m_defaultsStore = _defaultsStore;
			m_expirationChooser = _expirationChooser;
			m_defaultsExpirationChooser = _defaultsExpirationChooser;
			m_state = _state;
		}

		public ICacheState State
		{
			get { return m_state; }
		}

		public CacheEntry Get(string _key)
		{
			CacheEntry entry = m_cacheStore[_key];
			if (IsValid(entry, m_expirationChooser))
			{
				return entry;
			}
			if (m_defaultsStore == null)
			{
				return CacheEntry.CreateMissing(_key);
			}
			entry = m_defaultsStore[_key];
			if (entry.IsUsable && !IsValid(entry, m_defaultsExpirationChooser))
			{
				entry.IsInvalid = true;
			}
			return entry;
		}

		public void Store(string _key, string _value)
		{
			m_cacheStore.Store(new CacheEntry(_key, _value));
		}

		public void Remove(string _key)
		{
			m_cacheStore.Remove(_key);
		}

		private bool IsValid(CacheEntry _entry, IExpirationPolicyChooser _chooser)
		{
			return _entry != null && _entry.IsUsable && _chooser.GetExpiration(m_state).IsValid(_entry);
		}
	}
}
