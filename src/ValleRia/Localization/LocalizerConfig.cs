namespace ValleRia.Localization
{
    /// <summary>
    /// Settings of the localization: the default language, whose texts stand in for missing
    /// ones, and the processor every loaded translation goes through (none by default).
    /// </summary>
    public static class LocalizerConfig
    {
        public static string DefaultLang = "en";

        public static ITranslationProcessor ContentPreprocessor;
    }
}
