using System;

namespace ValleRia.DeviceInfo
{
    /// <summary>
    /// Device ID provider implementation for Unity.
    /// </summary>
    public class UnityDeviceIDProvider : IDeviceIDProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnityDeviceIDProvider"/> class.
        /// </summary>
        public UnityDeviceIDProvider() { }

        #region Implementation of IDeviceIDProvider

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        /// <value>The device ID.</value>
        public string DeviceId
        {
            get
            {
                throw new NotSupportedException("In order to use the default device ID on Android device builds, you " +
                    "need to use the SYSTEM_DEVICE_ID directive");
            }
        }

        #endregion
    }
}
