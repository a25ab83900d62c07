using System;
using ValleRia.DeviceInfo;

namespace Brimenex.DeviceInfo
{
	/// <summary>
	/// Gives a new random device id (one per instance), so each run is a new device to the backend.
	/// </summary>
	public class RandomDeviceIDProvider : IDeviceIDProvider
	{
		private string m_deviceId;

		public RandomDeviceIDProvider()
		{
			m_deviceId = Guid.NewGuid().ToString("N");
		}

		public string DeviceId { get { return m_deviceId; } }
	}
}
