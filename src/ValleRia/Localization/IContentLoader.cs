using System.Collections.Generic;

namespace ValleRia.Localization
{
    /// <summary>
    /// Loads translation sources (the content of dictionary files) into a dictionary.
    /// </summary>
    public interface IContentLoader
    {
        /// <summary>
        /// Loads every language of the sources into Localizer.Dictionary.
        /// </summary>
        void Load(params object[] _sources);

        /// <summary>
        /// Loads the listed languages (all when null) of the sources into the dictionary.
        /// </summary>
        void LoadWithLanguages(IList<string> _langs, ILangDictionary _dic, params object[] _sources);

        void LoadSource(IList<string> _langs, ILangDictionary _dic, object _source);
    }
}
