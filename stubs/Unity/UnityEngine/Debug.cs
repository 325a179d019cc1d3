// Stand-in for Unity's Debug: log lines go to stderr only when UNITY_LOG=1, so the Player's screen stays clean.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly bool _print = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";

        private static void Write(string kind, object message)
        {
            if (_print) Console.Error.WriteLine(kind + message);
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[warning] ", message);
        public static void LogError(object message) => Write("[error] ", message);
        public static void LogException(Exception exception) => Write("[exception] ", exception);

        /// <summary>
        /// Unity compiles Assert calls away unless UNITY_ASSERTIONS is defined; here they always
        /// run.
        /// </summary>
        public static void Assert(bool condition)
        {
            if (!condition) Write("[assert] ", "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) Write("[assert] ", message);
        }
    }
}
