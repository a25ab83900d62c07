using ValleRia.DeviceInfo;

namespace Brimenex.DeviceInfo
{
	/// <summary>
	/// The device information the backend client sends, with the client's own version.
	/// </summary>
	public interface ILuminusDeviceInfoProvider : IDeviceInfoProvider
	{
		string LuminusVersion { get; }
	}
}
