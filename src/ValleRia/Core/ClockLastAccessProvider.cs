/*
 * SW's default last access provider: with no better source installed, the last access is now, as
 * the device clock tells it.
 */
using System;
using ValleRia.Utils.Time;

namespace ValleRia.Core
{
    public class ClockLastAccessProvider : ILastAccessProvider
    {
        public DateTime LastAccessUTC
        {
            get { return DateTime.UtcNow; }
        }
    }
}
