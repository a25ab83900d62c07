/*
 * Converts an object to one of fourteen listed types with System.Convert, choosing the call by
 * comparing typeof(T). The static constructor first runs a set of sample conversions.
 */
using System;

namespace ValleRia.Utils.Type
{
  public static class TypeUtils
  {
    static TypeUtils()
    {
      InitAOT();
    }

    /// <summary>
    /// Each call converts a real sample value, so the conversion code for those types runs once
    /// when the class is first used.
    /// </summary>
    private static void InitAOT()
    {
      Convert<bool>(0);
      Convert<byte>(0);
      Convert<DateTime>("6/6/1980");
      Convert<decimal>(1);
      Convert<double>(1);
      Convert<short>(1);
      Convert<int>(1);
      Convert<long>(1);
      Convert<sbyte>(0);
      Convert<float>(0);
      Convert<string>(0);
      Convert<ushort>(0);
      Convert<uint>(0);
      Convert<ushort>(0);
    }

    /// <summary>
    /// System.Convert rules apply. A null input gives zero or false for the numeric and bool types,
    /// and out-of-range numbers throw OverflowException (byte from 300). bool accepts only
    /// "True"/"False" text, so "1" as a string throws where StringUtils.ToBool would return true.
    /// Unlisted T returns default(T).
    /// </summary>
    public static T Convert<T>(object _obj)
    {
      object value = default(T);

      if (typeof(T) == typeof(bool))
      {
        value = System.Convert.ToBoolean(_obj);
      }
      else if (typeof(T) == typeof(byte))
      {
        value = System.Convert.ToByte(_obj);
      }
      else if (typeof(T) == typeof(DateTime))
      {
        value = System.Convert.ToDateTime(_obj);
      }
      else if (typeof(T) == typeof(decimal))
      {
        value = System.Convert.ToDecimal(_obj);
      }
      else if (typeof(T) == typeof(double))
      {
        value = System.Convert.ToDouble(_obj);
      }
      else if (typeof(T) == typeof(short))
      {
        value = System.Convert.ToInt16(_obj);
      }
      else if (typeof(T) == typeof(int))
      {
        value = System.Convert.ToInt32(_obj);
      }
      else if (typeof(T) == typeof(long))
      {
        value = System.Convert.ToInt64(_obj);
      }
      else if (typeof(T) == typeof(sbyte))
      {
        value = System.Convert.ToSByte(_obj);
      }
      else if (typeof(T) == typeof(float))
      {
        value = System.Convert.ToSingle(_obj);
      }
      else if (typeof(T) == typeof(string))
      {
        value = System.Convert.ToString(_obj);
      }
      else if (typeof(T) == typeof(ushort))
      {
        value = System.Convert.ToUInt16(_obj);
      }
      else if (typeof(T) == typeof(uint))
      {
        value = System.Convert.ToUInt32(_obj);
      }
      else if (typeof(T) == typeof(ulong))
      {
        value = System.Convert.ToUInt64(_obj);
      }

      return (T)value;
    }
  }
}
