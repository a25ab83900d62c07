using System.Collections.Generic;

namespace ValleRia.Localization
{
    /// <summary>
    /// Translations by language and key.
    /// </summary>
    public interface ILangDictionary
    {
        /// <summary>
        /// The languages that have at least one translation.
        /// </summary>
        ICollection<string> Languages { get; }

        /// <summary>
        /// The translation of the key in the language, or null when there is none.
        /// </summary>
        string GetText(string _key, string _lang);

        bool HasText(string _key, string _lang);

        void SetText(string _key, string _lang, string _text);
    }
}
