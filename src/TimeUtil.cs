using System;

namespace obneto.game
{
    public static class TimeUtil
    {
        public static long GetCurrentServerTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        // time: unix milliseconds
        public static DateTime GetDataTime(long time)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime;
        }
    }
}
