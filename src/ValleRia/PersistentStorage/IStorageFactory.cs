namespace ValleRia.PersistentStorage
{
	/// <summary>
	/// Creates the persistent storage of a platform.
	/// </summary>
	public interface IStorageFactory
	{
		IPersistentStorage GetStorage();
	}
}
