/*
 * Forwards plain messages to Unity's log and error log, and inherits the nested format helper.
 */
namespace obneto.game
{
    public class Debugger : global::Debugger.DebuggerBase
    {
        public static void Log(string msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        public static void LogError(string msg)
        {
            UnityEngine.Debug.LogError(msg);
        }
    }
}
