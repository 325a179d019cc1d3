/*
 * Process-wide settings held in statics: the current language, two toggles that default to true, a
 * review flag, the server id (1 until changed) and two maps from short keys to Resources paths.
 */
using System.Collections.Generic;

namespace obneto.game
{
    public static class Const
    {
        public static GMLanguageType Language { get; set; }
        public static bool IsYinxiaoOn { get; set; } = true;
        public static bool IsYinyueOn { get; set; } = true;
        public static bool IsReview = false;
        public static int ServerId = 1;

        /// <summary>
        /// Keys are short UI names, and values are full Resources paths that AssetName can split.
        /// </summary>
        public static readonly Dictionary<string, string> commonRes = new Dictionary<string, string>
        {
            { "ui_tanchuang", "ui/common/ui_tanchuang" },
            { "ui_confirm", "ui/common/ui_confirm" },
            { "ui_lock", "ui/common/ui_lock" },
            { "ui_message", "ui/common/ui_message" },
            { "ui_waiting", "ui/common/ui_waiting" },
        };

        public static readonly Dictionary<string, string> initRes = new Dictionary<string, string>
        {
            { "uiroot_loading", "ui/loading/uiroot_loading" },
            { "uiroot_loading_fengmian", "ui/loading/uiroot_loading_fengmian" },
        };
    }
}
