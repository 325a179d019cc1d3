// Stand-in for Unity's Application: a desktop (Linux) player.
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying = true;
        public static string version = "1.0";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage
        {
            get
            {
                string n = CultureInfo.CurrentUICulture.Name;
                if (n.StartsWith("zh")) return n.Contains("TW") || n.Contains("HK") || n.Contains("Hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                // Every language but English and Chinese gives Unknown here, where Unity names it.
                return n.Length == 0 || n.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }
}
