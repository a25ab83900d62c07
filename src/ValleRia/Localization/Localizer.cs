/*
 * The application's translations. Texts are looked up in the current language, then in the
 * default language; a key missing in both goes to the fallback function. Setting CurrentLang to
 * another language raises OnGlobalLanguageChanged so that shown texts can be refreshed.
 */
using System;

namespace ValleRia.Localization
{
    public static class Localizer
    {
        private static ILangDictionary s_dictionary = new LangDictionary();
        private static string s_currentLang;
        private static Func<string, string, string> s_fallback = FallbackFunctions.MissingEntryBrief;

        public static event LanguageChangedHandler OnGlobalLanguageChanged;

        /// <summary>
        /// The dictionary the content loaders fill.
        /// </summary>
        public static ILangDictionary Dictionary
        {
            get { return s_dictionary; }
        }

        /// <summary>
        /// The language texts are shown in; the default language until set.
        /// </summary>
        public static string CurrentLang
        {
            get { return s_currentLang ?? LocalizerConfig.DefaultLang; }
            set
            {
                string prev = CurrentLang;
                s_currentLang = value;
                if (prev != value && OnGlobalLanguageChanged != null)
                {
                    OnGlobalLanguageChanged(s_dictionary, value, prev);
                }
            }
        }

        /// <summary>
        /// Gives the text for keys without translation: called with the key and the language.
        /// </summary>
        public static void SetFallbackFunc(Func<string, string, string> _fallback)
        {
            s_fallback = _fallback;
        }

        /// <summary>
        /// The text of the key in the language (the current one when null).
        /// </summary>
        public static string GetText(string _key, string _lang = null)
        {
            string lang = _lang ?? CurrentLang;
            string text = s_dictionary.GetText(_key, lang);
            if (text == null)
            {
                text = s_dictionary.GetText(_key, LocalizerConfig.DefaultLang);
            }
            return text ?? s_fallback(_key, lang);
        }

        public static string GetTextInDefaultLang(string _key)
        {
            return GetText(_key, LocalizerConfig.DefaultLang);
        }

        /// <summary>
        /// The text of the key in the current language with the arguments put in its
        /// string.Format placeholders.
        /// </summary>
        public static string GetFormattedText(string _key, params object[] _args)
        {
            return string.Format(GetText(_key), _args);
        }
    }
}
