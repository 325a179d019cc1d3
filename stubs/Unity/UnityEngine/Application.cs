// Stand-in for Unity's Application: a desktop (Linux) player; data folders sit beside the program.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying = true;
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage
        {
            get
            {
                string n = CultureInfo.CurrentUICulture.Name;
                if (n.StartsWith("zh")) return n.Contains("TW") || n.Contains("HK") || n.Contains("Hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return n.Length == 0 || n.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        private static string Dir(string name)
        {
            string d = Path.Combine(AppContext.BaseDirectory, name);
            Directory.CreateDirectory(d);
            return d;
        }

        public static string dataPath => Dir("Data");
        public static string persistentDataPath => Dir("persistent");
        public static string streamingAssetsPath => Resources.Root();

        public static void Quit() => quitting?.Invoke();

        public static event Action quitting;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }
}
