/*
 * Shows the season rewards for every ladder tier in a scrolling list. Tier definitions come from
 * the ILadders group. Two static maps, one for free matches and one for group matches, map each
 * tier's shortId to a season reward record id, and they must be filled through the Set methods
 * before any row is drawn. ViewDidLoad hands a ListManager the row template, the cell size and the
 * tier count, and the manager calls InitItem with a row and a tier index. InitItem fills up to
 * three reward slots in a fixed order: coins, diamonds and medals first, then an item and a box
 * list only while a slot is still free.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using msgmodel;
using obneto.game.model;
using obneto.game.tcp.pro;
using obneto.game;

namespace obneto.game
{
    public class UISeasonReawards : UICtrl
    {
        /// <summary>
        /// Both maps are static, so they are shared by every instance and outlive any single panel.
        /// </summary>
        private static Dictionary<int, int> _season_rewards = null;
        private static Dictionary<int, int> _group_season_rewards = null;

        /// <summary>
        /// These are the values for ladderType. InitItem treats any value other than Type_Group the
        /// same way as Type_Free.
        /// </summary>
        public const int Type_Free = 0;
        public const int Type_Group = 1;


        //UI当前的类型 免费赛0 2人赛1

        private int ladderType = Type_Free;

        private List<ILadder> list;

        public UISeasonReawards()
        {

        }

        /// <summary>
        /// With no argument, the panel shows the free-match rewards.
        /// </summary>
        public static UISeasonReawards Create(int type = Type_Free)
        {
            UISeasonReawards ctrl = UICtrl.Create<UISeasonReawards>("ui/rank/ui_duanweisaijijiangli");
            ctrl.touchSideRemoveSelf = true;
            ctrl.ladderType = type;
            return ctrl;
        }

        public override void ViewDidLoad()
        {
            UIEventListener.Get(Find("anim/center/an_quxiao").gameObject).onClick = ButtonCloseClick;

            list = ProtoItemManager.getGroup<List<ILadder>>("ILadders");

            GameObject managerGo = Find("anim/center/scrollview/listmanager").gameObject;
            ListManager managerCtrl = managerGo.AddComponent<ListManager>();
            Transform scrollview = Find("anim/center/scrollview");
            GameObject item = managerGo.transform.Find("item").gameObject;
            // Two is added to each size to leave spacing between cells; for example, a 100×60 item
            // gives w = 102 and h = 62.
            int h = item.GetComponent<UIWidget>().height + 2;
            int w = item.GetComponent<UIWidget>().width + 2;
            // The list manager calls InitItem for each row with an index below list.Count, and
            // that index is used directly in list.
            managerCtrl.InitComps(scrollview.Find("scrollview").GetComponent<UIPanel>(), scrollview.Find("scrollview/grid").GetComponent<UIGrid>(), item, h, w, list.Count, InitItem);
        }

        private void InitItem(GameObject go, int ladderIndex)
        {
            ILadder ladder = list[ladderIndex];
            Transform own = go.transform;

            LadderInfoLogic.InitLadderLabel(own.Find("duanwei").gameObject, ladder, 5, 0);
            int getRewardNum = 0;
            // The free map is always indexed first, and for Type_Group its result is replaced by
            // the group map's entry, so showing group rewards needs ladder.shortId in both maps.
            ISeasonReward ladderReward = ProtoItemManager.getIItem<ISeasonReward>(_season_rewards[ladder.shortId]);
            if (ladderType == Type_Group)
            {
                ladderReward = ProtoItemManager.getIItem<ISeasonReward>(_group_season_rewards[ladder.shortId]);
            }
            // A null reward record leaves the row showing only its tier label.
            if (ladderReward != null)
            {
                if (ladderReward.coinReward > 0)
                {
                    Reward reward = new Reward();
                    reward.type = RewardType.RewardGold;
                    reward.num = ladderReward.coinReward;
                    // The slots are named reward0, reward1 and reward2 and are filled left to
                    // right, with getRewardNum holding the index of the next free slot.
                    Transform rwd = own.Find(string.Format("reward{0}", getRewardNum));
                    // Currency slots show their icon on the slot's own sprite, so the box
                    // container is hidden.
                    rwd.Find("box").gameObject.SetActive(false);
                    rwd.GetComponent<UISprite>().spriteName = reward.GetIconStr(rwd.GetComponent<UISprite>(), null);
                    rwd.Find("nums").GetComponent<UILabel>().text = string.Format("x{0}", reward.num);
                    getRewardNum++;
                }
                if (ladderReward.diamondReward > 0)
                {
                    Reward reward = new Reward();
                    reward.type = RewardType.RewardDiamond;
                    reward.num = ladderReward.diamondReward;
                    Transform rwd = own.Find(string.Format("reward{0}", getRewardNum));
                    rwd.Find("box").gameObject.SetActive(false);
                    rwd.gameObject.SetActive(true);
                    rwd.GetComponent<UISprite>().spriteName = reward.GetIconStr(rwd.GetComponent<UISprite>(), null);
                    rwd.Find("nums").GetComponent<UILabel>().text = string.Format("x{0}", reward.num);
                    getRewardNum++;
                }
                if (ladderReward.medalReward > 0)
                {
                    Reward reward = new Reward();
                    reward.type = RewardType.RewardCup;
                    reward.num = ladderReward.medalReward;
                    Transform rwd = own.Find(string.Format("reward{0}", getRewardNum));
                    rwd.Find("box").gameObject.SetActive(false);
                    rwd.gameObject.SetActive(true);
                    rwd.GetComponent<UISprite>().spriteName = reward.GetIconStr(rwd.GetComponent<UISprite>(), null);
                    rwd.Find("nums").GetComponent<UILabel>().text = string.Format("x{0}", reward.num);
                    getRewardNum++;
                }
                // The item and box rewards are added only while a slot is free. For example, with
                // coins, diamonds and medals all above zero, getRewardNum reaches 3 and both are
                // skipped. With only coins and diamonds, an item takes reward2 and the box list is
                // skipped.
                if (getRewardNum < 3 && !string.IsNullOrEmpty(ladderReward.itemReward))
                {
                    Reward reward = new Reward();
                    reward.type = RewardType.RewardItem;
                    // The item reward's string key is resolved to the item's shortId, which
                    // becomes the reward id.
                    reward.id = ProtoItemManager.getIItem<IItem>(ladderReward.itemReward).shortId;
                    reward.num = ladderReward.itemNum;
                    Transform rwd = own.Find(string.Format("reward{0}", getRewardNum));
                    rwd.Find("box").gameObject.SetActive(false);
                    rwd.gameObject.SetActive(true);
                    rwd.GetComponent<UISprite>().spriteName = reward.GetIconStr(rwd.GetComponent<UISprite>(), null);
                    rwd.Find("nums").GetComponent<UILabel>().text = string.Format("x{0}", reward.num);
                    getRewardNum++;
                }
                if (getRewardNum < 3 && !string.IsNullOrEmpty(ladderReward.boxListReward))
                {
                    Reward reward = new Reward();
                    reward.type = RewardType.RewardBox;
                    reward.id = ProtoItemManager.getIItem<IBoxList>(ladderReward.boxListReward).shortId;
                    reward.num = ladderReward.boxListNum;
                    Transform rwd = own.Find(string.Format("reward{0}", getRewardNum));
                    rwd.gameObject.SetActive(true);
                    Transform rwdbox = rwd.Find("box");
                    rwdbox.gameObject.SetActive(true);
                    // A box reward hides the slot's own sprite and draws into the box child. That
                    // child's old children are destroyed first so that only the new icon remains.
                    rwd.GetComponent<UISprite>().enabled = false;
                    rwdbox.DestroyChildren();
                    // The call gets a null sprite and the box transform, and its returned name is
                    // not used.
                    reward.GetIconStr(null, rwdbox);
                    rwd.Find("nums").GetComponent<UILabel>().text = string.Format("x{0}", reward.num);
                    getRewardNum++;
                }
            }
        }

        public void ButtonCloseClick(GameObject go)
        {
            Hide();
        }

        #region init

        /// <summary>
        /// This must be called before the panel draws any row, because InitItem indexes the map
        /// directly.
        /// </summary>
        public static void SetSeasonreward(Dictionary<int, int> dic)
        {
            _season_rewards = dic;
        }

        public static Dictionary<int, int> GetSeasonreward()
        {
            return _season_rewards;
        }

        /// <summary>
        /// After this call, InitItem cannot draw rows until a map is set again.
        /// </summary>
        public static void ClearSeasonreward()
        {
            _season_rewards = null;
        }

        public static void SetGroupSeasonreward(Dictionary<int, int> dic)
        {
            _group_season_rewards = dic;
        }

        public static Dictionary<int, int> GetGroupSeasonreward()
        {
            return _group_season_rewards;
        }

        public static void ClearGroupSeasonreward()
        {
            _group_season_rewards = null;
        }

        #endregion
    }

}
