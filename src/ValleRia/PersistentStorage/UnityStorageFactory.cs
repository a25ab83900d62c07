/*
 * Supplies persistent storage by creating a new SharedPreferencesAdapter on every GetStorage call.
 */
using ValleRia.Logging;
using ValleRia.Core;

namespace ValleRia.PersistentStorage
{
	public class UnityStorageFactory : IStorageFactory
	{
		public UnityStorageFactory()
		{
			
		}

		public IPersistentStorage GetStorage()
		{
			return new SharedPreferencesAdapter();
		}
	}
}
