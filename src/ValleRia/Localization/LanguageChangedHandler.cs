namespace ValleRia.Localization
{
    /// <summary>
    /// Called when Localizer.CurrentLang changes, with the dictionary and both languages.
    /// </summary>
    public delegate void LanguageChangedHandler(ILangDictionary _dic, string _newLang, string _prevLang);
}
