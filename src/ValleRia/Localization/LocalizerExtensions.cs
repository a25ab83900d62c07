namespace ValleRia.Localization
{
    /// <summary>
    /// Localizer lookups written on the key: "msgOK".Translated().
    /// </summary>
    public static class LocalizerExtensions
    {
        /// <summary>
        /// The key's text in the language (the current one when null).
        /// </summary>
        public static string Translated(this string _key, string _lang = null)
        {
            return Localizer.GetText(_key, _lang);
        }

        public static string TranslatedIn(this string _key, string _lang)
        {
            return Localizer.GetText(_key, _lang);
        }

        public static string TranslatedFormatted(this string _key, params object[] _args)
        {
            return Localizer.GetFormattedText(_key, _args);
        }
    }
}
