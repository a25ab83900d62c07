using System;

namespace ValleRia.Utils.Date
{
  /// <summary>
  /// UNIX timestamps (seconds since 1970-01-01 UTC) to and from DateTime. The plain forms work
  /// with local times, the UTC forms with UTC times.
  /// </summary>
  public static class DateUtils
  {
    public static DateTime getUNIXEpoch()
    {
      return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }

    public static long GetUNIXTimestamp()
    {
      return GetUNIXTimestamp(DateTime.Now);
    }

    public static long GetUNIXTimestamp(DateTime _date)
    {
      return (long)(_date.ToUniversalTime() - getUNIXEpoch()).TotalSeconds;
    }

    public static long GetUNIXTimestampUTC()
    {
      return (long)(DateTime.UtcNow - getUNIXEpoch()).TotalSeconds;
    }

    public static DateTime dateFromUNIXTimestamp(long _timestamp)
    {
      return dateFromUNIXTimestampUTC(_timestamp).ToLocalTime();
    }

    public static DateTime dateFromUNIXTimestampUTC(long _timestamp)
    {
      return getUNIXEpoch().AddSeconds(_timestamp);
    }

    public static DateTime GetStartOfDay(DateTime _date)
    {
      return _date.Date;
    }
  }
}
