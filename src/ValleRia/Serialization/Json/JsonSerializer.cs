/*
 * JSON form of ISerializer, built on System.Text.Json. Serialize writes dictionaries as objects
 * (keys as text), other enumerables as arrays, ISerializable objects as their serialization data
 * and enums as their names; Deserialize gives back plain data, with integral numbers as long and
 * the others as double.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace ValleRia.Serialization.Json
{
	public class JsonSerializer : ISerializer
	{
		public JsonSerializer()
		{
		}

		public string Serialize(object _obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				// The writer is disposed, which flushes it, before the stream is read. Reading the
				// stream inside this block could miss output that is still buffered.
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					Write(writer, _obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public object Deserialize(string _text)
		{
			using (JsonDocument doc = JsonDocument.Parse(_text))
			{
				// The document is disposed when this returns, so ToPlain copies every value into
				// new objects instead of keeping JsonElements.
				return ToPlain(doc.RootElement);
			}
		}

		private void Write(Utf8JsonWriter _writer, object _obj)
		{
			if (_obj == null)
			{
				_writer.WriteNullValue();
			}
			else if (_obj is ISerializable)
			{
				// Only the data is written, so the object's type does not appear in the output.
				Write(_writer, ((ISerializable)_obj).GetSerializationData().Data);
			}
			else if (_obj is SerializationData)
			{
				Write(_writer, ((SerializationData)_obj).Data);
			}
			else if (_obj is string || _obj is char || _obj is Enum)
			{
				// Enums are written by name and chars as one-character strings, and Deserialize
				// returns both as strings.
				_writer.WriteStringValue(_obj.ToString());
			}
			else if (_obj is bool)
			{
				_writer.WriteBooleanValue((bool)_obj);
			}
			else if (_obj is DateTime)
			{
				// DateTime is written as round-trip ("o") text and comes back from Deserialize as
				// a string.
				_writer.WriteStringValue(((DateTime)_obj).ToString("o", CultureInfo.InvariantCulture));
			}
			else if (_obj is float || _obj is double || _obj is decimal)
			{
				// float, double and decimal all become double, so a decimal with more precision
				// than a double holds is rounded.
				_writer.WriteNumberValue(Convert.ToDouble(_obj, CultureInfo.InvariantCulture));
			}
			else if (_obj is ulong)
			{
				// ulong needs its own branch because values above long.MaxValue do not fit
				// Convert.ToInt64. On reading, such a value fails TryGetInt64 and comes back as
				// double.
				_writer.WriteNumberValue((ulong)_obj);
			}
			else if (_obj is IConvertible && IsIntegral(_obj))
			{
				_writer.WriteNumberValue(Convert.ToInt64(_obj, CultureInfo.InvariantCulture));
			}
			else if (_obj is IDictionary)
			{
				_writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)_obj)
				{
					// Keys become text with the invariant culture, so the int key 1 and the string
					// key "1" both write as "1".
					_writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					Write(_writer, entry.Value);
				}
				_writer.WriteEndObject();
			}
			else if (_obj is IEnumerable)
			{
				// Strings and dictionaries are enumerable as well, which is why they are tested
				// before this branch.
				_writer.WriteStartArray();
				foreach (object item in (IEnumerable)_obj)
				{
					Write(_writer, item);
				}
				_writer.WriteEndArray();
			}
			else
			{
				throw new NotSupportedException("Cannot serialize an object of type " + _obj.GetType());
			}
		}

		private static bool IsIntegral(object _obj)
		{
			// Floating types, ulong and char are handled earlier, so these are the types left, and
			// each fits in a long.
			return _obj is int || _obj is long || _obj is short || _obj is byte || _obj is sbyte || _obj is uint || _obj is ushort;
		}

		private static object ToPlain(JsonElement _element)
		{
			switch (_element.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty prop in _element.EnumerateObject())
				{
					dict[prop.Name] = ToPlain(prop.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in _element.EnumerateArray())
				{
					list.Add(ToPlain(item));
				}
				return list;
			case JsonValueKind.String:
				return _element.GetString();
			case JsonValueKind.Number:
				long l;
				// Whole numbers in long range come back as long, for example 3 gives 3L, while 3.5
				// or 1e30 come back as double.
				if (_element.TryGetInt64(out l))
				{
					return l;
				}
				return _element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				// Null and any other kind of value map to null.
				return null;
			}
		}
	}
}
