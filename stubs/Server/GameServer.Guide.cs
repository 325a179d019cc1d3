// Stand-in for the game server: the new player's guide progress (guideVar), kept per user.
using msgmodel;
using obneto.game.model;
using obneto.game.tcp.pro;

namespace Server
{
    public partial class GameServer
    {
        private void AddGuideHandlers()
        {
            // 引导只前进: 登录时按保存的 guideVar 继续
            On<CSUpdateGuidevar>((s, m) =>
            {
                User u = s.account?.user;
                if (u == null || m.guideVar <= u.guideVar)
                    return;
                // 引导战斗结束: 发新手宝箱 (结算界面显示的 openItem x openItemMin)
                if (u.guideVar == 0)
                {
                    IBox box = ProtoItemManager.getIItem<IBox>("新手引导_宝箱");
                    AddChips(s, box.openItem, box.openItemMin);
                }
                u.guideVar = m.guideVar;
            });
        }
    }
}
