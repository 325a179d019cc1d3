/*
 * Static entry points that start battle modes through LSBattleManager and show the matching or
 * waiting UI. Survival, team-leader and team-member flows get the same three callbacks. Single and
 * train modes attach none. Only one member-wait flow is kept at a time.
 */
using System;
using obneto.game;
using obneto.game.ls;
using msgmodel;
using obneto.game.tcp.pro;
using obneto.game.model;

namespace obneto.game.ls {
    public class LSBattle  {

        static BattleFlow _memberWaitFlow;

        public static void EnterSingleMode() {
            LSBattleManager.EnterSingleMode();
        }
        public static void EnterTrainMode() {
            LSBattleManager.EnterTrainMode();
        }
        public static void EnterSurvivalMode() {
            var flow = LSBattleManager.EnterSurvivalMode();
            flow.onMatchStart = OnMatchStart;
            flow.onBattleStart = OnBattleStart;
            flow.onMatchCancel = OnMatchCancel;
        }

        public static void LeaderRequestStart() {
            var flow = LSBattleManager.TeamModeLeaderRequest();
            flow.onMatchStart = OnMatchStart;
            flow.onBattleStart = OnBattleStart;
            flow.onMatchCancel = OnMatchCancel;
        }

        public static void MemberWaitStart() {
            // Any earlier member-wait flow is stopped and dropped before a new one is made, so
            // only the latest flow sends callbacks.
            if (_memberWaitFlow != null) {
                _memberWaitFlow.MemberWaitStop();
                _memberWaitFlow = null;
            }
            _memberWaitFlow = LSBattleManager.CreateModeMemberWaitFlow();
            _memberWaitFlow.onMatchStart = OnMatchStart;
            _memberWaitFlow.onBattleStart = OnBattleStart;
            _memberWaitFlow.onMatchCancel = OnMatchCancel;
            _memberWaitFlow.MemberWaitStart();
        }
        /// <summary>
        /// Single mode shows the generic waiting indicator, passing 1f. Other types show the
        /// matching panel, and its cancel button cancels this flow.
        /// </summary>
        static void OnMatchStart(BattleFlow flow) {
            if (flow.type == CSReqFight.Type.SingleMode) {
                Manager.ShowWaiting(1f);
            } else {
                var uiSurvivalMatching = UISurvivalMatching.ShowPanel(flow.type);
                uiSurvivalMatching.onCancelClick = () => flow.ActiveCancelMatch();
            }
        }

        static void OnBattleStart(BattleFlow flow) {
            if (flow.type == CSReqFight.Type.SingleMode) {
                Manager.HideWaiting();
            } else {
                UISurvivalMatching.HidePanel();
            }

        }
        /// <summary>
        /// In team mode, the team ready view is shown again if it is not already active, so the
        /// player goes back to that screen.
        /// </summary>
        static void OnMatchCancel(BattleFlow flow) {
            UISurvivalMatching.HidePanel();
            if (flow.type == CSReqFight.Type.TeamMode) {
                UITeamBattleReady ready = (UITeamBattleReady)MainView.MainViewDic["teambattleready"];
                if (!ready.gameObject.activeSelf) {
                    UIMain.GetUIMain().UpdateCenterShow(UIMain.CenterOP.showClickview, ready);
                }
            }
        }


    }
}
