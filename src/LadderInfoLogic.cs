/*
 * Fills a rank widget from an ILadder. The whole object hides when the ladder is null; otherwise
 * each optional child is switched on or off by a mode bit and filled. One call sets the icon,
 * level, stars, name and a free text line.
 */
using obneto.game.model;
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game
{
    // 段位显示. mode 是位组合: 1 图标(icon), 2 等级(level), 4 星(star/star1..n), 8 名字(name)
    public static class LadderInfoLogic
    {
        /// <summary>
        /// The presets equal 3 (icon and level), 7 (adding stars) and 11 (icon, level and name).
        /// </summary>
        public const int Show_Level = 1 | 2;
        public const int Show_Level_Star = 1 | 2 | 4;
        public const int Show_Name_And_Level = 1 | 2 | 8;

        // nameText 代替段位名; text 显示在 text 节点 (如 "第3赛季")
        public static void InitLadderLabel(GameObject go, ILadder ladder, int mode, int star = 0, string nameText = null, string text = null)
        {
            go.SetActive(ladder != null);
            if (ladder == null)
            {
                return;
            }
            Transform t = go.transform;
            Transform icon = t.Find("icon");
            if (icon != null)
            {
                // The sprite is set even when the bit hides it.
                icon.gameObject.SetActive((mode & 1) != 0);
                icon.GetComponent<UISprite>().spriteName = ladder.icon;
            }
            Transform level = t.Find("level");
            if (level != null)
            {
                level.gameObject.SetActive((mode & 2) != 0);
                level.GetComponent<UILabel>().text = ladder.level + string.Empty;
            }
            Transform stars = t.Find("star");
            if (stars != null)
            {
                stars.gameObject.SetActive((mode & 4) != 0);
                for (int i = 0; i < stars.childCount; i++)
                {
                    // Shows the first `star` children: star 2 with five children shows two, and
                    // the default 0 shows none.
                    stars.GetChild(i).gameObject.SetActive(i < star);
                }
            }
            Transform name = t.Find("name");
            if (name != null)
            {
                name.gameObject.SetActive((mode & 8) != 0);
                // Falls back from nameText to the translated ladder name, and then to the raw name
                // when the translation is null.
                name.GetComponent<UILabel>().text = nameText ?? LanguageUtil.GetText(ladder.name) ?? ladder.name;
            }
            Transform label = t.Find("text");
            if (label != null)
            {
                label.gameObject.SetActive(text != null);
                label.GetComponent<UILabel>().text = text;
            }
        }
    }
}
