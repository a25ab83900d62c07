using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ValleRia.Collections
{
  /// <summary>
  /// Readable dumps of collections for logs, and random picks and shuffles.
  /// </summary>
  public static class CollectionExtensions
  {
    /// <summary>
    /// "[a, b, c]"; nested collections are dumped too.
    /// </summary>
    public static string Dump<T>(this IEnumerable<T> _items)
    {
      if (_items == null)
      {
        return "null";
      }
      return "[" + string.Join(", ", _items.Select(item => DumpValue(item)).ToArray()) + "]";
    }

    /// <summary>
    /// "{key: value, ...}".
    /// </summary>
    public static string Dump<TKey, TValue>(this IDictionary<TKey, TValue> _dict)
    {
      if (_dict == null)
      {
        return "null";
      }
      return "{" + string.Join(", ", _dict.Select(pair => DumpValue(pair.Key) + ": " + DumpValue(pair.Value)).ToArray()) + "}";
    }

    private static string DumpValue(object _value)
    {
      if (_value == null)
      {
        return "null";
      }
      if (_value is string)
      {
        return (string)_value;
      }
      if (_value is IDictionary)
      {
        var builder = new StringBuilder("{");
        bool first = true;
        foreach (DictionaryEntry entry in (IDictionary)_value)
        {
          builder.Append(first ? "" : ", ").Append(DumpValue(entry.Key)).Append(": ").Append(DumpValue(entry.Value));
          first = false;
        }
        return builder.Append("}").ToString();
      }
      if (_value is IEnumerable)
      {
        return ((IEnumerable)_value).Cast<object>().Dump();
      }
      return _value.ToString();
    }

    /// <summary>
    /// One item picked at random.
    /// </summary>
    public static T GetRandom<T>(this IEnumerable<T> _items, Random _random)
    {
      var list = _items.ToList();
      return list[_random.Next(list.Count)];
    }

    /// <summary>
    /// _count different items picked at random (all of them when there are fewer).
    /// </summary>
    public static IEnumerable<T> GetRandom<T>(this IEnumerable<T> _items, int _count, Random _random)
    {
      return _items.GetShuffled(_random).Take(Math.Max(0, _count)).ToList();
    }

    /// <summary>
    /// The items in a random order (Fisher-Yates).
    /// </summary>
    public static IEnumerable<T> GetShuffled<T>(this IEnumerable<T> _items, Random _random)
    {
      var list = _items.ToList();
      for (int i = list.Count - 1; i > 0; i--)
      {
        int j = _random.Next(i + 1);
        T tmp = list[i];
        list[i] = list[j];
        list[j] = tmp;
      }
      return list;
    }
  }
}
