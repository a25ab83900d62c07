namespace ValleRia.Application
{
    /// <summary>
    /// Tells which platform the application runs on and which market it was built for.
    /// </summary>
    public interface IPlatformDetector
    {
        PlatformConsts.Platform GetCurrentPlatform();

        PlatformConsts.PlatformMarket GetCurrentMarket();
    }
}
