using System;
using ValleRia.DeviceInfo;
using ValleRia.PersistentStorage;

namespace Brimenex.DeviceInfo
{
	/// <summary>
	/// A device id made up once (a random id) and kept in the given storage, so the device stays
	/// the same device to the backend across runs.
	/// </summary>
	public class StorageBasedDeviceIDProvider : IDeviceIDProvider
	{
		public const string DeviceIdKey = "brimenex_device_id";

		private IPersistentStorage m_storage;

		public StorageBasedDeviceIDProvider(IPersistentStorage _storage)
		{
			m_storage = _storage;
		}

		public string DeviceId
		{
			get
			{
				string id = m_storage.Get(DeviceIdKey, string.Empty);
				if(string.IsNullOrEmpty(id))
				{
					id = Guid.NewGuid().ToString("N");
					m_storage.Set(DeviceIdKey, id);
				}
				return id;
			}
		}

		public override string ToString()
		{
			return string.Format("[StorageBasedDeviceIDProvider: {0}]", m_storage);
		}
	}
}
