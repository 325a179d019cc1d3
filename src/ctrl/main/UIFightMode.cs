/*
 * Battle mode screen in the main menu. ViewDidLoad finds the buttons under center/anim_center and
 * registers each one with IUMainGuideLocker under a display name. Each mode button opens unit
 * selection for its FightMode. The team button switches the main center view instead, and the
 * season button opens the season rewards. The chest countdown label is set once on load and then
 * refreshed about once a second from Update.
 */
using System.Collections.Generic;
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game.ctrl.main
{
    // 对战: 选模式 (自由/团战/生存/训练), 显示宝箱冷却
    public class UIFightMode : MainView
    {
        UILabel _boxTime;
        float _updateTime;

        // 下一个宝箱还要等的秒数 (User.boxCDTime 为可领的 unix 秒)
        public static int getLastboxCDTime()
        {
            UserProfile profile = UserManager.GetUserProfile();
            if (profile == null)
            {
                return 0;
            }
            // Server time is in milliseconds, so it is divided by 1000 first. Example: boxCDTime
            // 1000 and server 995500 ms give 1000 - 995 = 5 seconds. Times already past clamp to
            // 0.
            long left = profile.user.boxCDTime - TimeUtil.GetCurrentServerTimeMillis() / 1000;
            return left > 0 ? (int)left : 0;
        }

        public override void ViewDidLoad()
        {
            Transform center = Find("center/anim_center");
            _boxTime = center.Find("baoxiang/time").GetComponent<UILabel>();
            InitMode(center.Find("anniu_ziyou").gameObject, "自由模式", FightMode.SingleMode);
            InitMode(center.Find("anniu_shengcun").gameObject, "生存模式", FightMode.SurvivalMode);
            InitMode(center.Find("anniu_xunlian").gameObject, "训练模式", FightMode.AloneMode);
            GameObject team = center.Find("anniu_tuanzhan").gameObject;
            IUMainGuideLocker.AddLocker(team, "团战模式");
            UIEventListener.Get(team).onClick = go =>
            {
                UIMain.GetUIMain().UpdateCenterShow(UIMain.CenterOP.showClickview, MainViewDic["teambattleready"]);
            };
            UIEventListener.Get(center.Find("anniu_saiji").gameObject).onClick = go => ShowSeasonRewards();
            UpdateBoxTime();
        }

        // 赛季奖励: 每个段位对应等级 (ISeasonReward.level == ILadder.level) 的奖励
        static void ShowSeasonRewards()
        {
            // The ladder-to-reward map is built once and stored in UISeasonReawards, and later
            // clicks reuse it.
            if (UISeasonReawards.GetSeasonreward() == null)
            {
                Dictionary<int, int> map = new Dictionary<int, int>();
                List<ISeasonReward> rewards = ProtoItemManager.getGroup<List<ISeasonReward>>("ISeasonRewards");
                foreach (ILadder ladder in ProtoItemManager.getGroup<List<ILadder>>("ILadders"))
                {
                    ISeasonReward reward = rewards.Find(r => r.level == ladder.level);
                    // A ladder with no reward of the same level maps to 0.
                    map[ladder.shortId] = reward != null ? reward.shortId : 0;
                }
                UISeasonReawards.SetSeasonreward(map);
                UISeasonReawards.SetGroupSeasonreward(map);
            }
            UISeasonReawards.Create(UISeasonReawards.Type_Free).Show();
        }

        void InitMode(GameObject button, string lockName, FightMode mode)
        {
            IUMainGuideLocker.AddLocker(button, lockName);
            UIEventListener.Get(button).onClick = go => UIUnitsSelect.Create(mode).Show();
        }

        void Update()
        {
            // realtimeSinceStartup is not affected by Time.timeScale, so the countdown refresh
            // doesn't depend on it.
            if (_boxTime != null && Time.realtimeSinceStartup - _updateTime >= 1)
            {
                UpdateBoxTime();
            }
        }

        void UpdateBoxTime()
        {
            _updateTime = Time.realtimeSinceStartup;
            _boxTime.text = NumberUtil.GetTimerS(getLastboxCDTime());
        }
    }
}
