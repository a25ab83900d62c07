namespace ValleRia.Application
{
    /// <summary>
    /// Provides the version of the running application.
    /// </summary>
    public interface IVersionProvider
    {
        string Version { get; }
    }
}
