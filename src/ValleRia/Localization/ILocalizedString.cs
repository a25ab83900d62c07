namespace ValleRia.Localization
{
    /// <summary>
    /// A text that carries its own translations (e.g. a resource's title from the backend).
    /// </summary>
    public interface ILocalizedString
    {
        /// <summary>
        /// The text in the language, or null when it has no translation in it.
        /// </summary>
        string GetText(string _lang);
    }
}
