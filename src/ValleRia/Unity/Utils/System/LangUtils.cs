/*
 * Derives the interface language and number formatting from the system language that Unity
 * reports. LanguageCode maps that language to a two-letter code, ThousandsSeparator picks a group
 * separator from the code, and NumberFormat clones the invariant number format with that
 * separator. Reading NumberFormat first therefore fills all three caches. Each cached value is
 * computed on first read and kept for the life of the process, so a later change of device
 * language is not seen.
 */
namespace ValleRia.Unity.Utils.System
{
	public static class LangUtils
	{
		/// <summary>
		/// Null means not yet computed. The ?? assignment fills it on first read.
		/// </summary>
		static string s_language = null;
		public static string LanguageCode {
			get {
				return s_language ?? (s_language = GetLanguageCode());
			}
		}

		static string s_thousandSeparator = null;
		public static string ThousandsSeparator {
			get {
				return s_thousandSeparator ?? (s_thousandSeparator = GetThousandsSeparator());
			}
		}

		static global::System.Globalization.NumberFormatInfo s_numberFormatInfo = null;
		public static global::System.Globalization.NumberFormatInfo NumberFormat
		{
			get
			{
				return s_numberFormatInfo ?? (s_numberFormatInfo = GetNumberFormatInfo());
			}
		}

		/// <summary>
		/// Public and uncached, so each call reads Application.systemLanguage again. Languages
		/// without a case, including Unknown, fall back to "en".
		/// </summary>
		public static string GetLanguageCode()
		{
			switch(UnityEngine.Application.systemLanguage){
			case UnityEngine.SystemLanguage.Afrikaans:
				return "af";
			case UnityEngine.SystemLanguage.Arabic:
				return "ar";
			case UnityEngine.SystemLanguage.Basque:
				return "eu";
			case UnityEngine.SystemLanguage.Belarusian:
				return "be";
			case UnityEngine.SystemLanguage.Bulgarian:
				return "bg";
			case UnityEngine.SystemLanguage.Catalan:
				return "ca";
			case UnityEngine.SystemLanguage.Chinese:
				return "zh";
			case UnityEngine.SystemLanguage.Czech:
				return "cs";
			case UnityEngine.SystemLanguage.Danish:
				return "da";
			case UnityEngine.SystemLanguage.Dutch:
				return "nl";
			case UnityEngine.SystemLanguage.English:
				return "en";
			case UnityEngine.SystemLanguage.Estonian:
				return "et";
			case UnityEngine.SystemLanguage.Faroese:
				return "fo";
			case UnityEngine.SystemLanguage.Finnish:
				return "fi";
			case UnityEngine.SystemLanguage.French:
				return "fr";
			case UnityEngine.SystemLanguage.German:
				return "de";
			case UnityEngine.SystemLanguage.Greek:
				return "el";
			case UnityEngine.SystemLanguage.Hebrew:
				return "he";
			case UnityEngine.SystemLanguage.Hungarian:
				return "hu";
			case UnityEngine.SystemLanguage.Icelandic:
				return "is";
			case UnityEngine.SystemLanguage.Indonesian:
				return "id";
			case UnityEngine.SystemLanguage.Italian:
				return "it";
			case UnityEngine.SystemLanguage.Japanese:
				return "ja";
			case UnityEngine.SystemLanguage.Korean:
				return "ko";
			case UnityEngine.SystemLanguage.Latvian:
				return "lv";
			case UnityEngine.SystemLanguage.Lithuanian:
				return "lt";
			case UnityEngine.SystemLanguage.Norwegian:
				return "nn";
			case UnityEngine.SystemLanguage.Polish:
				return "pl";
			case UnityEngine.SystemLanguage.Portuguese:
				return "pt";
			case UnityEngine.SystemLanguage.Romanian:
				return "ro";
			case UnityEngine.SystemLanguage.Russian:
				return "ru";
			case UnityEngine.SystemLanguage.SerboCroatian:
				return "sr";
			case UnityEngine.SystemLanguage.Slovak:
				return "sk";
			case UnityEngine.SystemLanguage.Slovenian:
				return "sl";
			case UnityEngine.SystemLanguage.Spanish:
				return "es";
			case UnityEngine.SystemLanguage.Swedish:
				return "sv";
			case UnityEngine.SystemLanguage.Thai:
				return "th";
			case UnityEngine.SystemLanguage.Turkish:
				return "tr";
			case UnityEngine.SystemLanguage.Ukrainian:
				return "uk";
			case UnityEngine.SystemLanguage.Vietnamese:
				return "vi";
			default:
				return "en";
			}
		}

		static string GetThousandsSeparator() {
			// Codes not listed, such as "fr", "sv" or "fi", keep a space.
			string _separator = " ";
			// Switches on the cached LanguageCode, so it triggers language detection if that has
			// not happened yet.
			switch(LanguageCode) {
				case "it":
				case "nn":
				case "es":
				case "ca":
				case "el":
				case "pt":
				case "da":
				case "de":
				case "id":
				case "nl":
				case "ro":
				case "ru":
				case "sl":
				case "tr":
					_separator = ".";
					break;
				case "en":
				case "th":
				case "zh":
				case "he":
				case "ja":
				case "ko":
					_separator = ",";
					break;
				default:
					break;
			}
			return _separator;
		}

		private static global::System.Globalization.NumberFormatInfo GetNumberFormatInfo()
		{
			// Cloned because InvariantCulture's NumberFormat is read-only, and setting its group
			// separator would throw InvalidOperationException. The clone keeps the invariant "."
			// decimal separator unless the group separator is also ".", which switches it to ",".
			global::System.Globalization.NumberFormatInfo _numFormatInfo = 
				(global::System.Globalization.NumberFormatInfo)global::System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
			// Example: Spanish gives "es" and then ".", so 1234567 formatted with "N0" and this
			// format reads "1.234.567".
			_numFormatInfo.NumberGroupSeparator = LangUtils.ThousandsSeparator;
			if (_numFormatInfo.NumberGroupSeparator == ".")
				_numFormatInfo.NumberDecimalSeparator = ",";
			return _numFormatInfo;
		}
	}
}
