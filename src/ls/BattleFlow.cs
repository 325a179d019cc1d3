/*
 * Holds one attempt to enter a battle: fight type, team member, request and response, plus
 * callbacks for match start, battle start and cancel. A team member waits by listening for
 * DSCReqFight. ActiveCancelMatch tears down the local battle and both listeners, tells the server
 * and then raises onMatchCancel.
 */
using System;
using msgmodel;
using obneto.game.tcp.pro;

namespace obneto.game.ls
{
    /// <summary>
    /// 进入战斗的流程: 请求, 匹配, 开始
    /// </summary>
    public class BattleFlow
    {
        public CSReqFight.Type type;
        public TeamMember teamMember;
        public CSReqFight request;
        public DSCReqFight response;

        public Action<BattleFlow> onMatchStart;
        public Action<BattleFlow> onBattleStart;
        public Action<BattleFlow> onMatchCancel;

        public void _MatchStart()
        {
            if (onMatchStart != null)
                onMatchStart(this);
        }

        public void _BattleStart()
        {
            if (onBattleStart != null)
                onBattleStart(this);
        }

        /// <summary>
        /// 玩家取消匹配
        /// </summary>
        public void ActiveCancelMatch()
        {
            // Local teardown runs before the server is told about the cancel.
            LSBattleManager.CancelLocalBattle();
            MemberWaitStop();
            TCP.StopListen(new DSCStartBattle().p_msgId);
            LSMessage.Send(new CSCancelReqFight { player_guid = UserManager.GetUserProfile().player_guid, fight_type = type });
            if (onMatchCancel != null)
                onMatchCancel(this);
        }

        /// <summary>
        /// 组队的队员等待队长开始
        /// </summary>
        public void MemberWaitStart()
        {
            TCP.AddListener(new DSCReqFight().p_msgId, OnMemberReqFight);
        }

        public void MemberWaitStop()
        {
            TCP.RemoveListener(new DSCReqFight().p_msgId, OnMemberReqFight);
        }

        void OnMemberReqFight(IProtoObject msg)
        {
            // The listener is removed before the reply is handled, so a flow reacts to one
            // DSCReqFight only. A failed code leaves the flow without entering battle.
            MemberWaitStop();
            response = (DSCReqFight)msg;
            if (response.code == ResponseCode.success)
                LSBattleManager.EnterBattle(this);
        }
    }
}
