/*
 * Chooses the storage adapter of the running platform: Android's shared preferences through
 * UnityStorageFactory, Unity's PlayerPrefs everywhere else.
 */
using UnityEngine;

namespace ValleRia.PersistentStorage
{
	public class StorageFactory : IStorageFactory
	{
		public StorageFactory()
		{
		}

		public IPersistentStorage GetStorage()
		{
			if (UnityEngine.Application.platform == RuntimePlatform.Android)
			{
				return new UnityStorageFactory().GetStorage();
			}
			return new PlayerPrefsAdapter();
		}
	}
}
