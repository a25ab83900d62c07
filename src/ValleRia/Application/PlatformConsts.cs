using System;

namespace ValleRia.Application
{
    /// <summary>
    /// Platforms and markets the framework knows, with the names used for them in settings, vars
    /// keys and backend requests.
    /// </summary>
    public static class PlatformConsts
    {
        public enum Platform
        {
            IOS,
            ANDROID,
            WINDOWS_PHONE,
            WINDOWS,
            MAC,
            LINUX
        }

        public enum PlatformMarket
        {
            APPLE,
            GOOGLE_PLAY,
            AMAZON,
            WINDOWS_STORE
        }

        /// <summary>
        /// Lower-case name of the platform, e.g. "android" or "windows_phone".
        /// </summary>
        public static string GetPlatformName(Platform _platform)
        {
            return _platform.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Lower-case name of the market, e.g. "google_play"; vars keys of market-specific
        /// values start with it ("google_play:app_url").
        /// </summary>
        public static string GetMarketName(PlatformMarket _market)
        {
            return _market.ToString().ToLowerInvariant();
        }
    }
}
