using ValleRia.Localization;

namespace ValleRia.Unity.Localization
{
    /// <summary>
    /// The content loader for translations shipped in the app's resources: their text is loaded
    /// into Localizer.Dictionary at once.
    /// </summary>
    public static class ContentLoader
    {
        private static IContentLoader s_loader;

        public static IContentLoader Loader
        {
            get
            {
                if (s_loader == null)
                {
                    s_loader = new StandardContentLoader();
                }
                return s_loader;
            }
        }
    }
}
