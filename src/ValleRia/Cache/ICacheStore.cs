namespace ValleRia.Cache
{
	/// <summary>
	/// Keeps cache entries by key. The indexer gives an entry that is not usable (deleted and
	/// invalid) for a key the store does not hold.
	/// </summary>
	public interface ICacheStore
	{
		void Store(CacheEntry _entry);

		void Remove(string _key);

		CacheEntry this[string _key] { get; }
	}
}
