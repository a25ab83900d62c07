/*
 * Derives device_id from the device_info entry; if that entry is not an IDeviceInfoProvider, the
 * cast yields null and reading DeviceId throws.
 */
using ValleRia.DeviceInfo;

namespace Brimenex.Core.Config
{
    public class DeviceIdRecipe : AbstractConfigRecipe
    {
        public DeviceIdRecipe()
        {
            m_container[ComposableConfig.DeviceIdKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return (container["device_info"] as IDeviceInfoProvider).DeviceId;
            });
        }
    }
}
