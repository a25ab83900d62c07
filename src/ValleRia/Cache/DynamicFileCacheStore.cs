using ValleRia.IO;

namespace ValleRia.Cache
{
	/// <summary>
	/// A file cache whose folder follows a path provider (e.g. one folder a user): every access
	/// first points the file store at the provider's current path.
	/// </summary>
	public class DynamicFileCacheStore : ICacheStore
	{
		private FileCacheStore m_store;
		private IPathProvider m_pathProvider;

		public DynamicFileCacheStore(FileCacheStore _store, IPathProvider _pathProvider)
		{
			m_store = _store;
			m_pathProvider = _pathProvider;
		}

		public void Store(CacheEntry _entry)
		{
			Current.Store(_entry);
		}

		public void Remove(string _key)
		{
			Current.Remove(_key);
		}

		public CacheEntry this[string _key]
		{
			get { return Current[_key]; }
		}

		private FileCacheStore Current
		{
			get
			{
				m_store.Path = m_pathProvider.Path;
				return m_store;
			}
		}

		public override string ToString()
		{
			return string.Format("[DynamicFileCacheStore: PathProvider={0}]", m_pathProvider);
		}
	}
}
