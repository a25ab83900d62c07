/*
 * Reads the standard dictionary format: a JSON object with one object per language code, each
 * mapping keys to texts: { "en": { "msgOK": "OK" }, "de": { "msgOK": "OK" } }. Every text passes
 * through LocalizerConfig.ContentPreprocessor when one is set.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace ValleRia.Localization
{
    public class JsonLangParser : ILangParser
    {
        public void Parse(string _content, IList<string> _langs, ILangDictionary _dic)
        {
            JsonDocumentOptions options = new JsonDocumentOptions();
            options.CommentHandling = JsonCommentHandling.Skip;
            options.AllowTrailingCommas = true;
            using (JsonDocument doc = JsonDocument.Parse(_content, options))
            {
                foreach (JsonProperty lang in doc.RootElement.EnumerateObject())
                {
                    if (_langs != null && !_langs.Contains(lang.Name))
                    {
                        continue;
                    }
                    foreach (JsonProperty entry in lang.Value.EnumerateObject())
                    {
                        string text = entry.Value.GetString();
                        if (LocalizerConfig.ContentPreprocessor != null)
                        {
                            text = LocalizerConfig.ContentPreprocessor.ProcessTranslation(text, lang.Name, entry.Name);
                        }
                        _dic.SetText(entry.Name, lang.Name, text);
                    }
                }
            }
        }
    }
}
