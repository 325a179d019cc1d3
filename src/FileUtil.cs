/*
 * Prefixes an icon name with icon/ and loads it synchronously into a texture, so "a" becomes
 * "icon/a".
 */
using UnityEngine;

namespace obneto.game
{
    public static class FileUtil
    {
        public const string iconPath = "icon/";

        public static void SetTextureAysncIcon(UITexture texture, string icon)
        {
            Async.SetIconSync(texture, iconPath + icon);
        }
    }
}
