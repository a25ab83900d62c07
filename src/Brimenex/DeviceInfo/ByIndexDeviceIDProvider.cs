using ValleRia.DeviceInfo;

namespace Brimenex.DeviceInfo
{
	/// <summary>
	/// Picks one of a numbered series of device ids derived from a base id: the one numbered
	/// first number + index (developer setups switching between test devices).
	/// </summary>
	public class ByIndexDeviceIDProvider : IDeviceIDProvider
	{
		private IDeviceIDProvider m_baseProvider;
		private int m_firstNumber;
		private int m_index;

		public ByIndexDeviceIDProvider(IDeviceIDProvider _baseProvider, int _firstNumber, int _index)
		{
			m_baseProvider = _baseProvider;
			m_firstNumber = _firstNumber;
			m_index = _index;
		}

		public string DeviceId
		{
			get { return m_baseProvider.DeviceId + "-" + (m_firstNumber + m_index); }
		}
	}
}
