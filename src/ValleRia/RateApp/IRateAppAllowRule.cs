namespace ValleRia.RateApp
{
    /// <summary>
    /// A rule that can let the app ask the user to rate it (when no blocking rule forbids it).
    /// </summary>
    public interface IRateAppAllowRule
    {
        bool ShouldAllow();
    }
}
