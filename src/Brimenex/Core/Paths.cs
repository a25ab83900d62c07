/*
 * Defines the fixed folder names under which Luminus keeps its files, and the helpers that build
 * the full paths. Each helper combines the given writable path, the ROOT folder and one subfolder
 * through PathUtils.Combine. For a writable path W, GetAuthPath returns W, "brimenex" and "auth" joined
 * by that call. The helpers do no checks on the argument, so any null or empty value is passed
 * straight to PathUtils.Combine.
 */
using ValleRia.IO;

namespace Brimenex.Core
{
    /// <summary>
    /// This class holds the static Luminus path layout strings. 
    /// </summary>
    public class Paths
    {
        /// <summary>
        /// The root path.
        /// </summary>
        public const string ROOT = "brimenex";

        /// <summary>
        /// The profiles path.
        /// </summary>
        public const string PROFILES = "profiles";

        /// <summary>
        /// The authentication path.
        /// </summary>
        public const string AUTHENTICATION = "auth";

        /// <summary>
        /// The persistent storage path.
        /// </summary>
        public const string STORAGE = "storage";

        /// <summary>
        /// Gets the profile path.
        /// </summary>
        /// <returns>The profile path.</returns>
        /// <param name="_writablePath">The path to append the profiles path to.</param>
        public static string GetProfilePath(string _writablePath)
        {
            // Combines three parts, with ROOT always placed between the writable path and the
            // profiles folder.
            return PathUtils.Combine(_writablePath, ROOT, PROFILES);
        }

        /// <summary>
        /// Gets the auth path.
        /// </summary>
        /// <returns>The auth path.</returns>
        /// <param name="_writablePath">The path to append the authentication path to.</param>
        public static string GetAuthPath(string _writablePath)
        {
            // The same layout as the profile path, with the authentication folder in place of the
            // profiles folder.
            return PathUtils.Combine(_writablePath, ROOT, AUTHENTICATION);
        }

        /// <summary>
        /// Gets the persistent storage path.
        /// </summary>
        /// <returns>The persistent storage path.</returns>
        /// <param name="_writablePath">The path to append the persistent storage path to.</param>
        public static string GetPersistentStoragePath(string _writablePath)
        {
            // The same layout as the profile path, with the storage folder in place of the
            // profiles folder.
            return PathUtils.Combine(_writablePath, ROOT, STORAGE);
        }

    }
}
