/*
 * Hands out a new Android Flurry adapter on every property read.
 */
namespace ValleRia.Analytics.Content
{
    public class FlurryFactory : IFlurryFactory
    {
        public IFlurry FlurryAnalytics
        {
            get { return new FlurryAndroidAdapter(); }
        }
    }
}
