/*
 * Thin static wrapper over Unity PlayerPrefs in which every getter returns its default when the
 * key is absent. Bools are stored as ints, 1 for true and 0 for false.
 */
using UnityEngine;

namespace obneto.game
{
    public static class Save
    {
        public static string GetString(string key, string def)
        {
            return PlayerPrefs.GetString(key, def);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static int GetInt(string key, int def)
        {
            return PlayerPrefs.GetInt(key, def);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        /// <summary>
        /// Any nonzero stored int reads as true, so a 5 written through SetInt also gives true
        /// here.
        /// </summary>
        public static bool GetBool(string key, bool def)
        {
            return PlayerPrefs.GetInt(key, def ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void SaveNow()
        {
            PlayerPrefs.Save();
        }
    }
}
