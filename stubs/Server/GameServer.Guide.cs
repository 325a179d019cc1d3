// Stand-in for the game server: the new player's guide progress (guideVar), kept per user.
using msgmodel;

namespace Server
{
    public partial class GameServer
    {
        private void AddGuideHandlers()
        {
            // 引导只前进: 登录时按保存的 guideVar 继续
            On<CSUpdateGuidevar>((s, m) =>
            {
                if (s.account != null && m.guideVar > s.account.user.guideVar)
                    s.account.user.guideVar = m.guideVar;
            });
        }
    }
}
