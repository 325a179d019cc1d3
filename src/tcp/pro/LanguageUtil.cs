/*
 * Resolves localized strings from text items, fetched by int or string id, and picks the Chinese
 * or English variant from Const.Language, optionally formatting the result with string.Format. At
 * startup the language comes from a saved preference or, failing that, the device language. Once
 * player data loads, the profile's language replaces it and is saved. Lookup by int id throws when
 * the item is missing, while lookup by string id returns null with size 0.
 */
namespace obneto.game.tcp.pro
{
    using obneto.game;
    using obneto.game.model;
    using msgmodel;
    using UnityEngine;

    public class LanguageUtil
    {
        private const string LangKey = "g6-lang";

        public static string GetFormatText(int id, params string[] formats)
        {
            string text = GetText(id);
            return string.Format(text, formats);
        }

        public static string GetFormatText(string id, params string[] formats)
        {
            // For a missing string id, GetText returns null, and string.Format then throws
            // ArgumentNullException.
            string text = GetText(id);
            return string.Format(text, formats);
        }

        public static string GetText(int id)
        {
            int size;
            return GetText(id, out size);
        }

        public static string GetText(string id)
        {
            int size;
            return GetText(id, out size);
        }

        public static string GetText(string id, out int size)
        {
            IText text = ProtoItemManager.getIItem<IText>(id);
            if (text == null)
            {
                size = 0;
                return null;
            }
            return GetText(text, out size);
        }

        public static string GetText(obneto.game.model.IText text, out int size)
        {
            // Chinese and English use their own fields; any other language falls back to the
            // Chinese text and size.
            if (Const.Language == GMLanguageType.Chinese)
            {
                size = text.size_cn;
                return text.text_cn;
            }
            if (Const.Language == GMLanguageType.English)
            {
                size = text.size_en;
                return text.text_en;
            }
            size = text.size_cn;
            return text.text_cn;
        }

        /// <summary>
        /// A call with only an id binds to GetText(int) rather than this overload, because C#
        /// prefers the non-params form. Formatting then does not happen, so literal braces are
        /// kept.
        /// </summary>
        public static string GetText(int id, params string[] replace)
        {
            int size;
            string text = GetText(id, out size);
            return string.Format(text, replace);
        }

        public static string GetText(string id, params string[] replace)
        {
            int size;
            string text = GetText(id, out size);
            return string.Format(text, replace);
        }

        public static string GetText(int id, out int size)
        {
            IText text = ProtoItemManager.getIItem<IText>(id);
            if (text == null)
            {
                // A missing int id throws here, unlike the string-id lookup, so callers on this
                // path need no null check.
                throw new PlayerPrefsException("text not exist! id =" + id);
            }
            return GetText(text, out size);
        }

        public static GMLanguageType GetLocalsysLangType()
        {
            // Only the three Chinese variants map to Chinese. Every listed language, and any value
            // not listed, maps to English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return GMLanguageType.Chinese;

                case SystemLanguage.English:
                case SystemLanguage.Afrikaans:
                case SystemLanguage.Arabic:
                case SystemLanguage.Basque:
                case SystemLanguage.Belarusian:
                case SystemLanguage.Bulgarian:
                case SystemLanguage.Catalan:
                case SystemLanguage.Czech:
                case SystemLanguage.Danish:
                case SystemLanguage.Dutch:
                case SystemLanguage.Estonian:
                case SystemLanguage.Faroese:
                case SystemLanguage.Finnish:
                case SystemLanguage.French:
                case SystemLanguage.German:
                case SystemLanguage.Greek:
                case SystemLanguage.Hebrew:
                case SystemLanguage.Hungarian:
                case SystemLanguage.Icelandic:
                case SystemLanguage.Indonesian:
                case SystemLanguage.Italian:
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                case SystemLanguage.Latvian:
                case SystemLanguage.Lithuanian:
                case SystemLanguage.Norwegian:
                case SystemLanguage.Polish:
                case SystemLanguage.Portuguese:
                case SystemLanguage.Romanian:
                case SystemLanguage.Russian:
                case SystemLanguage.SerboCroatian:
                case SystemLanguage.Slovak:
                case SystemLanguage.Slovenian:
                case SystemLanguage.Spanish:
                case SystemLanguage.Swedish:
                case SystemLanguage.Thai:
                case SystemLanguage.Turkish:
                case SystemLanguage.Ukrainian:
                case SystemLanguage.Vietnamese:
                case SystemLanguage.Unknown:
                    return GMLanguageType.English;
            }
            return GMLanguageType.English;
        }

        internal static void UpdateLadderText(UILabel labble, string id)
        {
            int size;
            // A missing string id leaves the label text null instead of throwing.
            labble.text = GetText(id, out size);
        }

        internal static void UpdateLadderText(UILabel labble, int id)
        {
            int size;
            labble.text = GetText(id, out size);
        }

        public static void UpdateLocallangdata()
        {
            // A player profile must already be set. The value saved here overrides the device
            // language on the next LoadLocallangdata.
            Const.Language = UserManager.GetUserProfile().lang;
            Save.SetInt(LangKey, (int) Const.Language);
            Save.SaveNow();
        }

        public static void LoadLocallangdata()
        {
            // A saved choice wins. The device language is used only when nothing has been saved
            // under the key.
            if (Save.HasKey(LangKey))
            {
                Const.Language = (GMLanguageType) Save.GetInt(LangKey, 0);
            }
            else
            {
                Const.Language = GetLocalsysLangType();
                Debug.Log("系统语言: " + Const.Language);
            }
        }
    }
}
