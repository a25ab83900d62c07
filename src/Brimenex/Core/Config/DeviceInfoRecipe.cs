/*
 * Registers the given provider under device_info, the key that DeviceIdRecipe reads to produce
 * device_id.
 */
using Brimenex.DeviceInfo;

namespace Brimenex.Core.Config
{
    public class DeviceInfoRecipe : AbstractConfigRecipe
    {
        public const string DeviceInfoKey = "device_info";
        public DeviceInfoRecipe(ILuminusDeviceInfoProvider _deviceInfo)
        {
            m_container[DeviceInfoKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return _deviceInfo;
            });
        }
    }
}
