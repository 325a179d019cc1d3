/*
 * Kick push handler. It ignores the message body and only invokes KickCallback when one has been
 * assigned.
 */
namespace obneto.game.tcp.pro
{
    using System;
    using msgmodel;

    // 推送: 队长把自己踢出队伍
    public static class DSCLeaderKickMemberMessage
    {
        public static Action KickCallback;

        internal static void OnMessage(DSCLeaderKickMember msg)
        {
            if (KickCallback != null)
            {
                KickCallback();
            }
        }
    }
}
