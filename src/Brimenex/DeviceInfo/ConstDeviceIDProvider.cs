using ValleRia.DeviceInfo;

namespace Brimenex.DeviceInfo
{
	/// <summary>
	/// Gives the device id it was made with (developer setups that log in as a chosen device).
	/// </summary>
	public class ConstDeviceIDProvider : IDeviceIDProvider
	{
		private string m_deviceId;

		public ConstDeviceIDProvider(string _deviceId)
		{
			m_deviceId = _deviceId;
		}

		public string DeviceId { get { return m_deviceId; } }

		public override string ToString()
		{
			return string.Format("[ConstDeviceIDProvider: {0}]", m_deviceId);
		}
	}
}
