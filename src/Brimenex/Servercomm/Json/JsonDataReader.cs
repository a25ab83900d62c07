/*
 * Reads JSON text into plain data: objects become Dictionary<string, object>, arrays
 * List<object>, strings string, whole numbers long, other numbers double, true/false bool and
 * null null. This is the form the answer parsers and the domain factories work on. The Get*
 * helpers read one field of such an object with a fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Brimenex.Content.Core.Parser;

namespace Brimenex.Servercomm.Json
{
	public static class JsonDataReader
	{
		private static readonly ValleRia.Serialization.Json.JsonSerializer s_serializer = new ValleRia.Serialization.Json.JsonSerializer();

		/// <summary>
		/// Returns the data of the JSON text; throws a FormatException when it is no valid JSON.
		/// </summary>
		public static object Parse(string _json)
		{
			try
			{
				return s_serializer.Deserialize(_json);
			}
			catch(JsonException e)
			{
				throw new FormatException("Invalid JSON: " + e.Message, e);
			}
		}

		public static IDictionary<string, object> GetObject(IDictionary<string, object> _data, string _key)
		{
			return ContextParserUtils.Get(_data, _key) as IDictionary<string, object>;
		}

		public static IList<object> GetList(IDictionary<string, object> _data, string _key)
		{
			return ContextParserUtils.Get(_data, _key) as IList<object>;
		}

		/// <summary>
		/// Reads a string field; numbers and booleans are given in their invariant text.
		/// </summary>
		public static string GetString(IDictionary<string, object> _data, string _key, string _fallback)
		{
			object value;
			if(_data == null || !_data.TryGetValue(_key, out value) || value == null || value is IDictionary<string, object> || value is IList<object>)
			{
				return _fallback;
			}
			return ToText(value);
		}

		public static double GetNumber(IDictionary<string, object> _data, string _key, double _fallback)
		{
			object value;
			if(_data == null || !_data.TryGetValue(_key, out value) || value == null)
			{
				return _fallback;
			}
			double number;
			if(value is long || value is double)
			{
				return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			if(value is string && double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return number;
			}
			return _fallback;
		}

		public static string ToText(object _value)
		{
			if(_value is bool)
			{
				return (bool)_value ? "true" : "false";
			}
			return System.Convert.ToString(_value, CultureInfo.InvariantCulture);
		}
	}
}
