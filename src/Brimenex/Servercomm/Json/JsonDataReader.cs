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

namespace Brimenex.Servercomm.Json
{
	public static class JsonDataReader
	{
		/// <summary>
		/// Returns the data of the JSON text; throws a FormatException when it is no valid JSON.
		/// </summary>
		public static object Parse(string _json)
		{
			try
			{
				using(JsonDocument doc = JsonDocument.Parse(_json))
				{
					return Convert(doc.RootElement);
				}
			}
			catch(JsonException e)
			{
				throw new FormatException("Invalid JSON: " + e.Message, e);
			}
		}

		private static object Convert(JsonElement _element)
		{
			switch(_element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> obj = new Dictionary<string, object>();
					foreach(JsonProperty property in _element.EnumerateObject())
					{
						obj[property.Name] = Convert(property.Value);
					}
					return obj;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach(JsonElement item in _element.EnumerateArray())
					{
						list.Add(Convert(item));
					}
					return list;
				case JsonValueKind.String:
					return _element.GetString();
				case JsonValueKind.Number:
					long whole;
					if(_element.TryGetInt64(out whole))
					{
						return whole;
					}
					return _element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static IDictionary<string, object> GetObject(IDictionary<string, object> _data, string _key)
		{
			object value;
			if(_data != null && _data.TryGetValue(_key, out value))
			{
				return value as IDictionary<string, object>;
			}
			return null;
		}

		public static IList<object> GetList(IDictionary<string, object> _data, string _key)
		{
			object value;
			if(_data != null && _data.TryGetValue(_key, out value))
			{
				return value as IList<object>;
			}
			return null;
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
