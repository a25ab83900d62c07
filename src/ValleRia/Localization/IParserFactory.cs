namespace ValleRia.Localization
{
    /// <summary>
    /// Chooses the parser for a translation source.
    /// </summary>
    public interface IParserFactory
    {
        ILangParser GetParser(object _source);
    }
}
