namespace ValleRia.Analytics.Content
{
    /// <summary>
    /// Gives the <see cref="IFlurry"/> adapter of the platform.
    /// </summary>
    public interface IFlurryFactory
    {
        IFlurry FlurryAnalytics { get; }
    }
}
