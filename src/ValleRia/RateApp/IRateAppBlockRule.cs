namespace ValleRia.RateApp
{
    /// <summary>
    /// A rule that can forbid asking the user to rate the app.
    /// </summary>
    public interface IRateAppBlockRule
    {
        bool ShouldBlock();
    }
}
