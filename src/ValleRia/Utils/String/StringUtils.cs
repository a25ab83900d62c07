/*
 * Converts between strings and other values. It parses booleans and number kinds, splits delimited
 * text into typed lists or nested lists via TypeUtils.Convert, and joins collections and pairs
 * back into delimited text. It also reshapes casing and hashes text to hex. The static constructor
 * runs InitAOT once, before the first member is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ValleRia.Utils.Type;
using ValleRia.StlAbstraction.Crypto;

namespace ValleRia.Utils.String
{
  public static class StringUtils
  {
    /// <summary>
    /// Only null or empty input returns the fallback. Otherwise the trimmed, lower-cased text must
    /// be "true" or "1"; anything else, including "yes" or whitespace-only input, gives false.
    /// </summary>
    public static bool ToBool(string _str, bool _fallback = false)
    {
      if (string.IsNullOrEmpty(_str))
      {
        return _fallback;
      }

      switch (_str.Trim().ToLower())
      {
      case "true":
      case "1":
        return true;
      default:
        return false;
      }
    }

    /// <summary>
    /// Checks whether or not a string is formatted as something that can be
    /// parsed to a number, and if so, also checks what kind of number it is
    /// (Integer or Decimal).
    /// </summary>
    /// <remarks>
    /// This is informally inspired by:
    /// https://stackoverflow.com/questions/894263/identify-string-is-a-number
    /// </remarks>
    /// <param name="_str">The string to analyze.</param>
    public static NumberType GetNumberType(string _str)
    {
      // _str must not be null. The float test runs first, so "1e5" or "3000000000" parse as float
      // but not as int and come back as DECIMAL, while "42" is INT. Both parses use the current
      // culture.
      _str = _str.Trim();

      float parsedAsFloat;
      bool parse = float.TryParse(_str, out parsedAsFloat);
      if (!parse)
      {
        return NumberType.NOT_A_NUMBER;
      }

      int parsedAsInt;
      bool isInt = int.TryParse(_str, out parsedAsInt);
      if (isInt)
      {
        return NumberType.INT;
      }

      return NumberType.DECIMAL;
    }

    public static IEnumerable<IEnumerable<T>> Split<T>(string _serialized, char _delimiter1, char _delimiter2, StringSplitOptions _options = StringSplitOptions.RemoveEmptyEntries)
    {
      return Split<T>(_serialized, _delimiter1.ToString(), _delimiter2.ToString(), _options);
    }

    /// <summary>
    /// The outer split honours _options, but the inner split always drops empties, so with '|' and
    /// ',' the text "1,,2|3" becomes [[1,2],[3]]. Every element passes through TypeUtils.Convert,
    /// and all rows are built before returning.
    /// </summary>
    public static IEnumerable<IEnumerable<T>> Split<T>(string _serialized, string _delimiter1, string _delimiter2, StringSplitOptions _options = StringSplitOptions.RemoveEmptyEntries)
    {
      var matrix = new List<IEnumerable<T>>();

      var array = _serialized.Split(new string[] { _delimiter1 }, _options).AsEnumerable();
      foreach (var item in array)
      {
        var arr = item.Split(new string[] { _delimiter2 }, StringSplitOptions.RemoveEmptyEntries);
        var items = new List<T>();
        foreach (var e in arr)
        {
          items.Add(TypeUtils.Convert<T>(e));
        }
        matrix.Add(items);
      }

      return matrix.AsEnumerable();
    }

    public static IEnumerable<IEnumerable<string>> Split(string _serialized, string _delimiter1, string _delimiter2, StringSplitOptions _options = StringSplitOptions.RemoveEmptyEntries)
    {
      return Split<string>(_serialized, _delimiter1, _delimiter2, _options);
    }

    public static IEnumerable<T> Split<T>(string _serialized, char _delimiter, StringSplitOptions _options = StringSplitOptions.RemoveEmptyEntries)
    {
      return Split<T>(_serialized, new string(new char[] { _delimiter }), _options);
    }

    public static IEnumerable<string> Split(string _serialized, char _delimiter, StringSplitOptions _options = StringSplitOptions.RemoveEmptyEntries)
    {
      return Split<string>(_serialized, _delimiter, _options);
    }

    /// <summary>
    /// Extension on string. Elements go through TypeUtils.Convert rather than this class's Convert,
    /// so Split&lt;DateTime&gt; parses date text instead of a UNIX timestamp. A non-numeric element
    /// for a numeric T throws at once.
    /// </summary>
    public static IEnumerable<T> Split<T>(this string _serialized, string _delimiter, StringSplitOptions _options = StringSplitOptions.RemoveEmptyEntries)
    {
      List<string> _array = _serialized.Split(new string[] { _delimiter }, _options).ToList();

      var list = new List<T>();
      foreach (string element in _array)
      {
        list.Add(TypeUtils.Convert<T>(element));
      }

      return list;
    }

    public static IEnumerable<string> Split(string _serialized, string _delimiter, StringSplitOptions _options = StringSplitOptions.RemoveEmptyEntries)
    {
      return Split<string>(_serialized, _delimiter, _options);
    }

    public static string Join(this IEnumerable<string> _items, string _delimiter)
    {
      return string.Join(_delimiter, _items.ToArray());
    }

    /// <summary>
    /// Every item must be non-null, because each is rendered with ToString.
    /// </summary>
    public static string Join(IEnumerable _items, string _delimiter)
    {
      return string.Join(_delimiter, _items.Cast<object>().ToList().ConvertAll(item => item.ToString()).ToArray());
    }

    /// <summary>
    /// Each pair becomes First + _delimiter2 + Second, and the pairs are joined by _delimiter1:
    /// with ";" and "=", the pairs (a,1),(b,2) give "a=1;b=2".
    /// </summary>
    public static string Join(IEnumerable<IPair<object, object>> _items, string _delimiter1, string _delimiter2)
    {
      return string.Join(_delimiter1, _items
          .ToList()
          .ConvertAll(pair => pair.First.ToString() + _delimiter2 + pair.Second.ToString())
          .ToArray());
    }

    public static string Join(IEnumerable<IPair<string, string>> _items, string _delimiter1, string _delimiter2)
    {
      return string.Join(_delimiter1, _items
          .ToList()
          .ConvertAll(pair => pair.First + _delimiter2 + pair.Second)
          .ToArray());
    }

    /// <summary>
    /// Inner sequences resolve to the IEnumerable&lt;string&gt; extension overload:
    /// [["a","b"],["c"]] with "|" and "," gives "a,b|c".
    /// </summary>
    public static string Join(IEnumerable<IEnumerable<string>> _items, string _delimiter1, string _delimiter2)
    {
      return string.Join(_delimiter1, _items
          .ToList()
          .ConvertAll(item => Join(item, _delimiter2))
          .ToArray());
    }

    /// <summary>
    /// The cast sends each row through the non-generic overload, so elements are rendered with
    /// ToString.
    /// </summary>
    public static string Join(IEnumerable<IEnumerable<object>> _items, string _delimiter1, string _delimiter2)
    {
      return string.Join(_delimiter1, _items
          .ToList()
          .ConvertAll(item => Join((IEnumerable)item, _delimiter2))
          .ToArray());
    }

    /// <summary>
    /// Types not tested here fall through and return default(T), whatever the input. DateTime
    /// expects an integer string, which is handed to DateUtils.dateFromUNIXTimestamp. byte[] is the
    /// UTF-8 encoding of the text, not parsed digits.
    /// </summary>
    public static T Convert<T>(string _str)
    {
      object value = default(T);

      if (typeof(T) == typeof(string))
      {
        value = _str;
      }
      else if (typeof(T) == typeof(short))
      {
        value = System.Convert.ToInt16(_str);
      }
      else if (typeof(T) == typeof(int))
      {
        value = System.Convert.ToInt32(_str);
      }
      else if (typeof(T) == typeof(long))
      {
        value = System.Convert.ToInt64(_str);
      }
      else if (typeof(T) == typeof(ushort))
      {
        value = System.Convert.ToUInt16(_str);
      }
      else if (typeof(T) == typeof(uint))
      {
        value = System.Convert.ToUInt32(_str);
      }
      else if (typeof(T) == typeof(ulong))
      {
        value = System.Convert.ToUInt64(_str);
      }
      else if (typeof(T) == typeof(float))
      {
        value = System.Convert.ToSingle(_str);
      }
      else if (typeof(T) == typeof(double))
      {
        value = System.Convert.ToDouble(_str);
      }
      else if (typeof(T) == typeof(byte[]))
      {
        value = Encoding.UTF8.GetBytes(_str);
      }
      else if (typeof(T) == typeof(DateTime))
      {
        value = Date.DateUtils.dateFromUNIXTimestamp(System.Convert.ToInt64(_str));
      }

      return (T)value;
    }

    /// <summary>
    /// The first alternative splits an acronym from a following word, and the second splits a
    /// lowercase letter or digit from a capital: "HTTPServerError" with "_" gives
    /// "HTTP_Server_Error".
    /// </summary>
    public static string PascalCaseToSeparated(string _original, string _separator)
    {
      string pattern = "([A-Z])([A-Z][a-z])|([a-z0-9])([A-Z])";
      return Regex.Replace(_original, pattern, "$1$3" + _separator + "$2$4");
    }

    public static string CapitalizeFirst(string _str)
    {
      if (string.IsNullOrEmpty(_str))
      {
        return _str;
      }
      if (_str.Length == 1)
      {
        return _str.ToUpper();
      }

      // Only the first character is upper-cased and the rest is kept, so "hELLO" becomes "HELLO".
      return _str.Substring(0, 1).ToUpper() + _str.Substring(1);
    }

    /// <summary>
    /// Allows you to perform a memory-based stream containing the characters
    /// from a UTF-8 encoded string.
    /// </summary>
    /// <returns>UTF-8 encoded stream.</returns>
    /// <param name="_str">String to convert to a stream.</param>
    public static Stream GetStream(string _str)
    {
      // StreamWriter writes UTF-8 here. Disposing the writer would close the memory stream, so it
      // is only flushed; the stream is then rewound so that readers start at the first byte.
      MemoryStream stream = new MemoryStream();
      StreamWriter writer = new StreamWriter(stream);

      writer.Write(_str);
      writer.Flush();
      stream.Position = 0;
      return stream;
    }

    public static string GetMD5(string _str)
    {
      using (Stream stream = GetStream(_str))
      {
        return GetMD5(stream);
      }
    }

    /// <summary>
    /// The stream is rewound first, so the hash always covers the whole stream, and the stream must
    /// be seekable. Each hash byte becomes two lowercase hex digits, e.g. 10 gives "0a".
    /// </summary>
    public static string GetMD5(Stream _stream)
    {
      ICryptoServiceProvider provider = CryptoServiceProviderFactoryMethod.Create().Create();

      _stream.Position = 0;
      byte[] hash = provider.MD5ComputeHash(_stream);

      var stringBuilder = new StringBuilder();
      foreach (byte b in hash)
      {
        stringBuilder.Append(b.ToString("x2"));
      }
      return stringBuilder.ToString();
    }

    static StringUtils()
    {
      InitAOT();
    }

    /// <summary>
    /// Calls each generic Split instantiation for thirteen element types with empty input, in both
    /// the two-delimiter and one-delimiter forms. An empty string yields no entries, so nothing is
    /// converted; the calls only run the generic code paths for those types.
    /// </summary>
    static void InitAOT()
    {
      var x1 = Split<string>(string.Empty, '|', ',').ToList();
      var x2 = Split<int>(string.Empty, '|', ',').ToList();
      var x3 = Split<long>(string.Empty, '|', ',').ToList();
      var x4 = Split<short>(string.Empty, '|', ',').ToList();
      var x5 = Split<uint>(string.Empty, '|', ',').ToList();
      var x6 = Split<ulong>(string.Empty, '|', ',').ToList();
      var x7 = Split<bool>(string.Empty, '|', ',').ToList();
      var x8 = Split<ushort>(string.Empty, '|', ',').ToList();
      var x9 = Split<byte>(string.Empty, '|', ',').ToList();
      var x10 = Split<sbyte>(string.Empty, '|', ',').ToList();
      var x11 = Split<decimal>(string.Empty, '|', ',').ToList();
      var x12 = Split<float>(string.Empty, '|', ',').ToList();
      var x13 = Split<double>(string.Empty, '|', ',').ToList();

      var y = x1.Count + x2.Count + x3.Count + x4.Count + x5.Count + x6.Count + x7.Count + x8.Count + x9.Count + x10.Count + x11.Count + x12.Count + x13.Count;
      if (y == 0) { }

      var x1_ = Split<string>(string.Empty, ',').ToList();
      var x2_ = Split<int>(string.Empty, ',').ToList();
      var x3_ = Split<long>(string.Empty, ',').ToList();
      var x4_ = Split<short>(string.Empty, ',').ToList();
      var x5_ = Split<uint>(string.Empty, ',').ToList();
      var x6_ = Split<ulong>(string.Empty, ',').ToList();
      var x7_ = Split<bool>(string.Empty, ',').ToList();
      var x8_ = Split<ushort>(string.Empty, ',').ToList();
      var x9_ = Split<byte>(string.Empty, ',').ToList();
      var x10_ = Split<sbyte>(string.Empty, ',').ToList();
      var x11_ = Split<decimal>(string.Empty, ',').ToList();
      var x12_ = Split<float>(string.Empty, ',').ToList();
      var x13_ = Split<double>(string.Empty, ',').ToList();

      var z = x1_.Count + x2_.Count + x3_.Count + x4_.Count + x5_.Count + x6_.Count + x7_.Count + x8_.Count + x9_.Count + x10_.Count + x11_.Count + x12_.Count + x13_.Count;
      if (z == 0) { }
    }
  }
}
