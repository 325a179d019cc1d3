/*
 * Box opening view. It shows only the box model that matches the colour, then each side click
 * reveals the next reward and counts down the rest. The click after the last reward hides the
 * view.
 */
using System.Collections.Generic;
using msgmodel;
using UnityEngine;

namespace obneto.game
{
    // 开宝箱: 显示宝箱, 每点一下出一个奖励, 出完再点关闭
    public class UIOpenboxAnim : UICtrl
    {
        List<Reward> _rewards;
        BoxColor _color;
        int _index;

        public static UIOpenboxAnim Create(List<Reward> rewards, BoxColor color)
        {
            UIOpenboxAnim ui = UICtrl.Create<UIOpenboxAnim>("ui/store/ui_kaixiang");
            ui._rewards = rewards;
            ui._color = color;
            return ui;
        }

        public override void ViewDidLoad()
        {
            Transform bx = Find("anim/bx");
            string boxName = _color.GetBoxGoName();
            for (int i = 0; i < bx.childCount; i++)
            {
                // Only the child whose name equals the box's GameObject name stays active.
                bx.GetChild(i).gameObject.SetActive(bx.GetChild(i).name == boxName);
            }
            Find("anim/reward").gameObject.SetActive(false);
            UpdateLeft();
        }

        public override void ButtonSideClick(GameObject go)
        {
            // With 3 rewards the counter starts at 3. Clicks one to three show rewards and leave
            // 2, 1 and 0, and the fourth click hides the view.
            if (_index >= _rewards.Count)
            {
                Hide();
                return;
            }
            Reward reward = _rewards[_index++];
            Transform t = Find("anim/reward");
            t.gameObject.SetActive(true);
            UISprite icon = t.Find("icon").GetComponent<UISprite>();
            TopResoures.GetIconStr(reward, icon);
            // Item rewards get an extra background under the icon.
            t.Find("icon/item_di").gameObject.SetActive(reward.type == RewardType.RewardItem);
            t.Find("num").GetComponent<UILabel>().text = "x" + NumberUtil.GetNumSWithK(reward.num);
            UpdateLeft();
        }

        void UpdateLeft()
        {
            Find("anim/left").GetComponent<UILabel>().text = (_rewards.Count - _index) + string.Empty;
        }
    }
}
