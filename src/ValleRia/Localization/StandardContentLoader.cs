/*
 * Parses sources in the order given into one dictionary, each with the parser the factory picks
 * for it. With LangDictionary, a later source overwrites keys an earlier one set. Load fills
 * Localizer.Dictionary with every language.
 */
using System.Collections.Generic;

namespace ValleRia.Localization
{
    /// <summary>
    /// Loads translation sources one after the other on the calling thread, each with the parser
    /// its factory chooses.
    /// </summary>
    public class StandardContentLoader : IContentLoader
    {
        private IParserFactory m_factory;

        public StandardContentLoader(IParserFactory _factory)
        {
            m_factory = _factory;
        }

        public StandardContentLoader() : this(new StandardParserFactory())
        {
        }

        public void Load(params object[] _sources)
        {
            LoadWithLanguages(null, Localizer.Dictionary, _sources);
        }

        public virtual void LoadWithLanguages(IList<string> _langs, ILangDictionary _dic, params object[] _sources)
        {
            foreach (object source in _sources)
            {
                LoadSource(_langs, _dic, source);
            }
        }

        public virtual void LoadSource(IList<string> _langs, ILangDictionary _dic, object _source)
        {
            // The source is cast to string, so a source of any other type throws
            // InvalidCastException.
            m_factory.GetParser(_source).Parse((string)_source, _langs, _dic);
        }
    }
}
