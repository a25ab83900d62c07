using ValleRia.Events;

namespace Brimenex.Offline.CacheUpdaters
{
	/// <summary>
	/// Writes the part of the user's content that an event carries to the cache.
	/// </summary>
	public interface ICacheWriter
	{
		void Write(Event _event);
	}
}
