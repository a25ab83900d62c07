namespace ValleRia.Cache
{
	/// <summary>
	/// Decides whether a cached entry may still be used.
	/// </summary>
	public interface IExpiration
	{
		bool IsValid(CacheEntry _entry);
	}
}
