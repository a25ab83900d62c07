using System;

namespace ValleRia.Utils.Time
{
  /// <summary>
  /// The time (UTC) of the user's last access as some source knows it, e.g. the server's clock.
  /// </summary>
  public interface ILastAccessProvider
  {
    DateTime LastAccessUTC { get; }
  }
}
