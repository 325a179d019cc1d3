/*
 * Maps rewards to sprite names. Gold, diamond and cup types go through a fixed switch, and items
 * and boxes go through their config entries; the name can be written to a sprite, and a box model
 * can be spawned.
 */
using msgmodel;
using obneto.game.model;
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game
{
    // 资源/奖励图标
    public static class TopResoures
    {
        public static string GetIconStr(RewardType type)
        {
            switch (type)
            {
                case RewardType.RewardGold:
                case RewardType.RewardFullGold:
                    return "zy_jinbi";
                case RewardType.RewardDiamond:
                    return "zy_zuanshi";
                case RewardType.RewardCup:
                    return "zy_xunzhang";
            }
            // Types not listed here, items and boxes among them, get null.
            return null;
        }

        // 奖励的图标名; 宝箱奖励且给了 box 时, 在 box 下放一个宝箱模型
        public static string GetIconStr(this Reward reward, UISprite sprite, Transform box = null)
        {
            string icon;
            switch (reward.type)
            {
                case RewardType.RewardItem:
                    // Null when the item id has no config entry.
                    IItem item = ProtoItemManager.getIItem<IItem>(reward.id);
                    icon = item != null ? item.icon : null;
                    break;
                case RewardType.RewardBox:
                    IBoxList boxList = ProtoItemManager.getIItem<IBoxList>(reward.id);
                    // A box whose config entry is missing falls back to Silver, so it still gets
                    // an icon name.
                    BoxColor color = boxList != null ? (BoxColor)boxList.color : BoxColor.Silver;
                    icon = color.GetBoxGoName();
                    if (box != null)
                    {
                        UIBoxIcon.GetBoxIcon(color, box);
                    }
                    break;
                default:
                    icon = GetIconStr(reward.type);
                    break;
            }
            // The sprite receives icon even when it is null.
            if (sprite != null)
            {
                sprite.spriteName = icon;
            }
            return icon;
        }
    }
}
