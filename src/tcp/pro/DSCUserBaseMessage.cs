namespace obneto.game.tcp.pro
{
    using msgmodel;

    // 推送: 玩家基础数据变化 (部分字段), 合并进当前玩家
    public static class DSCUserBaseMessage
    {
        // 收到更新后一帧内为 true (下一次 TCP.Update 清掉)
        public static bool IsUpdateMoney;

        internal static void OnMessage(DSCUserBase msg)
        {
            UserManager.UpdateUser(msg.user);
            IsUpdateMoney = true;
        }
    }
}
