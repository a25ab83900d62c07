namespace ValleRia.Application
{
    /// <summary>
    /// Provides the running version together with the first version installed on the device and
    /// the version of the previous session (null when there was none).
    /// </summary>
    public interface IHistoricalVersionProvider : IVersionProvider
    {
        string FirstVersion { get; }

        string LastVersion { get; }
    }
}
