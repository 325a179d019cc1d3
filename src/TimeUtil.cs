/*
 * Converts Unix milliseconds to and from DateTime; the current time comes from the device's UTC
 * clock, and GetDataTime returns local time.
 */
using System;

namespace obneto.game
{
    public static class TimeUtil
    {
        public static long GetCurrentServerTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        // 时间: unix 毫秒
        public static DateTime GetDataTime(long time)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime;
        }
    }
}
