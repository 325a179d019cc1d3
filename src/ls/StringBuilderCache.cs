/*
 * Keeps one StringBuilder for reuse. Acquire takes the cached builder, or makes a new one, and
 * clears it. GetStringAndRelease returns its text and puts it back.
 */
using System.Text;

namespace obneto.game.ls
{
    // 复用一个 StringBuilder
    public static class StringBuilderCache
    {
        static StringBuilder _cached;

        public static StringBuilder Acquire()
        {
            // The cache is emptied here, so a second Acquire before release gets a fresh builder.
            var sb = _cached ?? new StringBuilder(16);
            _cached = null;
            sb.Length = 0;
            return sb;
        }

        public static string GetStringAndRelease(StringBuilder sb)
        {
            string s = sb.ToString();
            _cached = sb;
            return s;
        }
    }
}
