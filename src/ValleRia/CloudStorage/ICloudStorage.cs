using ValleRia.Events;

namespace ValleRia.CloudStorage
{
    /// <summary>
    /// Key-value data of the user kept in the platform's cloud. It dispatches
    /// <see cref="Events.DataUpdated"/> when keys change from the cloud and
    /// <see cref="Events.UserTokenUpdated"/> when the cloud user changes.
    /// </summary>
    public interface ICloudStorage : IEventDispatcher
    {
        /// <summary>
        /// The cloud user's token, or empty while no cloud user is known.
        /// </summary>
        string CloudToken { get; }

        /// <returns>The value of the key, or default(T) when it is not set.</returns>
        T Get<T>(string _key);

        void Set(string _key, string _value);
    }
}
