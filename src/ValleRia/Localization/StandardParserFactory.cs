using System;

namespace ValleRia.Localization
{
    /// <summary>
    /// Parser factory for the standard dictionary format, JSON text (see JsonLangParser).
    /// </summary>
    public class StandardParserFactory : IParserFactory
    {
        public ILangParser GetParser(object _source)
        {
            if (!(_source is string))
            {
                throw new NotSupportedException("Translation sources are dictionary texts, not " + _source);
            }
            return new JsonLangParser();
        }
    }
}
