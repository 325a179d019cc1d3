/*
 * Data for one kill broadcast line: type, left and right strings with colors, text.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 击杀/播报消息，UILSZhandou.ShowKillMsg 显示
    public struct KillMsgShow
    {
        public KillType type;
        public string left;
        public string right;
        public string text;
        public Color leftColor;
        public Color rightColor;
    }
}
