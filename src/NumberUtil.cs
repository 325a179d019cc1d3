/*
 * Formats numbers for display: two-digit padding, K and M abbreviations, up to three decimals, and
 * minutes:seconds timers.
 */
namespace obneto.game
{
    public static class NumberUtil
    {
        public static string GetDoubleIntNumS(int num)
        {
            return num.ToString("00");
        }

        public static string GetNumSWithK(int num)
        {
            // Values under 10000 print as they are. 12345 gives "12.3K" and 2500000 gives "2.5M".
            if (num < 10000)
            {
                return num.ToString();
            }
            if (num < 1000000)
            {
                return (num / 1000f).ToString("0.#") + "K";
            }
            return (num / 1000000f).ToString("0.#") + "M";
        }

        public static string GetSpeedS(double speed)
        {
            return speed.ToString("0.###");
        }

        public static string GetTimerS(float sec)
        {
            // Negative values clamp to zero and fractions are dropped, so 125.7 gives "02:05".
            // Minutes past 99 take more digits.
            int s = sec < 0 ? 0 : (int)sec;
            return GetDoubleIntNumS(s / 60) + ":" + GetDoubleIntNumS(s % 60);
        }
    }
}
