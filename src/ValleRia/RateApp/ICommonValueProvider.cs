using System;
using System.Collections.Generic;

namespace ValleRia.RateApp
{
    /// <summary>
    /// The values the rate-app rules decide on.
    /// </summary>
    public interface ICommonValueProvider
    {
        /// <summary>
        /// How often the user has been asked to rate the app.
        /// </summary>
        int GetTotalPrompts();

        /// <summary>
        /// Points of the significant events the user completed since the last reset.
        /// </summary>
        int GetTotalSignificanceOfCustomEvents();

        /// <summary>
        /// The app versions the user rated.
        /// </summary>
        IList<string> GetRatedVersions();

        /// <summary>
        /// When the user was last asked, or null when never.
        /// </summary>
        DateTime? GetLastPromptDate();
    }
}
