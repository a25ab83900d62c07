/*
 * Stores translations as a map from language to a map from key to text. SetText creates a
 * language's inner map the first time that language is used, so Languages lists only languages
 * that have had a key set. GetText returns null for a null language, a missing language or a
 * missing key, and HasText is just that null check.
 */
using System.Collections.Generic;

namespace ValleRia.Localization
{
    /// <summary>
    /// In-memory ILangDictionary; setting a key again replaces its translation.
    /// </summary>
    public class LangDictionary : ILangDictionary
    {
        private IDictionary<string, IDictionary<string, string>> m_texts;

        public LangDictionary()
        {
            m_texts = new Dictionary<string, IDictionary<string, string>>();
        }

        public ICollection<string> Languages
        {
            get { return m_texts.Keys; }
        }

        public string GetText(string _key, string _lang)
        {
            IDictionary<string, string> texts;
            string text;
            if (_lang != null && m_texts.TryGetValue(_lang, out texts) && texts.TryGetValue(_key, out text))
            {
                return text;
            }
            return null;
        }

        public bool HasText(string _key, string _lang)
        {
            return GetText(_key, _lang) != null;
        }

        public void SetText(string _key, string _lang, string _text)
        {
            IDictionary<string, string> texts;
            if (!m_texts.TryGetValue(_lang, out texts))
            {
                texts = new Dictionary<string, string>();
                m_texts[_lang] = texts;
            }
            texts[_key] = _text;
        }
    }
}
