using ValleRia.Events;

namespace ValleRia.PersistentStorage
{
	/// <summary>
	/// Persistent storage that dispatches a StorageChanged event for every change it makes.
	/// </summary>
	public interface IBroadcastingPersistentStorage : IPersistentStorage, IEventDispatcher
	{
	}
}
