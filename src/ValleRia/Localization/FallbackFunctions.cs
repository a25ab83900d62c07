namespace ValleRia.Localization
{
    /// <summary>
    /// Ready-made answers for keys that have no translation, for Localizer.SetFallbackFunc.
    /// </summary>
    public static class FallbackFunctions
    {
        /// <summary>
        /// The key in brackets, short enough for any label and easy to spot.
        /// </summary>
        public static string MissingEntryBrief(string _key, string _lang)
        {
            return "[" + _key + "]";
        }
    }
}
