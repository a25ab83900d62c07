/*
 * Shared option enums for the Play Games API: where to read data from, and where popups sit on
 * screen.
 */
namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// Prefer to read data from the local cache or read from the network
    /// </summary>
    public enum DataSource
    {
        /// Read from cache or from online source (if no cached version is
        /// available). This is the recommended option for most cases.
        ReadCacheOrNetwork,

        /// Read only from online source. This takes the longest, but it is
        /// also guaranteed to have the latest available data. Requires
        /// an Internet connection (will fail if offline).
        ReadNetworkOnly,
    }

    /// <summary>
    /// Members carry fixed, non-sequential numbers rather than counting up, so the number itself is
    /// what travels; IClientImpl.SetGravityForPopups takes one of these values.
    /// </summary>
    public enum Gravity
    {

        /** Push object to the top of its container, not changing its size. */
        TOP = 48,  // 0x30

        /** Push object to the bottom of its container, not changing its size. */
        BOTTOM = 80,  // 0x50

        /** Push object to the left of its container, not changing its size. */
        LEFT = 3,  // 0x03

        /** Push object to the right of its container, not changing its size. */
        RIGHT = 5,  // 0x05

        /** Place object in the horizontal center of its container, not changing its size. */
        CENTER_HORIZONTAL = 1
    }
}
