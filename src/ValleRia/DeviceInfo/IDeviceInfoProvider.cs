using System.Collections.Generic;

namespace ValleRia.DeviceInfo
{
    /// <summary>
    /// Describes the device and the app installed on it.
    /// </summary>
    public interface IDeviceInfoProvider : IDeviceIDProvider
    {
        string AppVersion { get; }

        /// <summary>
        /// Platform name of the device, e.g. "android".
        /// </summary>
        string Type { get; }

        string DeviceLanguage { get; }

        string Model { get; }

        /// <summary>
        /// Screen resolutions as "widthxheight".
        /// </summary>
        IList<string> ScreenResolutions { get; }

        IDictionary<string, string> Metadata { get; }

        /// <summary>
        /// The market the app comes from.
        /// </summary>
        string Market { get; }

        /// <summary>
        /// The device's push notification token; empty when there is none.
        /// </summary>
        string DeviceToken { get; }
    }
}
