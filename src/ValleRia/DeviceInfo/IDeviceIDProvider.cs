namespace ValleRia.DeviceInfo
{
    /// <summary>
    /// Provides an id of the device.
    /// </summary>
    public interface IDeviceIDProvider
    {
        /// <summary>
        /// Gets the device ID.
        /// </summary>
        string DeviceId { get; }
    }
}
