namespace ValleRia.Localization
{
    /// <summary>
    /// Rewrites each translation as it is loaded (e.g. markup into characters).
    /// </summary>
    public interface ITranslationProcessor
    {
        string ProcessTranslation(string _translation, string _lang, string _word);
    }
}
