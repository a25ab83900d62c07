using System.Collections.Generic;

namespace ValleRia.Localization
{
    /// <summary>
    /// Reads the translations of one dictionary format into a dictionary.
    /// </summary>
    public interface ILangParser
    {
        /// <summary>
        /// Adds the translations of the listed languages (all when null) to the dictionary.
        /// </summary>
        void Parse(string _content, IList<string> _langs, ILangDictionary _dic);
    }
}
