/*
 * The nested helper formats only when arguments are given, so text with braces and no arguments
 * logs unchanged.
 */
namespace Debugger
{
    public class DebuggerBase
    {
        public static class Debugger
        {
            public static void LogError(string format, params object[] args)
            {
                UnityEngine.Debug.LogError(args.Length == 0 ? format : string.Format(format, args));
            }
        }
    }
}
