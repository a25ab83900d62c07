using System.Runtime.InteropServices;

namespace ValleRia.Application
{
    /// <summary>
    /// Platform detector that answers from the build's compile symbols (UNITY_IOS, UNITY_ANDROID,
    /// ...), so the editor reports the build target. A build without a platform symbol reports
    /// the operating system it runs on. The market follows the platform symbols too; AMAZON_STORE
    /// selects Amazon on Android, and Google Play is the market of builds without a market symbol.
    /// </summary>
    public class MacroPlatformDetector : IPlatformDetector
    {
        public MacroPlatformDetector() { }

        /// <summary>
        /// Gets the current platform.
        /// </summary>
        /// <returns>The current platform.</returns>
        public virtual PlatformConsts.Platform GetCurrentPlatform()
        {
#if UNITY_IOS
            return PlatformConsts.Platform.IOS;
#elif UNITY_ANDROID
            return PlatformConsts.Platform.ANDROID;
#elif UNITY_WP8
            return PlatformConsts.Platform.WINDOWS_PHONE;
#elif UNITY_STANDALONE_WIN
            return PlatformConsts.Platform.WINDOWS;
#elif UNITY_STANDALONE_OSX
            return PlatformConsts.Platform.MAC;
#elif UNITY_STANDALONE_LINUX
            return PlatformConsts.Platform.LINUX;
#else
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return PlatformConsts.Platform.WINDOWS;
            }
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                return PlatformConsts.Platform.MAC;
            }
            return PlatformConsts.Platform.LINUX;
#endif
        }

        /// <summary>
        /// Gets the market the build is made for.
        /// </summary>
        /// <returns>The market.</returns>
        public virtual PlatformConsts.PlatformMarket GetCurrentMarket()
        {
#if UNITY_IOS || UNITY_STANDALONE_OSX
            return PlatformConsts.PlatformMarket.APPLE;
#elif UNITY_ANDROID && AMAZON_STORE
            return PlatformConsts.PlatformMarket.AMAZON;
#elif UNITY_WP8 || UNITY_STANDALONE_WIN
            return PlatformConsts.PlatformMarket.WINDOWS_STORE;
#else
            return PlatformConsts.PlatformMarket.GOOGLE_PLAY;
#endif
        }
    }
}
