/*
 * Replaces every literal "[n]" in a translation with a newline, so "A[n]B" becomes two lines; the
 * language and word arguments are ignored.
 */
using System;
using ValleRia.Localization;

public class LangContentPreprocessor : ITranslationProcessor {

    public LangContentPreprocessor() {

    }

    public string ProcessTranslation(string _translation, string _lang, string _word) {
        return _translation.Replace("[n]", "\n");
    }
}
