/*
 * Team battle page. anniu_peibing opens UIUnitsSelect in TeamMode, and anniu_kaishi calls
 * LSBattle.LeaderRequestStart. anniu_yaoqing gets a guide locker and only shows a not-open
 * message.
 */
using obneto.game.ls;
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game
{
    // 团战准备: 队长配兵后开始匹配
    public class UITeamBattleReady : MainView
    {
        public override void ViewDidLoad()
        {
            Transform center = Find("center/anim_center");
            GameObject peibing = center.Find("anniu_peibing").gameObject;
            GameObject kaishi = center.Find("anniu_kaishi").gameObject;
            IUMainGuideLocker.AddLocker(center.Find("anniu_yaoqing").gameObject, "邀请好友");
            UIEventListener.Get(peibing).onClick = go => UIUnitsSelect.Create(FightMode.TeamMode).Show();
            UIEventListener.Get(kaishi).onClick = go => LSBattle.LeaderRequestStart();
            UIEventListener.Get(center.Find("anniu_yaoqing").gameObject).onClick = go => Manager.ShowNewmessage(LanguageUtil.GetText("功能未开放_提示语"));
        }

        // 在团战页的玩家等队长开始
        public override void DoMVShow()
        {
            base.DoMVShow();
            // Runs on every show, so reopening the page calls MemberWaitStart again.
            LSBattle.MemberWaitStart();
        }
    }
}
