using System;

namespace ValleRia.Unity.Ads.Networks
{
    /// <summary>
    /// Timings of the Fyber network: how long after start-up the first ad requests go out, and how
    /// long a fetched ad stays valid for showing.
    /// </summary>
    public static class FyberConsts
    {
        public static readonly TimeSpan DelayBeforeRequests = TimeSpan.FromSeconds(5);
        public static readonly TimeSpan MaxAdCacheDur = TimeSpan.FromMinutes(30);
    }
}
