using System;
using UnityEngine;

namespace ValleRia.Application
{
    /// <summary>
    /// Platform detector implementation that uses Unity for detecting the platform.
    /// </summary>
    public class UnityPlatformDetector : MacroPlatformDetector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnityPlatformDetector"/> class.
        /// </summary>
        public UnityPlatformDetector() { }

        #region Overrides

        /// <summary>
        /// Gets the current platform.
        /// </summary>
        /// <returns>The current platform.</returns>
        public override PlatformConsts.Platform GetCurrentPlatform()
        {
            switch (UnityEngine.Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return PlatformConsts.Platform.IOS;

                case RuntimePlatform.Android:
                    return PlatformConsts.Platform.ANDROID;

                case RuntimePlatform.WP8Player:
                    return PlatformConsts.Platform.WINDOWS_PHONE;

                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return PlatformConsts.Platform.WINDOWS;

                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                    return PlatformConsts.Platform.MAC;

                case RuntimePlatform.LinuxPlayer:
                    return PlatformConsts.Platform.LINUX;

                default:
                    throw new InvalidOperationException();
            }
        }

        #endregion
    }
}
