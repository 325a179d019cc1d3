/*
 * Handles the client parameter push. It stores msg.param in GlobalDefinition, applies it to
 * LSSetting's battle settings, then runs UpdateCallback if one is set.
 */
namespace obneto.game.tcp.pro
{
    using System;
    using msgmodel;

    // 推送: 客户端参数
    public static class DSCGClientParameterMessage
    {
        public static Action UpdateCallback;

        internal static void OnMessage(DSCGClientParameter msg)
        {
            GlobalDefinition.ClientParmeter = msg.param;
            LSSetting.UpdateLSBattleSetting(msg.param);
            if (UpdateCallback != null)
            {
                UpdateCallback();
            }
        }
    }
}
